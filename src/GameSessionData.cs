using System;
using UnityEngine;

// The session of the game being chosen or played; it outlives scene loads.
public class GameSessionData
{
	private static GameSessionData _instance;

	public GameSetup Setup;
	public EGameDifficulty Difficulty;
	public ECharacter Character;
	public string CustomEventsPath;
	public bool ToLoad;
	public int PrepareTime;
	public int ScavengeTime;
	public bool UseStormShelter;
	public bool UseFootlocker;
	public int ShelterItems;
	public int FamilyMembers;
	public int WaterCollected;
	public int FoodCollected;
	public GameConclusion Conclusion = new GameConclusion();

	public event Action<bool> on_can_be_loaded;

	public static GameSessionData Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameSessionData();
			}
			return _instance;
		}
	}

	public bool CanBeLoaded
	{
		get { return PlayerPrefs.GetString("SaveGame") != string.Empty; }
	}

	public SDifficultyData GetCurrentDifficulty()
	{
		switch (Difficulty)
		{
			case EGameDifficulty.EASY:
				return Setup.Difficulties.Easy;
			case EGameDifficulty.HARD:
				return Setup.Difficulties.Hard;
			default:
				return Setup.Difficulties.Normal;
		}
	}

	public void SetScavengeData(int prepareTime, int scavengeTime)
	{
		PrepareTime = prepareTime;
		ScavengeTime = scavengeTime;
	}

	public void SetSurvivalData(bool useStormShelter, bool useFootlocker, int shelterItems, int familyMembers, int waterCollected, int foodCollected)
	{
		UseStormShelter = useStormShelter;
		UseFootlocker = useFootlocker;
		ShelterItems = shelterItems;
		FamilyMembers = familyMembers;
		WaterCollected = waterCollected;
		FoodCollected = foodCollected;
	}

	public void Reset()
	{
		Setup = null;
		Difficulty = EGameDifficulty.NONE;
		Character = ECharacter.DAD;
		CustomEventsPath = null;
		ToLoad = false;
		SetScavengeData(0, 0);
		SetSurvivalData(false, false, 0, 0, 0, 0);
		if (on_can_be_loaded != null)
		{
			on_can_be_loaded(CanBeLoaded);
		}
	}
}
