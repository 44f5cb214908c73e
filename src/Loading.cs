using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading
{
	public static readonly Loading Loader = new Loading();

	public string NextLevelName;

	public void GoToLoading(bool additive)
	{
		Debug.Log("Loading " + NextLevelName);
		SceneManager.LoadScene(NextLevelName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
	}
}
