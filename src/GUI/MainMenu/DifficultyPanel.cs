using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class DifficultyPanel : MenuPanel
	{
		[SerializeField] private Text _title;
		[SerializeField] private Text _description;
		[SerializeField] private Image _image;
		[SerializeField] private Text[] _difficultyButtons;
		[SerializeField] private DifficultyDataPanel _difficultyDataPanelFull;
		[SerializeField] private DifficultyDataPanel _difficultyDataPanelScavenge;
		[SerializeField] private DifficultyDataPanel _difficultyDataPanelSurvival;
		[SerializeField] private ChallengeDataPanel _difficultyDataPanelScavengeChallenge;
		[SerializeField] private CharactersPanel _charactersPanel;
		[SerializeField] private ExtraInfoPanel _extraInfoPanel;

		public DifficultyDataPanel DifficultyDataPanelFull
		{
			get { return _difficultyDataPanelFull; }
		}

		public DifficultyDataPanel DifficultyDataPanelScavenge
		{
			get { return _difficultyDataPanelScavenge; }
		}

		public DifficultyDataPanel DifficultyDataPanelSurvival
		{
			get { return _difficultyDataPanelSurvival; }
		}

		public ChallengeDataPanel DifficultyDataPanelScavengeChallenge
		{
			get { return _difficultyDataPanelScavengeChallenge; }
		}

		public CharactersPanel CharactersPanel
		{
			get { return _charactersPanel; }
		}

		public void Set(MenuControl menu)
		{
			menu.ResetClassicGame += () => menu.SetCurrnetMenuPanel((int)MenuControl.EMenuCurrentView.MENU_CLASSIC_MODE);
			menu.ResetChallengeGame += () => menu.SetCurrnetMenuPanel((int)MenuControl.EMenuCurrentView.Menu_CHALLENGE_MODE);
			menu.ShowExtraInfo += () => _extraInfoPanel.gameObject.SetActive(true);
			menu.HideExtraInfo += () => _extraInfoPanel.gameObject.SetActive(false);
		}

		public void Set(string title, string description, Sprite sprite)
		{
			_title.text = title;
			_description.text = description;
			_image.sprite = sprite;
		}

		// Only the data panel of the game type is on.
		public void SetActive(EGameType gameType)
		{
			_difficultyDataPanelFull.gameObject.SetActive(gameType == EGameType.FULL);
			_difficultyDataPanelScavenge.gameObject.SetActive(gameType == EGameType.SCAVENGE);
			_difficultyDataPanelSurvival.gameObject.SetActive(gameType == EGameType.SURVIVAL);
			_difficultyDataPanelScavengeChallenge.gameObject.SetActive(gameType == EGameType.CHALLENGE_SCAVENGE);
		}

		// The buttons are easy, normal and hard: the chosen one is highlighted; its name is returned.
		public string SetDifficultyButtonsColor(EGameDifficulty difficulty)
		{
			for (int i = 0; i < _difficultyButtons.Length; i++)
			{
				_difficultyButtons[i].color = i + 1 == (int)difficulty ? Color.yellow : Color.white;
			}
			return difficulty.ToString().ToLower();
		}
	}
}
