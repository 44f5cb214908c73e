using UnityEngine;

namespace Assets.Scripts.GUI
{
	public class SimpleAnimation : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void _Reset()
		{
			Hide();
			Show();
		}
	}
}
