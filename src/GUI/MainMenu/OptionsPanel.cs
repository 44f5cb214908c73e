using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class OptionsPanel : MenuPanel
	{
		[SerializeField] private Text _versionLabel;
		[SerializeField] private Slider _sfxVolume;
		[SerializeField] private Slider _musicVolume;
		[SerializeField] private Slider _rotationSensitive;

		public Text VersionLabel
		{
			get { return _versionLabel; }
		}

		public Slider SfxVolume
		{
			get { return _sfxVolume; }
		}

		public Slider MusicVolume
		{
			get { return _musicVolume; }
		}

		public Slider RotationSensitive
		{
			get { return _rotationSensitive; }
		}
	}
}
