using System;

[Serializable]
public class CollectItem
{
	public string IconName;
}
