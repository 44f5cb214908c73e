using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameSetup
{
	[Serializable]
	private class GameSetupList
	{
		public GameSetup[] Setups;
	}

	public EGameType GameType;
	public string SetupName;
	public string SetupDescription;
	public List<string> SetupExtraInfo;
	public string ForcedLevelStem;
	public string[] ScavengeLevels;
	public GameDifficulties Difficulties;
	public List<CollectItem> CollectItems;
	public string RewardId;
	public string ReleaseDate;

	public static GameSetup[] LoadGameSetup(EGameType gameType)
	{
		GameSetupList list = JsonUtility.FromJson<GameSetupList>(Resources.Load<TextAsset>("GameSetups").text);
		return Array.FindAll(list.Setups, x => x.GameType == gameType);
	}

	public bool IsThereExtraInfo()
	{
		return SetupExtraInfo != null && SetupExtraInfo.Count > 0;
	}

	public bool IsScavengeGame()
	{
		return GameType == EGameType.TUTORIAL || GameType == EGameType.FULL || GameType == EGameType.SCAVENGE || GameType == EGameType.CHALLENGE_SCAVENGE;
	}

	public string GetRandomScavengeLevelName()
	{
		if (ScavengeLevels == null || ScavengeLevels.Length == 0)
		{
			return null;
		}
		return ScavengeLevels[UnityEngine.Random.Range(0, ScavengeLevels.Length)];
	}
}
