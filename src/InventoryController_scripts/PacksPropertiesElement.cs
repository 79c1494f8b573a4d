using System;

/// <summary>
/// One element of a pack: an item or a currency, by its key, and how many of it the pack gives.
/// </summary>
[Serializable]
public class PacksPropertiesElement
{
	public enum EquippableType { Item, Currency }

	public string equippableKey;
	public int quantity;
	public EquippableType equippableType;
}
