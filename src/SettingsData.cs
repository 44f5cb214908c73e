using System;
using UnityEngine;

public class SettingsData
{
	public float VolumeSfx;
	public float VolumeMusic;
	public float ControlModeRotationSensitivity;
	public bool PinnedStick;
	public bool RightPanelRotate;
	public bool SkipIntro;
	public bool DisableFlashes;
	public bool DataLogging;
	public string CurrentLanguageCode;
	public LocalizationManager LocalizationManager = new LocalizationManager();
	public PlayerProfile PlayerProfile = JsonUtility.FromJson<PlayerProfile>(Resources.Load<TextAsset>("PlayerProfile").text);

	public event Action OnSettingsUpdated;

	public SettingsData()
	{
		Load(false);
	}

	public string CurrentLanguage
	{
		get { return "language_" + CurrentLanguageCode; }
	}

	public string CurrentResolution
	{
		get { return Screen.width + "x" + Screen.height; }
	}

	// The saved values, or the defaults.
	private void Load(bool defaults)
	{
		Func<string, float, float> get = (key, value) => defaults ? value : PlayerPrefs.GetFloat(key, value);
		VolumeSfx = get("VolumeSfx", 1f);
		VolumeMusic = get("VolumeMusic", 1f);
		ControlModeRotationSensitivity = get("ControlModeRotationSensitivity", 0.5f);
		PinnedStick = get("PinnedStick", 0f) > 0f;
		RightPanelRotate = get("RightPanelRotate", 0f) > 0f;
		SkipIntro = get("SkipIntro", 0f) > 0f;
		DisableFlashes = get("DisableFlashes", 0f) > 0f;
		DataLogging = get("DataLogging", 1f) > 0f;
		string code = PlayerPrefs.GetString("Language");
		CurrentLanguageCode = defaults || code == string.Empty ? "en" : code;
	}

	public void ApplySettingsManually(bool notify)
	{
		PlayerPrefs.SetFloat("VolumeSfx", VolumeSfx);
		PlayerPrefs.SetFloat("VolumeMusic", VolumeMusic);
		PlayerPrefs.SetFloat("ControlModeRotationSensitivity", ControlModeRotationSensitivity);
		PlayerPrefs.SetFloat("PinnedStick", PinnedStick ? 1f : 0f);
		PlayerPrefs.SetFloat("RightPanelRotate", RightPanelRotate ? 1f : 0f);
		PlayerPrefs.SetFloat("SkipIntro", SkipIntro ? 1f : 0f);
		PlayerPrefs.SetFloat("DisableFlashes", DisableFlashes ? 1f : 0f);
		PlayerPrefs.SetFloat("DataLogging", DataLogging ? 1f : 0f);
		PlayerPrefs.SetString("Language", CurrentLanguageCode);
		PlayerPrefs.Save();
		if (notify && OnSettingsUpdated != null)
		{
			OnSettingsUpdated();
		}
	}

	public void ApplySettingsEnum()
	{
		ApplySettingsManually(true);
	}

	public void RejectSettings()
	{
		Load(false);
		SetSfxVolume();
		SetMusicVolume();
	}

	public void ResetSettings()
	{
		Load(true);
		SetSfxVolume();
		SetMusicVolume();
	}

	public void NextLanguage()
	{
		StepLanguage(1);
	}

	public void PrevLanguage()
	{
		StepLanguage(-1);
	}

	private void StepLanguage(int step)
	{
		var codes = LocalizationManager.Codes;
		CurrentLanguageCode = codes[(codes.IndexOf(CurrentLanguageCode) + step + codes.Count) % codes.Count];
	}

	public void SetSfxVolume()
	{
		SoundManager.Instance.SfxVolume = VolumeSfx;
	}

	public void SetMusicVolume()
	{
		SoundManager.Instance.MusicVolume = VolumeMusic;
	}
}
