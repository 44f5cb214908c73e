using UnityEngine;

namespace Assets.Scripts.Utils
{
	public class ErrorReporter
	{
		public static readonly ErrorReporter I = new ErrorReporter();

		public void SendRaport(string message, string stackTrace)
		{
			Debug.LogError("Error report: " + message + "\n" + stackTrace);
		}
	}
}
