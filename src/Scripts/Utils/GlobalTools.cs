namespace Assets.Scripts.Utils
{
	public static class GlobalTools
	{
		public static void PlaySound(string soundName)
		{
			SoundManager.Instance.PlaySound(soundName);
		}
	}
}
