using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.GUI
{
	public static class GUIHelper
	{
		// The menu's circle fade: input can be blocked for its course and freed at its end.
		public static IEnumerator DoCircleFade(bool show, float duration, float delay, bool unscaledTime, bool blockInput, Transform center, bool unblockInput, Action onEnd)
		{
			yield return new WaitForSeconds(delay);
			if (blockInput)
			{
				EventSystem.current.enabled = false;
			}
			yield return new WaitForSeconds(duration);
			if (unblockInput)
			{
				EventSystem.current.enabled = true;
			}
			if (onEnd != null)
			{
				onEnd();
			}
		}
	}
}
