using System;

[Serializable]
public class GameDifficulties
{
	public SDifficultyData Easy;
	public SDifficultyData Normal;
	public SDifficultyData Hard;
}
