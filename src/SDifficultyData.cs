using System;

[Serializable]
public struct SDifficultyData
{
	public int PrepareTime;
	public int ScavengeTime;
	public SRange FamilyMembersCollected;
	public SRange FoodCollected;
	public SRange WaterCollected;
	public SRange ItemsCollected;
}
