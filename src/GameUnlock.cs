using System;

[Serializable]
public class GameUnlock
{
	public string RewardId;
	public string Name;
	public string[] Targets;

	public string[] GetTargets()
	{
		return Targets;
	}
}
