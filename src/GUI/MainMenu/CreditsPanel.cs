using Assets.Scripts.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class CreditsPanel : MenuPanel
	{
		[SerializeField] private SimpleAnimation _simpleAnimation;
		[SerializeField] private Text _creaditsText;
		[SerializeField] private Text _creaditsTextShadow;

		public SimpleAnimation SimpleAnimation
		{
			get { return _simpleAnimation; }
		}

		public Text CreaditsText
		{
			get { return _creaditsText; }
		}

		public Text CreaditsTextShadow
		{
			get { return _creaditsTextShadow; }
		}
	}
}
