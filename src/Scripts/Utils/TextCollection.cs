using System;

namespace Assets.Scripts.Utils
{
	[Serializable]
	public class TextCollection
	{
		public string[] Keys;

		public int Length
		{
			get { return Keys.Length; }
		}

		// The translation of prefix + the parameters joined with "_" + suffix.
		public string GetParametrisedEntry(string prefix, string suffix, string[] parameters)
		{
			return Settings.Data.LocalizationManager.GetValue(prefix + string.Join("_", parameters) + suffix);
		}
	}
}
