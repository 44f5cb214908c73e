using UnityEngine;

namespace Assets.GUI.MainMenu
{
	public class CharactersPanel : MonoBehaviour
	{
		[SerializeField] private GameObject[] _characters;

		public void SetCharater(ECharacter character)
		{
			for (int i = 0; i < _characters.Length; i++)
			{
				_characters[i].SetActive(i == (int)character);
			}
		}
	}
}
