public static class Settings
{
	public static readonly string Version = "1.0.2";

	private static SettingsData _data;

	// Loaded from PlayerPrefs on first use.
	public static SettingsData Data
	{
		get
		{
			if (_data == null)
			{
				_data = new SettingsData();
			}
			return _data;
		}
	}
}
