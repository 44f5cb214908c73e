using UnityEngine;

public class Fade_Control : MonoBehaviour
{
	// The newest published version of the game.
	public static string currentVersion;

	[SerializeField] private string _currentVersion;

	void Awake()
	{
		currentVersion = _currentVersion;
	}
}
