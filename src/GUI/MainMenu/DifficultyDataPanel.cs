using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class DifficultyDataPanel : MonoBehaviour
	{
		[SerializeField] private Text[] _labels;

		public void SetValue(string labelName, string value)
		{
			Array.Find(_labels, x => x.name == labelName).text = value;
		}
	}
}
