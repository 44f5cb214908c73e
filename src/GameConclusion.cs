using System.Collections.Generic;

public class GameConclusion
{
	public List<string> ResultLines = new List<string>();

	public void ClearConclusionData()
	{
		ResultLines.Clear();
	}
}
