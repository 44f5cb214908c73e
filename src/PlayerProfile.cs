using System;
using Assets.Scripts.Utils;
using UnityEngine;

[Serializable]
public class PlayerProfile
{
	public TextCollection Achievements;
	public GameUnlock[] Unlocks;

	public void GetUnlocks(string rewardId, out GameUnlock[] unlocks)
	{
		unlocks = Array.FindAll(Unlocks, x => x.RewardId == rewardId);
	}

	// Records are PlayerPrefs floats.
	public T GetRecord<T>(string name)
	{
		return (T)Convert.ChangeType(PlayerPrefs.GetFloat(name), typeof(T));
	}

	public void AddRecord(string name, float value)
	{
		PlayerPrefs.SetFloat(name, GetRecord<float>(name) + value);
		PlayerPrefs.Save();
	}
}
