public enum EGameType
{
	TUTORIAL,
	FULL,
	SCAVENGE,
	SURVIVAL,
	CHALLENGE_SCAVENGE,
	CHALLENGE_SURVIVAL,
	SCENARIO
}

public enum EGameDifficulty
{
	NONE,
	EASY,
	NORMAL,
	HARD
}

public enum ECharacter
{
	DAD,
	MOM
}

public enum EChallengeSort
{
	NEWEST
}
