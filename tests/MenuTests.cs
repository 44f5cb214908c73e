/*
 * Drives the main menu through the engine stub: each test rebuilds the MainMenu scene on cleared
 * PlayerPrefs, plays frames with Engine.Run, calls MenuControl methods directly and asserts on
 * panel visibility, label text, the session singleton and the captured console output. Timed
 * behaviour is checked by running just short of a threshold and then just past it. A local
 * activation server, started once for the class, answers every key request with code 103. Tests
 * run one at a time because they share the static engine lists, the PlayerPrefs file, the console
 * and the singletons.
 */
using System.Globalization;
using System.IO;
using Assets.GUI.MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	/// <summary>
	/// Collects what the stubs print through Debug.Log, so tests can look for sound, link and
	/// platform-view lines; its text builds up across the StartMenu calls of one test.
	/// </summary>
	private readonly StringWriter _console = new StringWriter();

	static MenuTests()
	{
		// Runs once, before the first test of the class, and serves the same address that the menu
		// scene is built with.
		ActivationServer.Start("http://127.0.0.1:8186/");
	}

	// The menu as the program starts it, on cleared PlayerPrefs holding only the given records.
	private MenuControl StartMenu(string version = "1.0.2", bool online = true, params string[] records)
	{
		// Deleting also writes the emptied file, so no value from an earlier test carries over.
		PlayerPrefs.DeleteAll();
		// Records alternate key and value, so "WaterConsumed", "2.5" stores 2.5 under
		// WaterConsumed; an odd count throws at the missing value.
		for (int i = 0; i < records.Length; i += 2)
		{
			PlayerPrefs.SetFloat(records[i], float.Parse(records[i + 1], CultureInfo.InvariantCulture));
		}
		Settings.Data.RejectSettings();
		// A test that quit leaves this set, and Engine.Run plays no frame while it is set.
		Application.QuitCalled = false;
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		System.Console.SetOut(_console);
		// Registered again on each start, so the builder captures this call's version string.
		SceneManager.Register("MainMenu", () => MainMenuScene.Build("http://127.0.0.1:8186", version));
		SceneManager.LoadScene("MainMenu");
		// 0.1 s is 3 frames: the pending load builds the scene at the end of the first frame, and
		// the second runs Awake and Start for the new behaviours before their first Update.
		Engine.Run(0.1f);
		return Object.FindObjectOfType<MenuControl>();
	}

	private static GameObject Find(string name, string parent = null)
	{
		// Unlike GameObject.Find, this also returns inactive objects, so hidden panels can be
		// checked; a given parent tells apart same-named children such as PrepTime under DataFull.
		return Engine.Objects.Find(x => x.name == name && (parent == null || x.transform.parent.name == parent));
	}

	private static Text Label(string name, string parent = null)
	{
		return Find(name, parent).GetComponent<Text>();
	}

	private static bool On(string name)
	{
		// activeSelf reads the object's own flag, so a panel counts as shown even while its parent
		// is hidden.
		return Find(name).activeSelf;
	}

	private static GamePanelButton Button(string name)
	{
		return Find(name).GetComponent<GamePanelButton>();
	}

	private static void Escape()
	{
		// The key is down only in the first of the three frames that follow, because
		// Input.NextFrame clears it after one frame.
		Input.Press(KeyCode.Escape);
		Engine.Run(0.1f);
	}

	/// <summary>
	/// Version 1.0.2 gives the activation panel, 1.0.3 the version panel, and offline the network
	/// panel; offline, the quit is expected between 7.5 and 8.5 s later, with Playtime above 8.
	/// </summary>
	[Fact]
	public void StartGateShowsActivationVersionOrNetworkPanel()
	{
		StartMenu();
		Assert.True(On("ActivationPanel"));
		Assert.False(On("ButtonPanel"));
		Assert.Equal("1.0.2", Label("VersionLabel").text);
		StartMenu("1.0.3");
		Assert.True(On("VersionPanel"));
		StartMenu(online: false);
		Assert.True(On("NetworkPanel"));
		Engine.Run(7.5f);
		Assert.False(Application.QuitCalled);
		Engine.Run(1f);
		Assert.True(Application.QuitCalled);
		Assert.True(PlayerPrefs.GetFloat("Playtime") > 8f);
	}

	[Fact]
	public void ActivationIsRefused()
	{
		MenuControl menu = StartMenu();
		menu.ActivationGame();
		// With the input empty, one message is expected; once a key is typed, the server's code
		// 103 answer is expected to give another message, clear the input and leave IsActivation
		// unset.
		Assert.Equal("请输入激活码！", Label("ActivationDescription").text);
		InputField input = Find("ActivationInput").GetComponent<InputField>();
		input.text = "ABCD-1234";
		menu.ActivationGame();
		Assert.Equal("激活码不存在！", Label("ActivationDescription").text);
		Assert.Equal(string.Empty, input.text);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("IsActivation"));
	}

	/// <summary>
	/// The button panel is expected to give way to the background panel within 0.5 s, and within
	/// 3.5 s when reached through ContinueActicationGame.
	/// </summary>
	[Fact]
	public void EnterGameShowsMenuThenBackground()
	{
		MenuControl menu = StartMenu();
		menu.EnterGame();
		Assert.True(On("ButtonPanel"));
		Engine.Run(0.5f);
		Assert.True(On("BackgroundPanel"));
		Assert.False(On("ButtonPanel"));
		menu.BackSetPreviousPanel();
		Assert.True(On("ButtonPanel"));
		menu = StartMenu();
		menu.Test();
		menu.ContinueActicationGame();
		Assert.True(On("ButtonPanel"));
		Engine.Run(3.5f);
		Assert.True(On("BackgroundPanel"));
	}

	/// <summary>
	/// Escape leaves the activation panel up, resets an unapplied music volume to 1 on panel 2, and
	/// returns from panel 4; on the score panel, a press 0.1 s after ShowMenu is expected to be
	/// ignored, while one a second later returns.
	/// </summary>
	[Fact]
	public void EscapeFollowsThePanelsRules()
	{
		MenuControl menu = StartMenu();
		Engine.Run(1f);
		Escape();
		Assert.True(On("ActivationPanel"));
		menu.SetCurrnetMenuPanel(2);
		menu.VolumeMusic = 0.2f;
		Escape();
		Assert.Equal(1f, menu.VolumeMusic);
		Assert.True(On("ButtonPanel"));
		menu.SetCurrnetMenuPanel(4);
		Escape();
		Assert.True(On("ButtonPanel"));
		menu.SetCurrnetMenuPanel(3);
		menu.ShowMenu(true);
		Engine.Run(0.1f);
		Escape();
		Assert.True(On("ScorePanel"));
		Engine.Run(1f);
		Escape();
		Assert.True(On("ButtonPanel"));
	}

	/// <summary>
	/// Time is 0.1 + 1 + 0.1 s at Escape; 2.8 s more is not enough to quit, but 0.2 s more is, and
	/// Playtime then exceeds 4 (about 4.2 s played).
	/// </summary>
	[Fact]
	public void ExitQuitsAndRecordsPlaytime()
	{
		MenuControl menu = StartMenu();
		menu.SetCurrnetMenuPanel(1);
		Engine.Run(1f);
		menu.ShowCredits();
		Assert.False(On("ButtonPanel"));
		Escape();
		Engine.Run(2.8f);
		Assert.False(Application.QuitCalled);
		Engine.Run(0.2f);
		Assert.True(Application.QuitCalled);
		Assert.True(PlayerPrefs.GetFloat("Playtime") > 4f);
	}

	[Fact]
	public void RecordsAndAchievementsAreListed()
	{
		StartMenu(records: new[] { "SurvivedSurvival", "3", "PerishedSurvival", "1", "TotalSurvival", "40", "SurvivalCount", "4",
			"ExpeditionsUndertaken", "5", "ExpeditionsPerished", "2", "WaterConsumed", "2.5", "ach_survivor", "1" });
		string records = Label("RecordText").text;
		Assert.Contains("Win/loss ratio: 75\n", records);
		Assert.Contains("Successful expeditions: 3 of 5\n", records);
		Assert.Contains("Average survival: 10 days\n", records);
		Assert.Equal("[ ] First day\n[x] Survivor\n[ ] Scavenger\n", Label("Achievements").text);
		StartMenu();
		Assert.Contains("Win/loss ratio: no data\n", Label("RecordText").text);
	}

	/// <summary>
	/// The shadow copy is expected to repeat the credits with every colour tag set to black.
	/// </summary>
	[Fact]
	public void CreditsAreTranslatedAndColoured()
	{
		StartMenu();
		Assert.Equal("<color=white>SURVIVAL</color>\n\n<color=red>Design and code</color>\nThe team\n\n<color=yellow>Thank you for playing</color>",
			Label("CreditsText").text);
		Assert.StartsWith("<color=black>SURVIVAL</color>\n\n<color=black>", Label("CreditsTextShadow").text);
	}

	/// <summary>
	/// Reject is expected to restore the applied values, while Reset is expected to restore
	/// defaults without saving them, so PlayerPrefs keeps the applied 0.3.
	/// </summary>
	[Fact]
	public void SettingsAreAppliedRejectedAndReset()
	{
		MenuControl menu = StartMenu();
		Assert.Equal(0.5f, Find("RotationSensitive").GetComponent<Slider>().value);
		menu.VolumeMusic = 0.3f;
		menu.SkipIntro = true;
		menu.SetPreviewMusic();
		Engine.Run(0.1f);
		Assert.Contains("plays Music/MainMenu at volume 0.3", _console.ToString());
		menu.ApplySettings();
		menu.VolumeMusic = 0.7f;
		menu.SkipIntro = false;
		menu.RejectSettings();
		Assert.Equal(0.3f, menu.VolumeMusic);
		Assert.True(menu.SkipIntro);
		Assert.Equal(0.3f, SoundManager.Instance.MusicVolume);
		menu.ResetSettings();
		Assert.Equal(1f, menu.VolumeMusic);
		Assert.False(menu.SkipIntro);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("VolumeMusic"));
	}

	/// <summary>
	/// Applying a new language is expected to reload the scene, so a different MenuControl exists
	/// afterwards, with Chinese text and logo.
	/// </summary>
	[Fact]
	public void LanguageChangeReloadsTheMenuTranslated()
	{
		MenuControl menu = StartMenu();
		menu.NextLanguage();
		Assert.Equal("中文", menu.CurrentLanguage);
		menu.ApplySettings();
		Engine.Run(2f);
		// The old reference is stale because a Single load clears every object.
		Assert.NotSame(menu, Object.FindObjectOfType<MenuControl>());
		Assert.StartsWith("搜刮存活次数：0\n", Label("RecordText").text);
		Assert.True(On("Logo_zh"));
		Assert.False(On("Logo_en"));
	}

	/// <summary>
	/// Three Next steps pass HARD and end on NORMAL, so the difficulty wraps round; a character
	/// step hides Dad and stepping back shows him again.
	/// </summary>
	[Fact]
	public void SelectingAGameShowsItsDifficultiesAndCharacters()
	{
		MenuControl menu = StartMenu();
		menu.SelectGameType(Button("FullGame"));
		Assert.Equal("Full game", Label("Title").text);
		Assert.Equal("Gather your family and supplies,\nthen survive in the shelter.", Label("Description").text);
		Assert.Equal(Color.yellow, Label("NormalButton").color);
		Assert.False(On("DataScavenge"));
		Assert.Equal("20 seconds", Label("PrepTime", "DataFull").text);
		menu.SetNextGameDifficulty();
		Assert.Equal("Plenty", Label("ShelterStock", "DataFull").text);
		menu.SetNextGameDifficulty();
		Assert.Equal(EGameDifficulty.HARD, GameSessionData.Instance.Difficulty);
		menu.SetNextGameDifficulty();
		Assert.Equal(EGameDifficulty.NORMAL, GameSessionData.Instance.Difficulty);
		menu.SetPrevGameDifficulty();
		Assert.Equal("45 seconds", Label("RunTime", "DataFull").text);
		menu.SetNextCharacter();
		Assert.Equal(ECharacter.MOM, GameSessionData.Instance.Character);
		Assert.False(On("Dad"));
		menu.SetPrevCharacter();
		Assert.True(On("Dad"));
	}

	/// <summary>
	/// Panel 7 lists challenges newest first, and a reward id of reward_none is expected to leave
	/// the reward label bare and hide the icon.
	/// </summary>
	[Fact]
	public void ChallengesAreListedNewestFirstWithTheirRewards()
	{
		MenuControl menu = StartMenu();
		menu.SetCurrnetMenuPanel(7);
		Engine.Run(0.1f);
		Assert.Equal("Garage run", Label("ChallengeSlot0").text);
		Assert.Equal("Long night", Label("ChallengeSlot1").text);
		Assert.Equal("Pantry raid", Label("ChallengeSlot2").text);
		menu.SelectGameType(Button("ChallengeSlot0"));
		Assert.Equal("Reward for: MAP", Label("Reward").text);
		Assert.False(On("Item1"));
		// The stub names each sprite after its load path, so the name shows which icon was loaded.
		Assert.Equal("icon_compass", Find("RewardIcon1").GetComponent<Image>().sprite.name);
		Button("ChallengeSlot2").GameSetup.RewardId = "reward_none";
		menu.SelectGameType(Button("ChallengeSlot2"));
		Assert.Equal("Reward: ", Label("Reward").text);
		Assert.False(On("RewardIcon0"));
	}

	/// <summary>
	/// 3.1 s is 93 frames, enough for the level load to finish; the chosen difficulty is expected
	/// to set 30 s of preparation and 90 s of scavenging.
	/// </summary>
	[Fact]
	public void StartingAGameLoadsItsLevel()
	{
		MenuControl menu = StartMenu();
		menu.SelectGameType(Button("Scavenge"));
		menu.SetNextGameDifficulty();
		menu.StartGame();
		Engine.Run(3.1f);
		Assert.StartsWith("level_house_", SceneManager.GetActiveScene().name);
		Assert.Equal(30, GameSessionData.Instance.PrepareTime);
		Assert.Equal(90, GameSessionData.Instance.ScavengeTime);
	}

	/// <summary>
	/// Reset is expected to tell listeners that a save can now be loaded; the listener is removed
	/// before continuing, so later calls do not reach it.
	/// </summary>
	[Fact]
	public void ContinueLoadsTheSavedGame()
	{
		MenuControl menu = StartMenu();
		Assert.False(menu.ContinueEnabled);
		bool heard = false;
		System.Action<bool> listener = x => heard = x;
		menu.AddOnCanBeLoaded(listener);
		PlayerPrefs.SetString("SaveGame", "day 3");
		GameSessionData.Instance.Reset();
		menu.RemoveOnCanBeLoaded(listener);
		Assert.True(heard);
		Assert.True(menu.ContinueEnabled);
		menu.ContinueGame();
		Engine.Run(3.1f);
		Assert.True(GameSessionData.Instance.ToLoad);
		Assert.Equal("level_survival", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// ResetGame is expected to clear the difficulty and setup and return to the list the game came
	/// from: GamePanel for the full game, ChallengePanel for a challenge.
	/// </summary>
	[Fact]
	public void ResetGameReturnsToTheListOfItsKind()
	{
		MenuControl menu = StartMenu();
		menu.SelectGameType(Button("FullGame"));
		menu.SetCurrnetMenuPanel(5);
		menu.ResetGame();
		Assert.True(On("GamePanel"));
		Assert.Equal(EGameDifficulty.NONE, GameSessionData.Instance.Difficulty);
		Assert.Null(GameSessionData.Instance.Setup);
		menu.SelectGameType(Button("ChallengeSlot1"));
		menu.SetCurrnetMenuPanel(5);
		menu.ResetGame();
		Assert.True(On("ChallengePanel"));
	}

	/// <summary>
	/// After StartGame, the drawn counts are checked against the inclusive ranges below, and the
	/// session is checked for the custom events path.
	/// </summary>
	[Fact]
	public void SurvivalShowsAndDrawsItsRanges()
	{
		MenuControl menu = StartMenu();
		menu.SelectGameType(Button("Survival"));
		Assert.Equal("2 - 4", Label("FamilyMembers").text);
		Assert.Equal("2", Label("WaterCollected").text);
		Assert.Equal("2 - 4", Label("FoodCollected").text);
		menu.StartGame();
		GameSessionData session = GameSessionData.Instance;
		Assert.InRange(session.FamilyMembers, 1, 3);
		Assert.InRange(session.FoodCollected, 2, 4);
		Assert.InRange(session.ShelterItems, 6, 10);
		Assert.Equal("Events/Custom", session.CustomEventsPath);
	}

	/// <summary>
	/// Both consent toggles are needed: with only the first ticked, the extra-info panel stays up.
	/// </summary>
	[Fact]
	public void ConsentIsNeededToStartAGameWithExtraInfo()
	{
		MenuControl menu = StartMenu();
		menu.SelectGameType(Button("FullGame"));
		menu.StartGame();
		Assert.True(On("ExtraInfo"));
		Assert.StartsWith("<b>This mode is hard.</b><br><b>Gameplay data is collected.</b><br><br>Tick", Label("ExtraInfoDescription").text);
		Find("ToggleConsent1").GetComponent<Toggle>().isOn = true;
		menu.ConfirmExtraInfo();
		Assert.True(On("ExtraInfo"));
		Find("ToggleConsent2").GetComponent<Toggle>().isOn = true;
		menu.ConfirmExtraInfo();
		Assert.False(On("ExtraInfo"));
		Engine.Run(3.1f);
		Assert.StartsWith("level_house_", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// After 40 s, the static sound is expected in the log; Assert.Contains with a filter passes if
	/// at least one back animation is hidden or turned to 180 degrees.
	/// </summary>
	[Fact]
	public void AmbiencePlaysStaticAndMovesTheBackAnimations()
	{
		StartMenu();
		Engine.Run(40f);
		Assert.Contains("plays Sounds/RadioStatic", _console.ToString());
		Assert.Contains(new[] { "BackAnimation1", "BackAnimation2" }, x => !On(x) || Find(x).transform.eulerAngles.z == 180f);
	}

	/// <summary>
	/// The stub's Social views only log, and each open is also expected to play the minor select
	/// sound.
	/// </summary>
	[Fact]
	public void PlatformViewsOpen()
	{
		MenuControl menu = StartMenu();
		menu.ShowAchievementsIfIOSorAndroid();
		menu.ShowLeaderboardIfIOSorAndroid();
		Assert.Contains("Social: achievements view opened", _console.ToString());
		Assert.Contains("Social: leaderboard view opened", _console.ToString());
		Assert.Contains("plays Sounds/MenuSelectMinor", _console.ToString());
	}

	/// <summary>
	/// Both store pages are checked through the log lines that the stub's OpenURL prints.
	/// </summary>
	[Fact]
	public void LinksOpenTheStorePages()
	{
		MenuControl menu = StartMenu();
		menu.OpenUrl();
		menu.OpenNewVersion();
		Assert.Contains("Application.OpenURL https://m.gamestore.example/article/893610.html", _console.ToString());
		Assert.Contains("Application.OpenURL https://www.gamestore.example/a/114706.htm", _console.ToString());
	}
}
