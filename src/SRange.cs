using System;

[Serializable]
public struct SRange
{
	public int Value1;
	public int Value2;

	// A random value from Value1 to Value2, both included.
	public int Value
	{
		get { return UnityEngine.Random.Range(Value1, Value2 + 1); }
	}
}
