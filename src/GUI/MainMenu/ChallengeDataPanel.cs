using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.GUI.MainMenu
{
	public class ChallengeDataPanel : MonoBehaviour
	{
		[SerializeField] private Image[] _itemIcons;
		[SerializeField] private Text _reward;
		[SerializeField] private Image[] _rewardIcons;

		public void SetChallenge(List<string> items, string reward, List<string> rewardIcons)
		{
			SetIcons(_itemIcons, items);
			_reward.text = reward;
			SetIcons(_rewardIcons, rewardIcons);
		}

		private static void SetIcons(Image[] icons, List<string> names)
		{
			for (int i = 0; i < icons.Length; i++)
			{
				icons[i].gameObject.SetActive(i < names.Count);
				if (i < names.Count)
				{
					icons[i].sprite = Resources.Load<Sprite>(names[i]);
				}
			}
		}
	}
}
