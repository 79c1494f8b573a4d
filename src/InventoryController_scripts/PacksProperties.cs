using System;
using System.Collections.Generic;

/// <summary>
/// A pack of items and currencies given at once (ad rewards, daily reward).
/// </summary>
[Serializable]
public class PacksProperties
{
	public string key;
	public string name;

	// packs that GetRandomPackKey may choose (the "item for free" offer)
	public bool randomReward;

	public List<PacksPropertiesElement> elements = new List<PacksPropertiesElement>();
}
