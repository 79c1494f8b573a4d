using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The packs of equippables (Resources/PacksDatabase). The keys of their elements are the keys of
/// the items database and of the currencies database.
/// </summary>
public class PacksDatabase : ScriptableObject
{
	public List<PacksProperties> packs = new List<PacksProperties>();

	[SerializeField]
	private ItemsDatabase itemsDatabase;
	[SerializeField]
	private CurrenciesDatabase currenciesDatabase;

	private List<int> randomPacksTemp = new List<int>();

	#region Getters
	public ItemsDatabase ItemsDatabase
	{
		get
		{
			if (itemsDatabase == null)
			{
				itemsDatabase = Resources.Load<ItemsDatabase>("ItemsDatabase");
			}
			return itemsDatabase;
		}
	}

	public CurrenciesDatabase CurrenciesDatabase
	{
		get
		{
			if (currenciesDatabase == null)
			{
				currenciesDatabase = Resources.Load<CurrenciesDatabase>("CurrenciesDatabase");
			}
			return currenciesDatabase;
		}
	}

	/// <summary> Returns the pack with this key, or null when there is none </summary>
	public PacksProperties GetPack(string packKey)
	{
		for (int i = 0; i < packs.Count; i++)
		{
			if (packs[i].key == packKey)
			{
				return packs[i];
			}
		}

		Debug.LogError("[PacksDatabase]: pack " + packKey + " not found.");
		return null;
	}

	/// <summary> Returns the item or currency with this key when it is of type T, else null </summary>
	public T GetEquippable<T>(string equippableKey) where T : StandardEquippableProperties
	{
		if (string.IsNullOrEmpty(equippableKey))
		{
			return null;
		}

		if (ItemsDatabase != null)
		{
			for (int i = 0; i < ItemsDatabase.items.Count; i++)
			{
				if (ItemsDatabase.items[i].key == equippableKey)
				{
					return ItemsDatabase.items[i] as T;
				}
			}
		}

		if (CurrenciesDatabase != null)
		{
			for (int i = 0; i < CurrenciesDatabase.currencies.Count; i++)
			{
				if (CurrenciesDatabase.currencies[i].key == equippableKey)
				{
					return CurrenciesDatabase.currencies[i] as T;
				}
			}
		}

		return null;
	}

	/// <summary> Returns the key of a random pack among the ones marked as random rewards </summary>
	public string GetRandomPackKey()
	{
		randomPacksTemp.Clear();
		for (int i = 0; i < packs.Count; i++)
		{
			if (packs[i].randomReward)
			{
				randomPacksTemp.Add(i);
			}
		}

		if (randomPacksTemp.Count == 0)
		{
			for (int i = 0; i < packs.Count; i++)
			{
				randomPacksTemp.Add(i);
			}
		}

		if (randomPacksTemp.Count == 0)
		{
			return string.Empty;
		}

		return packs[randomPacksTemp[Random.Range(0, randomPacksTemp.Count)]].key;
	}
	#endregion Getters
}
