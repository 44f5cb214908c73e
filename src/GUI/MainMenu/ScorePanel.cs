using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class ScorePanel : MenuPanel
	{
		[SerializeField] private Text _recordText;
		[SerializeField] private Text _achievementsText;
		[SerializeField] private GameObject[] _memories;

		public Text RecordText
		{
			get { return _recordText; }
		}

		public void ChooseMemory()
		{
			int chosen = Random.Range(0, _memories.Length);
			for (int i = 0; i < _memories.Length; i++)
			{
				_memories[i].SetActive(i == chosen);
			}
		}

		// The achievement's translated name, marked when its record is above 0.
		public void LoadAchievemnts(int index)
		{
			string key = Settings.Data.PlayerProfile.Achievements.Keys[index];
			string mark = Settings.Data.PlayerProfile.GetRecord<float>(key) > 0f ? "[x] " : "[ ] ";
			_achievementsText.text += mark + Settings.Data.LocalizationManager.GetValue(key) + "\n";
		}

		public void SetAchievemntPosition(Vector3 position)
		{
			_achievementsText.transform.localPosition = position;
		}
	}
}
