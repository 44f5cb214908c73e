/*
 * Runs the main menu scene. It switches between menu panels, fills them with records, credits,
 * achievements and difficulty details, and hands the chosen game setup to the level loader. Start
 * builds the panels and the background loops, then checks connectivity, a version string and a
 * server-side activation code to decide which panel opens first. Navigation goes through
 * SetCurrnetMenuPanel, which hides the current panel, shows the next one and records it in
 * CurrentPanel; Escape steps back along each panel's BackView. Leaving the menu sets _endAction,
 * which stops the animation and music coroutines, and EndMenu then fades out before it exits,
 * starts or continues a game.
 */
using System.Collections.Generic;
using System.Text;
using Assets.GUI;
using Assets.GUI.MainMenu;
using Assets.Scripts.GUI;
using Assets.Scripts.Utils;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.IO;
using SimpleJSON;

/// <summary>
/// CurrentPanel, _endAction and _gameLevel are the state shared between navigation, the end-of-menu
/// sequence and the hand-off to the loader.
/// </summary>
public class MenuControl : MonoBehaviour
{
	#region Inner

	/// <summary>
	/// Inspector pairing of a game type with its setups. LoadGameListing adds each pair to _setups,
	/// so a type must not repeat here or clash with the three types it loads itself.
	/// </summary>
	[Serializable]
	public class GameSetupByType
	{
		public EGameType EGameType;
		public GameSetup[] GameSetups;
	}

	#endregion

	#region Events

	public delegate void Reset();

	public delegate void End();

	public event End EndMenuHandler;
	public event End StartGameHandler;
	public event End HideButtons;
	public event End ShowButtons;
	public event End HideExtraInfo;
	public event End ShowExtraInfo;
	public event Reset ResetClassicGame;
	public event Reset ResetChallengeGame;

	#endregion

	#region Enumeration

	/// <summary>
	/// The numeric values matter because SetCurrnetMenuPanel(int) casts integers to this enum.
	/// Start passes 10 (MENU_BACKGROUND), 12 (MENU_ACTTIVATION), 13 (MENU_NETWORK) and 14
	/// (MENU_VERSION), so inserting or reordering members would change which panel opens. NONE as a
	/// panel's BackView is read by CheckBackButtton as a request to exit.
	/// </summary>
	public enum EMenuCurrentView
	{
		NONE,
		MENU,
		MENU_SETTINGS,
		MENU_ACHIEVEMENTS,
		MENU_CREDITS,
		MENU_DIFFICULTY,
		MENU_GAME_MODE,
		Menu_CHALLENGE_MODE,
		MENU_CLASSIC_MODE,
		MENU_RATE,
		MENU_BACKGROUND,
		MENU_DLC,
		MENU_ACTTIVATION,
		MENU_NETWORK,
		MENU_VERSION,
		MENU_EXCHANGE
	}

	/// <summary>
	/// Stays NONE while the menu is live, and ControlAnimations and ControlMusic loop only while it
	/// does. ExitGame, StartGame and ContinueGame set it before EndMenu reads it.
	/// </summary>
	enum EMenuEndAction
	{
		NONE,
		CONTINUE_GAME,
		START_GAME,
		EXIT_GAME
	}

	#endregion

	#region Constants

	private const string MODE_BUTTON_STR = "ModeButton";

	private const string CHALLENGE_RECORD_STR = "{0} - {1} {2}";

	/// <summary>
	/// Passed to PopulateChallenges together with a first slot index of 0.
	/// </summary>
	private const int CHALLENGE_SLOT_COUNT = 12;

	private const int CHALLENGE_DEAFULT_FIRST_SLOT_INDEX = 0;
	/// <summary>
	/// Fixed user-agent string that CreatePostHttpResponse sends with every request.
	/// </summary>
	private static readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

	#endregion

	#region Inspector

	/// <summary>
	/// Level name handed to the loader. It starts as the inspector value and is overwritten by
	/// InitializeGame, by the random scavenge pick in StartGame, or by ContinueGame.
	/// </summary>
	[SerializeField] private string _gameLevel = string.Empty;
	private EMenuEndAction _endAction;
	/// <summary>
	/// Setups keyed by game type and filled once by LoadGameListing. Dictionary.Add throws
	/// ArgumentException on a repeated key.
	/// </summary>
	Dictionary<EGameType, GameSetup[]> _setups = new Dictionary<EGameType, GameSetup[]>();
	[SerializeField] private GameSetupByType[] SetupsToLoad;
	[SerializeField] private List<Image> _decors;
	/// <summary>
	/// Percentage threshold compared against a roll from 0 to 99 in ShowDecor.
	/// </summary>
	[SerializeField] private int _chanceToShowDecor = 15;

	[SerializeField] private SimpleAnimation[] _backAnimations;
	
	[SerializeField] private  GameObject _errorMenu;
	
	[SerializeField] private GamePanel _gamePanel;
	[SerializeField]  private DifficultyPanel _difficultyPanel;
	[SerializeField] private ButtonPanel _buttonPanel;
	[SerializeField] private ScorePanel _scorePanel;
	[SerializeField] private OptionsPanel _optionsPanel;
	[SerializeField] private CreditsPanel _creditsPanel;
	[SerializeField] private ChallengePanel _challengePanel;
	[SerializeField] private ExtraInfoPanel _extraInfoPanel;
	[SerializeField] private ModePanel _modePanel;
	[SerializeField] private RatePanel _ratePanel;
	[SerializeField] private MenuPanel _backgroundPanel;
	[SerializeField] private MenuPanel _dlcPanel;
	[SerializeField] private MenuPanel _activationPanel;
	[SerializeField] private MenuPanel _networkPanel;
	[SerializeField] private MenuPanel _versionPanel;
	[SerializeField] private MenuPanel _exchangePanel;
	
	[SerializeField] private InputField activationInput;
	[SerializeField] private Wrapped activationDescription;
	[SerializeField] private GameObject activationNot;
	[SerializeField] private GameObject activationUsed;
	[SerializeField] private GameObject activationExpired;
	[SerializeField] private GameObject activationMask;
	
	[SerializeField] private RectTransform backView;
	[SerializeField] private RectTransform dlcView;
	private bool isEquals = false;

    [SerializeField] private TextCollection _difficultyTexts;

	private int _challengeFirstSlotIndex;
	
	[SerializeField] private string[] _creditsTexts;
	
	[SerializeField] private EventSystem eventSystem;

	/// <summary>
	/// Compared with Fade_Control.currentVersion in Start. Any difference opens the version panel
	/// instead of the menu.
	/// </summary>
	private string localVersion = "1.0.2";

	/// <summary>
	/// Base address that SendActivation and LoadPid prefix onto their endpoint paths.
	/// </summary>
	[SerializeField] private string _activationServer = "http://203.0.113.15";

	#endregion

	#region Properties

	/// <summary>
	/// The panel currently shown. It must be set before the first SetCurrnetMenuPanel call, because
	/// ChangeView hides it.
	/// </summary>
	private MenuPanel CurrentPanel { get; set; }

	#endregion

	#region Methods

	#region Unity

	void Awake()
	{
		// Music stays muted until ControlMusic, started from Start, unmutes it.
		SoundManager.Instance.MuteMusic(true);
		_optionsPanel.VersionLabel.text = Settings.Version;
		_scorePanel.ChooseMemory ();
	}

	void Start()
	{
		// A settings change triggers a scene reload. ReloadMenuDelayed removes this handler first,
		// and the reloaded scene's Start adds it again.
		Settings.Data.OnSettingsUpdated += ReloadMenu;
		Settings.Data.LocalizationManager.Bind(Settings.Data.CurrentLanguageCode);
		
		GameSessionData.Instance.Reset();
		
		ShowDecor();
		LoadGameListing();
		LoadAchievements();
		InitializeCredits();
		StartCoroutine(ControlAnimations());
		StartCoroutine(ControlMusic());
		StartCoroutine(LoadRecords());
		
		CustomInitialize();
		
		if (!eventSystem)
		{
			// Falls back to the scene's EventSystem when none is assigned, since CheckBackButtton
			// reads its enabled flag.
			eventSystem = FindObjectOfType<EventSystem>();
		}
		
		// Set before ShowMenu and any panel switch so that ChangeView has a panel to hide.
		CurrentPanel = _buttonPanel;

		_difficultyPanel.Set(this);
		_buttonPanel.Set(this);

		ShowMenu(true);
		
		GameSessionData.Instance.Conclusion.ClearConclusionData();
		
		// Setting both anchors to (0,1) pins these views to the top-left corner of their parent.
		backView.anchorMin = new Vector2(0, 1);
		backView.anchorMax = new Vector2(0, 1);

		dlcView.anchorMin = new Vector2(0, 1);
		dlcView.anchorMax = new Vector2(0, 1);

		// Without connectivity the network panel (13) is shown, the buttons are hidden and
		// ExitGame runs after 5 seconds through Invoke.
		if (!IsNetWork())
		{
			SetCurrnetMenuPanel(13);
			_buttonPanel.gameObject.SetActive(false);
			Invoke("ExitGame", 5);
		}
		else
		{
            Debug.Log("localVersion = "+localVersion);
			// Plain string equality, so "1.0.2" against "1.0.3" goes to the version panel (14).
			if (localVersion.Equals(Fade_Control.currentVersion))
			{
				// A synchronous web request made on the main thread with whatever text
				// activationInput holds at startup. Any exception from the request or the parsing
				// propagates out of Start.
				int isOk = SendActivation();
				if (isOk == 113)
				{
					// For code 113 the background panel (10) opens once. Storing IsFirstLogin as
					// "false" stops it from opening on later launches.
					if (PlayerPrefs.GetString("IsFirstLogin") == null || PlayerPrefs.GetString("IsFirstLogin") != "false")
					{
						PlayerPrefs.SetString("IsFirstLogin", "false");
						PlayerPrefs.Save();
						SetCurrnetMenuPanel(10);
						_buttonPanel.gameObject.SetActive(false);
					}

				}
				else
				{
					// For any other code the activation panel (12) opens, unless ActivationGame
					// has already stored IsActivation as "true".
					if (PlayerPrefs.GetString("IsActivation") == null || PlayerPrefs.GetString("IsActivation") != "true")
					{
						SetCurrnetMenuPanel(12);
						_buttonPanel.gameObject.SetActive(false);
					}
				}

			}
			else
			{
				SetCurrnetMenuPanel(14);
				_buttonPanel.gameObject.SetActive(false);
			}
		}	
	}

	void CustomInitialize()
	{
		// Applies per-language customization to the two panels that Start wires to this
		// controller.
		_buttonPanel.LanguageCustomize(Settings.Data.CurrentLanguageCode);
		_difficultyPanel.LanguageCustomize(Settings.Data.CurrentLanguageCode);
	}

	void Update()
	{
		// Set on the first frame, so MajorButtonClick and MinorButtonClick stay silent for the
		// panel switches made during Start.
		_initialized = true;
		
		// Copies the stored settings into the option sliders once, on the first frame only.
		if (_updateSliders)
		{
			_updateSliders = false;
			_optionsPanel.SfxVolume.value = Settings.Data.VolumeSfx;
			_optionsPanel.MusicVolume.value = Settings.Data.VolumeMusic;
			_optionsPanel.RotationSensitive.value = Settings.Data.ControlModeRotationSensitivity;
		}

		// ReloadMenu only raises this flag; the reload coroutine is started here, from the main
		// loop.
		if (_forceReload)
		{
			_forceReload = false;
			StartCoroutine(ReloadMenuDelayed());
		}

		CheckBackButtton(Input.GetKeyDown(KeyCode.Escape));
	}

	/// <summary>
	/// Handles Escape. It does nothing while the EventSystem is disabled or while the activation
	/// panel is open, so that panel can be left only through EnterGame.
	/// </summary>
	void CheckBackButtton(bool isKeyDown)
	{
		if (!isKeyDown)
		{
			return;
		}

		if (!eventSystem.enabled)
		{
			return;
		}
		
		if (CurrentPanel == _activationPanel)
		{
			return;
		}
		
		// The options and credits panels map to their own views so that settings are rejected or
		// the credits animation is reset before going back. Every other panel uses its BackView.
		switch (CurrentPanel == _optionsPanel ? EMenuCurrentView.MENU_SETTINGS : CurrentPanel == _creditsPanel ? EMenuCurrentView.MENU_CREDITS : CurrentPanel.BackView)
		{
			case EMenuCurrentView.NONE:
				// Guards against a repeated Escape starting a second EndMenu once an exit is under
				// way.
				if (_endAction != EMenuEndAction.EXIT_GAME)
				{
					_buttonPanel.Hide();
					ExitGame();
				}
				break;
			case EMenuCurrentView.MENU_SETTINGS:
				Settings.Data.RejectSettings();
				SetPreviousPanel();
				break;
			case EMenuCurrentView.MENU_CREDITS:
				CreditsPanel.SimpleAnimation._Reset();
				SetPreviousPanel();
				break;
			default:
				SetPreviousPanel();
				break;
		}
	}
	//第一层回退

	public void SetPreviousPanel()
	{
		// The back target comes from the current panel's BackView, so going back follows fixed
		// per-panel links rather than a history.
		SetCurrnetMenuPanel(CurrentPanel.BackView);
	}
	//第二层回退

	public void BackSetPreviousPanel()
	{
		// Re-enables the button panel that Start deactivates when it opens an overlay panel on
		// launch.
		_buttonPanel.gameObject.SetActive(true);
		SetCurrnetMenuPanel(CurrentPanel.BackView);
	}
	
	public void SetCurrnetMenuPanel(int newPanel)
	{
		// Lets UI events pass a view number: for example, 10 becomes MENU_BACKGROUND.
		SetCurrnetMenuPanel((EMenuCurrentView)newPanel);
	}

	private void SetCurrnetMenuPanel(EMenuCurrentView newPanel)
	{
		
		MenuPanel nextPanel = GetPanel(newPanel);
		
		// Reselecting the panel already shown only plays the click sound.
		if (nextPanel == CurrentPanel)
		{
			MajorButtonClick();
			return;
		}
		
		// ChangeView must run before CurrentPanel is reassigned, because it hides the old panel
		// through its second argument.
		ChangeView(nextPanel, CurrentPanel);
		CurrentPanel = nextPanel;
		MajorButtonClick();
	}

	private MenuPanel GetPanel(EMenuCurrentView view)
	{
		// Maps each view to its panel field. NONE, and any value not listed, gives null.
		switch (view)
		{
			case EMenuCurrentView.MENU:
				return _buttonPanel;
			case EMenuCurrentView.MENU_ACHIEVEMENTS:
				return _scorePanel;
			case EMenuCurrentView.Menu_CHALLENGE_MODE:
				return _challengePanel;
			case EMenuCurrentView.MENU_CREDITS:
				return _creditsPanel;
			case EMenuCurrentView.MENU_GAME_MODE:
				return _modePanel;
			case EMenuCurrentView.MENU_DIFFICULTY:
				return _difficultyPanel;
			case EMenuCurrentView.MENU_SETTINGS:
				return _optionsPanel;
			case EMenuCurrentView.MENU_CLASSIC_MODE:
				return _gamePanel;
			case EMenuCurrentView.MENU_RATE:
				return _ratePanel;
			case EMenuCurrentView.MENU_BACKGROUND:
				return _backgroundPanel;
			case EMenuCurrentView.MENU_DLC:
				return _dlcPanel;
			case EMenuCurrentView.MENU_ACTTIVATION:
				return _activationPanel;
			case EMenuCurrentView.MENU_NETWORK:
				return _networkPanel;
			case EMenuCurrentView.MENU_VERSION:
				return _versionPanel;
			case EMenuCurrentView.MENU_EXCHANGE:
				return _exchangePanel;
			default:
				return null;
		}
	}

	private void ChangeView(MenuPanel newView, MenuPanel oldView)
	{
		oldView.Hide();
		newView.Show();
	}

	public IEnumerator LoadRecords()
	{
		if (_scorePanel != null)
		{
			// Polls every 0.5 seconds until localization is ready, because every record title is a
			// localized format string.
			while (!Settings.Data.LocalizationManager.IsAvailable)
			{
				yield return new WaitForSeconds(0.5f);
			}
			
			// Cleared first so that each run rebuilds the text instead of appending to it.
			_scorePanel.RecordText.text = string.Empty;
			

			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_survived_scavenge"),
				Settings.Data.PlayerProfile.GetRecord<int>("SurvivedScavenge").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_perished_scavenge"),
				Settings.Data.PlayerProfile.GetRecord<int>("PerishedScavenge").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_total_items_collected"),
				Settings.Data.PlayerProfile.GetRecord<int>("TotalItemsCollected").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_most_items_collected"),
				Settings.Data.PlayerProfile.GetRecord<int>("MostItemsCollected").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_total_survival"), 
				Settings.Data.PlayerProfile.GetRecord<int>("TotalSurvival").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_longest_survival"),
				Settings.Data.PlayerProfile.GetRecord<int>("LongestSurvival").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_survived_survival"),
				Settings.Data.PlayerProfile.GetRecord<int>("SurvivedSurvival").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_perished_survival"),
				Settings.Data.PlayerProfile.GetRecord<int>("PerishedSurvival").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_win_loss_ratio"),
				GetRatio(Settings.Data.PlayerProfile.GetRecord<int>("SurvivedSurvival"), Settings.Data.PlayerProfile.GetRecord<int>("PerishedSurvival")));
			// Successful expeditions are undertaken minus perished: 10 undertaken with 3 perished
			// gives 7, shown with the total 10 as the second format argument.
			var successfulExpeditions = Settings.Data.PlayerProfile.GetRecord<int>("ExpeditionsUndertaken") - Settings.Data.PlayerProfile.GetRecord<int>("ExpeditionsPerished");
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_expeditions_undertaken"),
				successfulExpeditions.ToString(), Settings.Data.PlayerProfile.GetRecord<int>("ExpeditionsUndertaken").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_expedition_perished"),
				Settings.Data.PlayerProfile.GetRecord<int>("ExpeditionsPerished").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_hunger_perished"),
				Settings.Data.PlayerProfile.GetRecord<int>("HungerPerished").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_thirst_perished"),
				Settings.Data.PlayerProfile.GetRecord<int>("ThirstPerished").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_sickness_perished"), 
				Settings.Data.PlayerProfile.GetRecord<int>("SicknessPerished").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_injury_perished"),
				Settings.Data.PlayerProfile.GetRecord<int>("InjuryPerished").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_nuke_perished"), 
				Settings.Data.PlayerProfile.GetRecord<int>("NukePerished").ToString());
			
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_water_count"),
				Settings.Data.PlayerProfile.GetRecord<float>("WaterConsumed").ToString());
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_soup_count"), 
				Settings.Data.PlayerProfile.GetRecord<float>("SoupConsumed").ToString());

			var survivalTotal = Settings.Data.PlayerProfile.GetRecord<int>("TotalSurvival");
			var survivalCount = Settings.Data.PlayerProfile.GetRecord<int>("SurvivalCount");
			// Integer division: a total of 100 over 3 runs shows 33. A zero total or count shows 0
			// and avoids dividing by zero.
			int avgSurvivalTime = survivalCount > 0 && survivalTotal > 0 ? survivalTotal / survivalCount : 0;
			AddRecord(Settings.Data.LocalizationManager.GetValue("menu_score_avg_survival"), avgSurvivalTime.ToString());
		}
	}

	/// <summary>
	/// Returns val1's share of val1+val2 as a whole-number percentage. For 2 and 1, 2/3 gives
	/// 66.67, shown as "67". When both are 0, the localized no-data text is returned.
	/// </summary>
	private string GetRatio(int val1, int val2)
	{
		var total = (float)(val1 + val2);
		if (Mathf.Approximately(total, 0f))
		{
			return Settings.Data.LocalizationManager.GetValue("menu_score_ratio_no_data");
		}

		var calc = val1 / total;
		return (calc * 100).ToString("0.");
	}

	private void AddRecord(string title, string val1, string val2)
	{
		// The title is the format string for {0} and {1}. The line is skipped when any part is
		// empty, so a missing translation drops that record.
		if (_scorePanel != null && !string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(val1) && !string.IsNullOrEmpty(val2))
		{
			_scorePanel.RecordText.text += string.Format(title, val1, val2);
			_scorePanel.RecordText.text += '\n';
		}
	}

	private void AddRecord(string title, string val)
	{
		if (_scorePanel != null && !string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(val))
		{
			_scorePanel.RecordText.text += string.Format(title, val);
			_scorePanel.RecordText.text += '\n';
		}
	}

	void LoadAchievements()
	{
		// Loads one achievement slot per entry in the profile's collection, then places the list
		// at a fixed position.
		TextCollection achievements = Settings.Data.PlayerProfile.Achievements;
		
		if (achievements != null)
		{
			for (int i = 0; i < achievements.Length; i++)
			{
				_scorePanel.LoadAchievemnts(i);
			}
		}

		_scorePanel.SetAchievemntPosition(new Vector3(-300, 380));
	}

	public void SetPreviewSfx()
	{
		// Both preview methods apply the volume 0.1 seconds after the call, through a coroutine.
		StartCoroutine(DoPreviewSfxChange());
	}

	public void SetPreviewMusic()
	{
		StartCoroutine(DoPreviewMusicChange());
	}

	private IEnumerator DoPreviewSfxChange()
	{
		yield return new WaitForSeconds (0.1f);
		Settings.Data.SetSfxVolume();
	}

	private IEnumerator DoPreviewMusicChange()
	{
		yield return new WaitForSeconds (0.1f);
		Settings.Data.SetMusicVolume();
	}

	public void ReloadMenu()
	{
		// Only sets the flag; Update starts the reload on the next frame.
		_forceReload = true;
	}

	private bool _forceReload;
	private IEnumerator ReloadMenuDelayed()
	{
		// Unsubscribed before the delay, so further settings updates during the fade do not queue
		// another reload.
		Settings.Data.OnSettingsUpdated -= ReloadMenu;
		
		yield return new WaitForSeconds(0.5f);
		// Fades the menu out, then stops all sound and reloads the active scene from the fade's
		// completion callback.
		ShowMenu(false, 0f, () =>
		{
			SoundManager.Instance.Stop();
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		});
	}

	private float GetNextInterruptionTime(float min = 12f, float max = 30f)
	{
		// Returns an absolute time between min and max seconds after now.
		return Time.time + UnityEngine.Random.Range(min, max);
	}

	private IEnumerator ControlAnimations()
	{
		int count = 0;
		float nextInterruption = GetNextInterruptionTime(12f, 30f);

		// Checks twice a second until the menu ends, and triggers an animation each time the
		// random deadline of 12 to 30 seconds has passed.
		while (_endAction == EMenuEndAction.NONE)
		{
			yield return new WaitForSeconds (0.5f);
			
			if (Time.time > nextInterruption)
			{
				count++;
				nextInterruption = GetNextInterruptionTime(12f, 30f);

				// The integer Range excludes its maximum, so this is 0 or 1.
				int randomAnimationIdx = UnityEngine.Random.Range(0, 2);
				bool normalPosition = randomAnimationIdx == 1;

				SimpleAnimation anim = _backAnimations[UnityEngine.Random.Range(0, _backAnimations.Length)];

				// A value of 1 keeps the animation upright and hides it. A value of 0 rotates it
				// 180 degrees about X and Z and shows it.
				anim.transform.eulerAngles = normalPosition ? Vector3.zero : new Vector3(180, 0, 180);

				switch (randomAnimationIdx)
				{
					case 0:
						anim.Show();
						break;
					case 1:
						anim.Hide();
						break;
				}
			}
		}
	}

	private IEnumerator ControlMusic()
	{
		SoundManager.Instance.MuteMusic(false);//menu music on
		float nextInterruption = GetNextInterruptionTime(12f, 30f);

		while (_endAction == EMenuEndAction.NONE)
		{
			yield return new WaitForSeconds (0.5f);

			if (Time.time > nextInterruption)
			{
				nextInterruption = GetNextInterruptionTime(12f, 30f);
				// Plays the static sound at random 12 to 30 second intervals until _endAction
				// leaves NONE.
				GlobalTools.PlaySound("RadioStatic");
			}
		}
	}

	void InitializeCredits()
	{
		// Concatenates the localized credit entries and turns <br> into line breaks.
		if (_creditsTexts != null && _creditsTexts.Length > 0)
		{
			var stringBuilder = new StringBuilder ();
		
			for (int i = 0; i < _creditsTexts.Length; i++)
			{
				stringBuilder.Append(Settings.Data.LocalizationManager.GetValue(_creditsTexts[i]));
			}

			var val = stringBuilder.ToString();
			val = val.Replace("<br>", "\n");
			// The translations carry {0}, {1} and {2} placeholders, filled with colour names here
			// and all black for the shadow copy. A stray brace in a translation makes
			// string.Format throw FormatException.
			CreditsPanel.CreaditsText.text = string.Format(val, "white", "red", "yellow");
			CreditsPanel.CreaditsTextShadow.text = string.Format(val, "black", "black", "black");
		}

	}

	void ShowDecor()
	{
		if (_decors!= null && _decors.Count > 0)
		{
			List<string> list = new List<string>();

			for (int i = 0; i < _decors.Count; i++)
			{
				// A decor whose name matches one that is already active is not rolled again and
				// keeps its current state.
				if (list.FindIndex(x=> x == _decors[i].name) < 0)
				{
					// Range(0,100) gives 0 to 99, so with the threshold at 15 the 16 values 0 to
					// 15 show the decor: a 16 percent chance.
					_decors [i].gameObject.SetActive (UnityEngine.Random.Range (0, 100) <= _chanceToShowDecor);
				}

				// isActiveAndEnabled also requires active parents, so a decor under an inactive
				// parent is not recorded.
				if (_decors[i].isActiveAndEnabled)
				{
					list.Add(_decors[i].name);
				}
			}
		}
	}

	private void ShowGameSetup(GameSetup setup, dfButton control, dfPanel difficultyInfo)
	{
		// Stores the setup on the button's Tag when both are non-null.
		if (control != null && setup != null)
		{
			control.Tag = setup;
		}
	}

	string GetDifficultyText(string p1, string p2)
	{
		if (_difficultyTexts != null)
		{
			// Looks up a parametrised entry from the difficulty string and a stat key such as
			// "dmg". Without a text collection it returns an empty string.
			return _difficultyTexts.GetParametrisedEntry(null, null, new string[] {p1, p2});
		}

		return String.Empty;
	}

	void SetFullGameDifficultyPanel(string currentDifficultyString)
	{
		if (_difficultyPanel)
		{

			// Fills the full-game data panel with the prep and run times of the current difficulty
			// and the per-difficulty chance texts.
			_difficultyPanel.DifficultyDataPanelFull.SetValue("PrepTime", string.Format(Settings.Data.LocalizationManager.GetValue("menu_game_diff_seconds"), 
				GameSessionData.Instance.GetCurrentDifficulty().PrepareTime));
			_difficultyPanel.DifficultyDataPanelFull.SetValue("RunTime", string.Format(Settings.Data.LocalizationManager.GetValue("menu_game_diff_seconds"), 
				GameSessionData.Instance.GetCurrentDifficulty().ScavengeTime.ToString()));
			_difficultyPanel.DifficultyDataPanelFull.SetValue("ShelterStock", GetDifficultyText(currentDifficultyString, "shelterstock"));
			_difficultyPanel.DifficultyDataPanelFull.SetValue("SuitcaseStock", GetDifficultyText(currentDifficultyString, "suitcasestock"));
			_difficultyPanel.DifficultyDataPanelFull.SetValue("ExpSicknessChance", GetDifficultyText(currentDifficultyString, "expsick"));
			_difficultyPanel.DifficultyDataPanelFull.SetValue("ExpInvDmgChance", GetDifficultyText(currentDifficultyString, "dmg"));
			_difficultyPanel.DifficultyDataPanelFull.SetValue("ExpRaidersFollowChance", GetDifficultyText(currentDifficultyString, "raiders"));
			_difficultyPanel.DifficultyDataPanelFull.SetValue("TroubleChance", GetDifficultyText(currentDifficultyString, "trouble"));
		}
	}

	void SetScavengeGameDifficultyPanel(string currentDifficultyString)
	{
		if (_difficultyPanel)
		{
			_difficultyPanel.DifficultyDataPanelScavenge.SetValue("PrepTime",  string.Format(Settings.Data.LocalizationManager.GetValue("menu_game_diff_seconds"), 
				GameSessionData.Instance.GetCurrentDifficulty().PrepareTime.ToString()));
			_difficultyPanel.DifficultyDataPanelScavenge.SetValue("RunTime",  string.Format(Settings.Data.LocalizationManager.GetValue("menu_game_diff_seconds"), 
				GameSessionData.Instance.GetCurrentDifficulty().ScavengeTime.ToString()));
		}
	}
	
	void SetSurvivalGameDifficultyPanel(string currentDifficultyString)
	{
		if (_difficultyPanel)
		{
			string f_m = string.Empty;
			// When the range's bounds are equal, one number is shown; otherwise a range is shown.
			// Family counts are displayed one higher than stored, so bounds of 1 and 3 read "2 -
			// 4".
			if (GameSessionData.Instance.GetCurrentDifficulty().FamilyMembersCollected.Value1 == GameSessionData.Instance.GetCurrentDifficulty().FamilyMembersCollected.Value2)
			{
				f_m = (GameSessionData.Instance.GetCurrentDifficulty().FamilyMembersCollected.Value+1).ToString();
			}
			else
			{
				f_m = string.Format("{0} - {1}", GameSessionData.Instance.GetCurrentDifficulty().FamilyMembersCollected.Value1+1, GameSessionData.Instance.GetCurrentDifficulty().FamilyMembersCollected.Value2+1);
			}
			
			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("FamilyMembers", f_m);
			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("ItemsCollected", GetDifficultyText(currentDifficultyString, "shelterstock"));

			string f_c = string.Empty;
			if (GameSessionData.Instance.GetCurrentDifficulty().FoodCollected.Value1 == GameSessionData.Instance.GetCurrentDifficulty().FoodCollected.Value2)
			{
				// Food and water counts are shown as stored, without the +1 applied to family
				// members.
				f_c = GameSessionData.Instance.GetCurrentDifficulty().FoodCollected.Value.ToString();
			}
			else
			{
				f_c = string.Format("{0} - {1}", GameSessionData.Instance.GetCurrentDifficulty().FoodCollected.Value1, GameSessionData.Instance.GetCurrentDifficulty().FoodCollected.Value2);
			}
			
			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("FoodCollected", f_c);
			
			string w_c = string.Empty;
			if (GameSessionData.Instance.GetCurrentDifficulty().WaterCollected.Value1 == GameSessionData.Instance.GetCurrentDifficulty().WaterCollected.Value2)
			{
				w_c = GameSessionData.Instance.GetCurrentDifficulty().WaterCollected.Value.ToString();
			}
			else
			{
				w_c = string.Format("{0} - {1}", GameSessionData.Instance.GetCurrentDifficulty().WaterCollected.Value1, GameSessionData.Instance.GetCurrentDifficulty().WaterCollected.Value2);
			}

			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("WaterCollected", w_c);
			
			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("ExpSicknessChance", GetDifficultyText(currentDifficultyString, "expsick"));
			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("ExpInvDmgChance", GetDifficultyText(currentDifficultyString, "dmg"));
			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("ExpRaidersFollowChance", GetDifficultyText(currentDifficultyString, "raiders"));
			_difficultyPanel.DifficultyDataPanelSurvival.SetValue("TroubleChance", GetDifficultyText(currentDifficultyString, "trouble"));
		}
	}

	void SetScavengeChallengeGameDifficultyPanel()
	{
		// Collects the icon names of the items the challenge asks for.
		var itemsToShow = new List<string>();
		
		foreach (var item in GameSessionData.Instance.Setup.CollectItems)
		{
			itemsToShow.Add(item.IconName);
		}

		GameUnlock[] unlocks;
		bool isAnyUnlocked = false;
		// Unlock targets from the setup's reward become the reward icons. Each gets an "icon_"
		// prefix, and the list is cleared when nothing unlocks.
		Settings.Data.PlayerProfile.GetUnlocks(
			GameSessionData.Instance.Setup.RewardId, out unlocks);
		List<string> iconNames = new List<string>();

		if (unlocks != null && unlocks.Length > 0)
		{
			for (int i = 0; i < unlocks.Length; i++)
			{
				iconNames.AddRange(unlocks[i].GetTargets());
			}

			isAnyUnlocked = iconNames != null && iconNames.Count > 0;
		}

		// Picks the reward text key. Its format argument is the first unlock's localized name in
		// upper case, or empty when there are no unlocks.
		string translate = isAnyUnlocked ? "cha_reward_for" : "cha_reward";
		if (isAnyUnlocked)
		{
			for (int i = 0; i < iconNames.Count; i++)
			{
				iconNames[i] = "icon_" + iconNames[i];
			}
		}
		else
		{
			iconNames.Clear();
		}
		
		
		_difficultyPanel.DifficultyDataPanelScavengeChallenge.SetChallenge(itemsToShow,
			string.Format(Settings.Data.LocalizationManager.GetValue(translate),
				unlocks != null && unlocks.Length > 0 ? Settings.Data.LocalizationManager.GetValue(unlocks[0].Name).ToUpper() : string.Empty), iconNames);
	}

	public void SetNextCharacter()
	{
		// Only DAD and MOM alternate; any other value resets to DAD.
		switch (GameSessionData.Instance.Character)
		{
			case ECharacter.DAD: SetCharacter(ECharacter.MOM); break;
			case ECharacter.MOM: SetCharacter(ECharacter.DAD); break;
			default: SetCharacter(ECharacter.DAD); break;
		}
		
	}

	public void SetPrevCharacter()
	{
		// With two characters, stepping backward is the same toggle as stepping forward.
		SetNextCharacter();
	}

	private void SetCharacter(ECharacter character)
	{
		GameSessionData.Instance.Character = character;
		_difficultyPanel.CharactersPanel.SetCharater(character);
	}

	public void SetNextGameDifficulty()
	{
		// Cycles HARD to NORMAL to EASY and back to HARD; SetPrevGameDifficulty walks the reverse
		// way. Any other value, such as NONE, is left unchanged.
		switch (GameSessionData.Instance.Difficulty)
		{
			case EGameDifficulty.HARD:
					SetGameDifficulty(EGameDifficulty.NORMAL);
				break;
			
			case EGameDifficulty.NORMAL:
					SetGameDifficulty(EGameDifficulty.EASY);
				break;
			
			case EGameDifficulty.EASY:
					SetGameDifficulty(EGameDifficulty.HARD);
				break;
		}
		
	}

	public void SetPrevGameDifficulty()
	{
		switch (GameSessionData.Instance.Difficulty)
		{
			case EGameDifficulty.HARD:
					SetGameDifficulty(EGameDifficulty.EASY);
				break;
			
			case EGameDifficulty.NORMAL:
					SetGameDifficulty(EGameDifficulty.HARD);
				break;
			
			case EGameDifficulty.EASY:
					SetGameDifficulty(EGameDifficulty.NORMAL);
				break;
		}
	}

	public void SetGameDifficulty(EGameDifficulty difficulty)
	{
		GameSessionData.Instance.Difficulty = difficulty;
		
		// The returned string is the difficulty prefix used in the text lookups of the per-type
		// panel fillers.
		string currentDifficultyString = _difficultyPanel.SetDifficultyButtonsColor(difficulty);
		// TUTORIAL, CHALLENGE_SURVIVAL and SCENARIO have no case, so the data panel is not
		// refilled for them.
		switch (GameSessionData.Instance.Setup.GameType)
		{
			case EGameType.FULL:
				SetFullGameDifficultyPanel(currentDifficultyString);
				break;
			
			case EGameType.SCAVENGE:
				SetScavengeGameDifficultyPanel(currentDifficultyString);
				break;
			
			case EGameType.SURVIVAL:
				SetSurvivalGameDifficultyPanel(currentDifficultyString);
				break;
			
			case EGameType.CHALLENGE_SCAVENGE:
				SetScavengeChallengeGameDifficultyPanel();
				break;
		}
	}

	private void LoadGameListing()
	{
		// Setups for these three types are loaded by GameSetup; the inspector pairs are added
		// after them.
		AddGameSetups(EGameType.CHALLENGE_SCAVENGE);
		AddGameSetups(EGameType.CHALLENGE_SURVIVAL);
		AddGameSetups(EGameType.SCENARIO);

		List<GameSetup> challengesSetup = new List<GameSetup>();

		for (int i = 0; i < SetupsToLoad.Length; i++)
		{
			_setups.Add(SetupsToLoad[i].EGameType, SetupsToLoad[i].GameSetups);
		}

		// Merges both challenge types into one list for the challenge panel, sorted newest first
		// into 12 slots starting at slot 0.
		foreach (var key in _setups.Keys)
		{
			switch (key)
			{
				case EGameType.CHALLENGE_SURVIVAL:
				case EGameType.CHALLENGE_SCAVENGE:
					challengesSetup.AddRange(_setups[key]);
					break;
				default:
					break;
			}
		}

		_challengePanel.Set(challengesSetup);
		_challengePanel.PopulateChallenges(challengesSetup, EChallengeSort.NEWEST, CHALLENGE_DEAFULT_FIRST_SLOT_INDEX, CHALLENGE_SLOT_COUNT);

	}

	void AddGameSetups(EGameType gameType)
	{
		_setups.Add(gameType, GameSetup.LoadGameSetup(gameType));
	}

	public void ShowMenu(bool show, float delay = 0, System.Action onEnd = null)
	{
		// Starts the circle fade. onEnd runs at its end, which ReloadMenuDelayed uses to reload
		// the scene.
		StartCoroutine(GUIHelper.DoCircleFade(show, 1, delay, false, true, null, show, onEnd));
	}

	public IEnumerator EndMenu ()
	{
		// Listeners are told first. Continuing only hides the buttons, while starting a game also
		// raises StartGameHandler.
		if (EndMenuHandler != null)
		{
			EndMenuHandler();
		}
		
		if (_endAction == EMenuEndAction.CONTINUE_GAME)
		{
			DoHideButtons();
		}
		else
		{
			if (_endAction != EMenuEndAction.EXIT_GAME && StartGameHandler != null)
			{
				StartGameHandler();
			}
			
		}
		
		// The waits give the listeners time to react before the fade, and the fade time to finish
		// before the final action.
		yield return new WaitForSeconds (1f);
		
		
		//fade default menu elements
		ShowMenu(false);
		
		
		yield return new WaitForSeconds (2f);//czekanie chwili na zaladowanie levela......
		
		// NONE has no case here, because every caller sets the action before starting this
		// coroutine.
		switch (_endAction)
		{
			case EMenuEndAction.EXIT_GAME:
				DoExitGame();
				break;
			case EMenuEndAction.START_GAME:
				DoStartGame();
				break;
			case EMenuEndAction.CONTINUE_GAME:
				DoContinueGame();
				break;
		}
		
	}

	public void ConfirmExtraInfo()
	{
		// Both consent toggles must be on. StartGame runs before DoHideExtraInfo because hiding
		// clears _extraInfoShown, and StartGame would then show the extra info again.
		if (_extraInfoPanel.ToggleConsent1.isOn && _extraInfoPanel.ToggleConsent2.isOn)
		{
			StartGame();
			DoHideExtraInfo();
			Settings.Data.ApplySettingsManually(false);
		}
	}
	
	public void DoShowExtraInfo()
	{
		// The first two entries are bold. Each entry ends with <br>, and every entry after the
		// first gets a second one, so A, B, C give "<b>A</b><br><b>B</b><br><br>C<br><br>".
		List<string> textsToShow = GameSessionData.Instance.Setup.SetupExtraInfo;

		StringBuilder descriptionString = new StringBuilder();
		for (int i = 0; i < textsToShow.Count; i++)
		{
			string translation = Settings.Data.LocalizationManager.GetValue(textsToShow[i]);
			if (i == 0 || i == 1)
			{
				descriptionString.Append("<b>");
			}
			descriptionString.Append(translation);
			if (i == 0 || i == 1)
			{
				descriptionString.Append("</b>");
			}
			descriptionString.Append("<br>");
			if (i > 0)
			{
				descriptionString.Append("<br>");
			}
		}

		_extraInfoPanel.DescriptionLabel.text = descriptionString.ToString();
		
		if (ShowExtraInfo != null)
		{
			ShowExtraInfo();
		}

		// While true, StartGame proceeds instead of showing this panel again.
		_extraInfoShown = true;
	}

	void DoHideButtons()
	{
		if (HideButtons != null)
		{
			HideButtons();
		}
	}

	void DoShowButtons()
	{
		if (ShowButtons != null)
		{
			ShowButtons();
		}
	}
	
	public void DoHideExtraInfo()
	{
		if (HideExtraInfo != null)
		{
			HideExtraInfo();
		}

		_extraInfoShown = false;
	}

	public void ExitGame()
	{
		_endAction = EMenuEndAction.EXIT_GAME;
		// CancelInvoke with no argument drops every pending Invoke on this component, including
		// the 5 second exit and EnterGame.
		CancelInvoke();
		StartCoroutine(EndMenu());
	}

	void DoExitGame()
	{
		Application.Quit();
		// Records the seconds since launch as playtime.
		Settings.Data.PlayerProfile.AddRecord("Playtime", Time.time);
	}

	bool IsNetWork()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		return true;
	}

	public void ResetGame()
	{
		// The reset event is chosen by game type. The session's difficulty and setup are then
		// cleared, so a new game needs SelectGameType again.
		if (GameSessionData.Instance.Setup.GameType == EGameType.CHALLENGE_SCAVENGE || GameSessionData.Instance.Setup.GameType == EGameType.CHALLENGE_SURVIVAL)
		{
			ResetChallengeGame();
		}
		else
		{
			ResetClassicGame();	
		}
		
		GameSessionData.Instance.Difficulty = EGameDifficulty.NONE;
		GameSessionData.Instance.Setup = null;
	}

	public void SelectGameType(GamePanelButton button)
	{
		// Unity's bool conversion also rejects a destroyed button.
		if (!button)
		{
			return;
		}
		GameSetup setup = button.GameSetup;
		if (setup != null)
		{
			GameSessionData.Instance.Setup = setup;
			_difficultyPanel.SetActive(setup.GameType);

			_difficultyPanel.Set(button.GameModeTitle, Settings.Data.LocalizationManager.GetValue(setup.SetupDescription).Replace("<br>","\n"),
				button.GameModeSprite);

			// Each selection starts at NORMAL, which also redraws the data panel for the new type.
			SetGameDifficulty(EGameDifficulty.NORMAL);
		}
	}

	public void StartGame()
	{
		// The first press on a setup with extra info only shows that info. Starting happens after
		// ConfirmExtraInfo calls back here.
		if (GameSessionData.Instance.Setup.IsThereExtraInfo() && !_extraInfoShown)
		{
			DoShowExtraInfo();		
		}
		else 
		{
			switch (GameSessionData.Instance.Setup.GameType)
			{
				case EGameType.TUTORIAL:
					GameSessionData.Instance.CustomEventsPath = "Events/Tutorial";
					InitializeTutorialGame();
					break;
				
				case EGameType.FULL:
					InitializeFullGame();
					break;
				
				case EGameType.SCAVENGE:
					InitializeScavengeGame();
					break;
				
				case EGameType.SURVIVAL:
					InitializeSurvivalGame();
					GameSessionData.Instance.CustomEventsPath = "Events/Custom";
					break;
				
				case EGameType.CHALLENGE_SCAVENGE:
					InitializeChallengeScavengeGame();
					break;
				case EGameType.CHALLENGE_SURVIVAL:
					InitializeChallengeSurvivalGame();
					break;
				case EGameType.SCENARIO:
					InitializeScenarioGame();
					break;
			}
			
			// For scavenge setups a random level name replaces _gameLevel; a null pick keeps the
			// earlier value.
			if (GameSessionData.Instance.Setup.IsScavengeGame())
			{
				string levelName = GameSessionData.Instance.Setup.GetRandomScavengeLevelName();
				
				if (levelName != null)
				{
					_gameLevel = levelName;
				}
			}

			// EndMenu reads this action after its fades and hands _gameLevel to the loader.
			_endAction = EMenuEndAction.START_GAME;
			StartCoroutine(EndMenu());
		}

		MajorButtonClick();
	}

	void InitializeGame(EGameType gameType)
	{
		GameSessionData gsd = GameSessionData.Instance;
		
		// Uses the setup's forced level only when the setup's type matches the caller's type. FULL
		// and SCAVENGE never call this, so their level comes from the inspector value or the
		// scavenge pick.
		if (gsd.Setup.GameType == gameType)
		{
			_gameLevel = gsd.Setup.ForcedLevelStem;
		}
	}

	void InitializeFullGame()
	{
		GameSessionData gsd = GameSessionData.Instance;
		
		if (gsd.Setup.GameType == EGameType.FULL)
		{
			// Copies the prep and scavenge times of the chosen difficulty. NONE sets nothing.
			switch (gsd.Difficulty)
			{
				case EGameDifficulty.EASY:
					gsd.SetScavengeData(gsd.Setup.Difficulties.Easy.PrepareTime, gsd.Setup.Difficulties.Easy.ScavengeTime);
					break;
				
				case EGameDifficulty.NORMAL:
					gsd.SetScavengeData(gsd.Setup.Difficulties.Normal.PrepareTime, gsd.Setup.Difficulties.Normal.ScavengeTime);
					break;
				
				case EGameDifficulty.HARD:
					gsd.SetScavengeData(gsd.Setup.Difficulties.Hard.PrepareTime, gsd.Setup.Difficulties.Hard.ScavengeTime);
					break;
			}
			
		}
	}

	void InitializeTutorialGame()
	{
		InitializeGame(EGameType.TUTORIAL);
	}

	void InitializeChallengeScavengeGame()
	{
		InitializeGame(EGameType.CHALLENGE_SCAVENGE);
	}

	void InitializeChallengeSurvivalGame()
	{
		// Fixed survival data: the first flag false, the second true, and all four counts 0.
		GameSessionData.Instance.SetSurvivalData(false, true, 0, 0, 0, 0);

		InitializeGame(EGameType.CHALLENGE_SURVIVAL);
	}

	void InitializeScenarioGame()
	{
		InitializeGame(EGameType.SCENARIO);
	}

	void InitializeScavengeGame()
	{
		GameSessionData gsd = GameSessionData.Instance;
		if (gsd.Setup.GameType == EGameType.SCAVENGE)
		{
			switch (gsd.Difficulty)
			{
				case EGameDifficulty.EASY:
					gsd.SetScavengeData(	gsd.Setup.Difficulties.Easy.PrepareTime,
					                    	gsd.Setup.Difficulties.Easy.ScavengeTime);
					
					break;
				
				case EGameDifficulty.NORMAL:
					gsd.SetScavengeData(	gsd.Setup.Difficulties.Normal.PrepareTime,
					                    	gsd.Setup.Difficulties.Normal.ScavengeTime);
					break;
				
				case EGameDifficulty.HARD:
					gsd.SetScavengeData(	gsd.Setup.Difficulties.Hard.PrepareTime,
					                    	gsd.Setup.Difficulties.Hard.ScavengeTime);
					break;
				
			}
			
		}
	}

	void InitializeSurvivalGame()
	{
		GameSessionData gsd = GameSessionData.Instance;
		if (gsd.Setup.GameType == EGameType.SURVIVAL)
		{
			bool useStormShelter = true;
			bool useFootlocker = true;
			
			// Each count is clamped into its difficulty range: a value of 7 with bounds 2 and 5
			// becomes 5.
			int shelterItems = Mathf.Clamp(gsd.GetCurrentDifficulty().ItemsCollected.Value, 
				gsd.GetCurrentDifficulty().ItemsCollected.Value1, gsd.GetCurrentDifficulty().ItemsCollected.Value2);
			
			int familyMembers = Mathf.Clamp(gsd.GetCurrentDifficulty().FamilyMembersCollected.Value, 
				gsd.GetCurrentDifficulty().FamilyMembersCollected.Value1, gsd.GetCurrentDifficulty().FamilyMembersCollected.Value2);

			int waterCollected = Mathf.Clamp(gsd.GetCurrentDifficulty().WaterCollected.Value, 
				gsd.GetCurrentDifficulty().WaterCollected.Value1, gsd.GetCurrentDifficulty().WaterCollected.Value2);
			
			int foodCollected = Mathf.Clamp(gsd.GetCurrentDifficulty().FoodCollected.Value, 
				gsd.GetCurrentDifficulty().FoodCollected.Value1, gsd.GetCurrentDifficulty().FoodCollected.Value2);

			GameSessionData.Instance.SetSurvivalData(useStormShelter, useFootlocker, shelterItems, familyMembers, waterCollected, foodCollected);

			InitializeGame(EGameType.SURVIVAL);
		}
	}

	void DoStartGame()
	{
		// The loader opens whatever level _gameLevel names.
		Loading.Loader.NextLevelName = _gameLevel;
		Loading.Loader.GoToLoading(false);
	}
	
	public void ContinueGame()
	{
		// Ignores repeated presses so that only one EndMenu runs. The level is fixed to
		// "level_survival".
		if (_endAction != EMenuEndAction.CONTINUE_GAME)
		{
			_endAction = EMenuEndAction.CONTINUE_GAME;
			_gameLevel = "level_survival";
			StartCoroutine(EndMenu());
		}
	}

	void DoContinueGame()
	{
		// Marks the session to be loaded before switching levels.
		GameSessionData.Instance.ToLoad = true;
		
		Loading.Loader.NextLevelName = _gameLevel;
		Loading.Loader.GoToLoading(false);
	}

	public void ShowCredits()
	{
		// Raises the events directly, without the null checks that DoHideButtons and DoShowButtons
		// make.
		HideButtons();
	}

	private void HideCredits()
	{
		ShowButtons();
	}
	
	#endregion

	#region Option setters

	public void ApplySettings()
	{
		// Pass-throughs from UI events to the shared settings object.
		Settings.Data.ApplySettingsEnum();
	}

	public void RejectSettings()
	{
		Settings.Data.RejectSettings();
	}

	public void ResetSettings()
	{
		Settings.Data.ResetSettings();
	}

	public void NextLanguage()
	{
		Settings.Data.NextLanguage();
	}

	public void PrevLanguage()
	{
		Settings.Data.PrevLanguage();
	}

	#endregion

	#region Properties

	/// <summary>
	/// True from DoShowExtraInfo until DoHideExtraInfo.
	/// </summary>
	bool _extraInfoShown = false; 
	private bool _updateSliders = true;
	private bool _initialized = false;

	/// <summary>
	/// Properties that bind UI controls straight to Settings.Data, so reads and writes change the
	/// shared settings immediately.
	/// </summary>
	public float ControlModeRotationSensitvity
	{
		get { return Settings.Data.ControlModeRotationSensitivity; }
		set { Settings.Data.ControlModeRotationSensitivity = value; }
	}
	
	public string CurrentResolution
	{
		get { return Settings.Data.CurrentResolution;}
	}

	public string CurrentLanguage
	{
		// The current language's localized name, in upper case.
		get { return Settings.Data.LocalizationManager.GetValue(Settings.Data.CurrentLanguage).ToUpper(); }
	}

	public float VolumeMusic
	{
		get
		{
			return Settings.Data.VolumeMusic;
		}
		set
		{
			Settings.Data.VolumeMusic = value;
		}
	}

	public float VolumeSfx
	{
		get
		{
			return Settings.Data.VolumeSfx;
		}
		set
		{
			Settings.Data.VolumeSfx = value;
		}
	}

	public bool PinnedStick
	{
		get { return Settings.Data.PinnedStick;}
		set { Settings.Data.PinnedStick = value;}
	}

	public bool RightPanelRotate
	{
		get { return Settings.Data.RightPanelRotate;}
		set { Settings.Data.RightPanelRotate = value;}
	}

	public bool SkipIntro
	{
		get { return Settings.Data.SkipIntro; }
		set { Settings.Data.SkipIntro = value; }
	}

	public bool DisableFlashes
	{
		get { return Settings.Data.DisableFlashes; }
		set { Settings.Data.DisableFlashes = value; }
	}

	public bool GameplayDataLogging
	{
		get { return Settings.Data.DataLogging; }
		set { Settings.Data.DataLogging = value; }
	}

	public bool ContinueEnabled
	{
		// Reports whether the session says a saved game can be loaded.
		get { return GameSessionData.Instance.CanBeLoaded; }
	}

	public void AddOnCanBeLoaded(Action<bool> onCanBeLoaded)
	{
		// Callers must remove the same delegate with RemoveOnCanBeLoaded, because the session
		// holds the subscription.
		GameSessionData.Instance.on_can_be_loaded += onCanBeLoaded;
	}

	public void RemoveOnCanBeLoaded(Action<bool> onCanBeLoaded)
	{	GameSessionData.Instance.on_can_be_loaded -= onCanBeLoaded;}
	
	#endregion

	#region Sounds

	public void MajorButtonClick()
	{
		// Silent until the first Update has run.
		if (_initialized)
		{
			GlobalTools.PlaySound("MenuSelectMajor");
		}
	}
	
	public void ShowAchievementsIfIOSorAndroid() {
		// Any exception from the social calls is reported and logged instead of propagating. Only
		// this method plays the minor click afterwards.
		try {
			if (SocialFacade.IsAuthenticated()) {
				Social.ShowAchievementsUI();
			}
		}
		catch (Exception exc) {
			ErrorReporter.I.SendRaport(exc.Message, exc.StackTrace);
			Debug.Log (exc.Message);
		}
		
		MinorButtonClick();
	}

	public void ShowLeaderboardIfIOSorAndroid() {
		try {
			if (SocialFacade.IsAuthenticated()) {
				Social.ShowLeaderboardUI();
			}
		}
		catch (Exception exc) {
			ErrorReporter.I.SendRaport(exc.Message, exc.StackTrace);
			Debug.Log (exc.Message);
		}
	}

	public void MinorButtonClick()
	{
		if (_initialized)
		{
			GlobalTools.PlaySound("MenuSelectMinor");
		}
	}

	#endregion

	#endregion

	public CreditsPanel CreditsPanel
	{
		get { return _creditsPanel; }
		set { _creditsPanel = value; }
	}

	public ChallengePanel ChallengePanel
	{
		get { return _challengePanel; }
		set { _challengePanel = value; }
	}

	public void ActivationGame()
	{
		// Sends the code now in activationInput. Code 100 stores both flags and shows the success
		// text, and EnterGame follows after 3 seconds. Each other listed code shows its message.
		int isOk = SendActivation();
		if (isOk == 100)
		{
			PlayerPrefs.SetString("IsActivation","true");
			PlayerPrefs.SetString("IsFirstLogin","false");
			PlayerPrefs.Save();
			
			activationDescription.text = "成功激活！";
			activationMask.SetActive(true);
			Invoke("EnterGame",3);
		}
		else if(isOk == 101 || isOk == 102 || isOk == 104 || isOk == 106 || isOk == 109 || isOk == 110 || isOk == 111 ||  isOk == 112)
		{
			activationDescription.text = "激活码不存在！";
			activationInput.text = string.Empty;
		}
		else if(isOk == 107)
		{
			activationDescription.text = "激活码已过期！";
		}
		else if(isOk == 108)
		{
			activationDescription.text = "激活码已被使用！";
		}
		else if(isOk == 105)
		{
			activationDescription.text = "激活码维护中！";
		}
		else if(isOk == 103)
		{
			// Only an empty string or a single space counts as no input. Anything else is reported
			// as an unknown code and cleared.
			if (activationInput.text == string.Empty || activationInput.text == " ")
			{
				activationDescription.text = "请输入激活码！";
			}
			else
			{
				activationDescription.text = "激活码不存在！";
				activationInput.text = string.Empty;
			}
		}
	}

	public void OpenUrl()
	{
		Application.OpenURL("https://m.gamestore.example/article/893610.html");
	}

	public void Test()
	{
		// Shows the success state and schedules EnterGame without contacting the server or storing
		// any flags.
		activationMask.SetActive(true);
		activationDescription.text = "成功激活！";
		Invoke("EnterGame",3);
	}

	public void ContinueActicationGame()
	{
		// Cancels the pending 3 second call and enters at once. invokeLock still lets EnterGame
		// run only once.
		CancelInvoke("EnterGame");
		EnterGame();
	}

	/// <summary>
	/// Makes EnterGame run once, whether the timer or the button reaches it first.
	/// </summary>
	bool invokeLock = true;

	public void EnterGame()
	{
		if (invokeLock)
		{
			// Leaves the activation panel through its BackView, then opens the background panel
			// half a second later.
			SetPreviousPanel();
			Invoke("ShowBackgroundPanel", 0.5f);
			invokeLock = false;
		}
	}

	private void ShowBackgroundPanel()
	{
		SetCurrnetMenuPanel(EMenuCurrentView.MENU_BACKGROUND);
	}

	public void OpenNewVersion()
	{
		Application.OpenURL("https://www.gamestore.example/a/114706.htm");
	}

    public int SendActivation()
    {
        // Posts the input as the form field "key" and reads the whole response body as text.
        string url = _activationServer + "/wk/e2wcdkey/public/index.php/code/code/checkyz";
        Encoding encoding = Encoding.GetEncoding("utf-8");
        IDictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("key", activationInput.text);


        HttpWebResponse httpWebResponse = CreatePostHttpResponse(url, dic, encoding);
        Stream stream = httpWebResponse.GetResponseStream();
        StreamReader textReader = new StreamReader(stream);
        string text = textReader.ReadToEnd();
        // Only the first comma-separated field is read. For a body starting {"code":100,... the
        // field is {"code":100, and the text after the colon parses to 100. A body without a comma
        // leaves the closing brace attached, and int.Parse throws FormatException.
        string[] texts = text.Split(',');// 刚开始拆分结果：{"code":00013}
        string[] textss = texts[0].Split(':');//第二次拆分结果：00013
        int code = int.Parse(textss[1]);

        Debug.LogError(code);
        return code;
    }

    private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // Accepts a server certificate only when no policy errors were reported.
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, Encoding charset)
    {
        // The certificate callback set below applies to the whole process, not just this request.
        // The request uses HTTP 1.0 and a form-encoded POST body.
        HttpWebRequest request = null;

        //HTTPSQ请求
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
        request = WebRequest.Create(url) as HttpWebRequest;
        request.ProtocolVersion = HttpVersion.Version10;
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        request.UserAgent = DefaultUserAgent;
        // Builds key=value pairs joined by &, written as given without URL encoding. With no
        // parameters, no body is written.
        if (parameters != null && parameters.Count != 0)
        {
            StringBuilder buffer = new StringBuilder();
            int i = 0;
            foreach (string key in parameters.Keys)
            {
                if (i > 0)
                {
                    buffer.AppendFormat("&{0}={1}", key, parameters[key]);
                }
                else
                {
                    buffer.AppendFormat("{0}={1}", key, parameters[key]);
                }
                i++;
            }
            byte[] data = charset.GetBytes(buffer.ToString());
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
        }
        // GetResponse blocks until the reply arrives, and an error status surfaces as a
        // WebException.
        return request.GetResponse() as HttpWebResponse;
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 input as 32 lowercase hex characters, two per byte, so 0x0A
    /// becomes "0a".
    /// </summary>
    public static string GetMD5WithString(string input)
    {
        MD5 md5Hash = MD5.Create();
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

        StringBuilder sBuilder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }

    private IEnumerator LoadPid(string code)
    {

        // The sign is the MD5 of a fixed prefix followed by the code, posted with the app id and
        // the code.
        string prKey =  "YOUR_SIGN_KEY" +code;
        string sign = GetMD5WithString(prKey);
        string url = _activationServer + "/wk/e2wcdkey/public/index.php/createcdkey/index/use_key";
        string sku = "YOUR_APP_ID";
        WWWForm form = new WWWForm();
        form.AddField("appid", sku);
        form.AddField("sign", sign.ToLower());
        form.AddField("cdkey", code);

        WWW getData = new WWW(url, form);
        yield return getData;

        // On a request error nothing happens. On success, a JSON code of "0" logs the message and
        // any other code ends the coroutine.
        if (getData.error != null)
        {

        }
        else
        {
            Debug.Log("getData.text="+getData.text);
            JSONNode N = JSON.Parse(getData.text);

            string codeString = N["code"].Value;
            if (codeString == "0")
            {

                Debug.Log("msg=" + N["msg"].Value);
            }
            else
            {
                yield return null;
            }
        }
    }
}
