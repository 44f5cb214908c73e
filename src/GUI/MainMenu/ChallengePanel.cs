using System.Collections.Generic;
using UnityEngine;

namespace Assets.GUI.MainMenu
{
	public class ChallengePanel : MenuPanel
	{
		[SerializeField] private GamePanelButton[] _slots;
		private List<GameSetup> _challenges;

		public void Set(List<GameSetup> challenges)
		{
			_challenges = challenges;
		}

		// The challenges, newest first, from index first on in the slots; the slots left over are off.
		public void PopulateChallenges(List<GameSetup> challenges, EChallengeSort sort, int first, int count)
		{
			List<GameSetup> sorted = new List<GameSetup>(challenges);
			sorted.Sort((a, b) => string.CompareOrdinal(b.ReleaseDate, a.ReleaseDate));
			for (int i = 0; i < _slots.Length; i++)
			{
				bool used = i < count && first + i < sorted.Count;
				_slots[i].gameObject.SetActive(used);
				if (used)
				{
					_slots[i].GameSetup = sorted[first + i];
				}
			}
		}
	}
}
