using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class ExtraInfoPanel : MonoBehaviour
	{
		[SerializeField] private Toggle _toggleConsent1;
		[SerializeField] private Toggle _toggleConsent2;
		[SerializeField] private Text _descriptionLabel;

		public Toggle ToggleConsent1
		{
			get { return _toggleConsent1; }
		}

		public Toggle ToggleConsent2
		{
			get { return _toggleConsent2; }
		}

		public Text DescriptionLabel
		{
			get { return _descriptionLabel; }
		}
	}
}
