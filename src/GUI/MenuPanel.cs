using UnityEngine;

namespace Assets.GUI
{
	public class MenuPanel : MonoBehaviour
	{
		[SerializeField] private MenuControl.EMenuCurrentView _backView;

		public MenuControl.EMenuCurrentView BackView
		{
			get { return _backView; }
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		// Of the language variants among the children (named "*_" + a language code) only the code's is on.
		public void LanguageCustomize(string code)
		{
			foreach (Transform child in transform)
			{
				string suffix = child.name.Substring(child.name.LastIndexOf('_') + 1);
				if (Settings.Data.LocalizationManager.Codes.Contains(suffix))
				{
					child.gameObject.SetActive(suffix == code);
				}
			}
		}
	}
}
