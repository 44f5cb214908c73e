using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class GamePanelButton : MonoBehaviour
	{
		[SerializeField] private GameSetup _gameSetup;
		[SerializeField] private Sprite _gameModeSprite;
		[SerializeField] private Text _label;

		public GameSetup GameSetup
		{
			get { return _gameSetup; }
			set { _gameSetup = value; }
		}

		public Sprite GameModeSprite
		{
			get { return _gameModeSprite; }
		}

		public string GameModeTitle
		{
			get { return Settings.Data.LocalizationManager.GetValue(_gameSetup.SetupName); }
		}

		void Start()
		{
			_label.text = GameModeTitle;
		}
	}
}
