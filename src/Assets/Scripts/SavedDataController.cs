using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace DraveZo
{
	/// <summary>
	/// Keeps the player's saved data (weapons, items, currencies, missions and XP) in a JSON file
	/// under Application.persistentDataPath. A new save is built from the catalogues.
	/// </summary>
	public class SavedDataController : MonoBehaviour
	{
		public static SavedDataController instance;

		public SaveDataOnJson saveDataOnJson;

		const string saveFileName = "SaveData.json";

		const string playerProgressXP = "XP";
		const string playerProgressXPTemp = "XP temp";

		int i;

		#region LifeSpan
		void Awake()
		{
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}

			instance = this;
			DontDestroyOnLoad(gameObject);

			LoadGameData();
		}

		public void DeleteGameObject()
		{
			if (instance == this)
				instance = null;

			Destroy(gameObject);
		}
		#endregion LifeSpan

		#region Save and Load
		string SaveFilePath
		{
			get { return Path.Combine(Application.persistentDataPath, saveFileName); }
		}

		void LoadGameData()
		{
			saveDataOnJson = null;

			if (File.Exists(SaveFilePath))
			{
				try
				{
					saveDataOnJson = JsonUtility.FromJson<SaveDataOnJson>(File.ReadAllText(SaveFilePath));
				}
				catch (Exception e)
				{
					Debug.LogError("[SavedDataController]: the saved data can't be read, a new save is started. " + e.Message);
					saveDataOnJson = null;
				}
			}

			if (saveDataOnJson == null)
			{
				saveDataOnJson = NewGameData();
			}
			else
			{
				// a save from an older version gets the entries of what was added to the catalogues since
				CompleteGameData(saveDataOnJson);
				RestoreDamagedItems(saveDataOnJson);
			}
		}

		public void SaveGameData()
		{
			if (saveDataOnJson == null)
				return;

			File.WriteAllText(SaveFilePath, JsonUtility.ToJson(saveDataOnJson));
		}

		public void DeleteGameData()
		{
			if (File.Exists(SaveFilePath))
				File.Delete(SaveFilePath);

			saveDataOnJson = NewGameData();
		}
		#endregion Save and Load

		#region New Save
		SaveDataOnJson NewGameData()
		{
			SaveDataOnJson newData = new SaveDataOnJson();
			CompleteGameData(newData);
			return newData;
		}

		/// <summary>
		/// Adds an entry for every weapon, item, currency and mission the save doesn't hold yet.
		/// </summary>
		void CompleteGameData(SaveDataOnJson data)
		{
			if (data.guns == null) data.guns = new List<SaveDataGuns>();
			if (data.items == null) data.items = new List<SaveDataItems>();
			if (data.currencies == null) data.currencies = new List<SaveDataCurrencies>();
			if (data.missions == null) data.missions = new List<SaveDataMissionProgress>();
			if (data.playerProgress == null) data.playerProgress = new List<SaveDataPlayerProgress>();

			CompleteGuns(data);
			CompleteItems(data);
			CompleteCurrencies(data);
			CompleteMissions(data);
			CompletePlayerProgress(data);
		}

		void CompleteGuns(SaveDataOnJson data)
		{
			GunsController gunsCatalogue = GunsController.instance ? GunsController.instance : Resources.Load<GunsController>("GunsController");
			if (gunsCatalogue == null)
			{
				Debug.LogError("[SavedDataController]: GunsController catalogue not found");
				return;
			}

			for (i = data.guns.Count; i < gunsCatalogue.weaponInventory.Count; i++)
			{
				data.guns.Add(new SaveDataGuns());
				data.guns[i].name = gunsCatalogue.weaponInventory[i].Name;
				data.guns[i].index = i;
				data.guns[i].currentUpgrade = 0;
				data.guns[i].currentSkin = 0;
				// the first weapon is the one every player starts with
				data.guns[i].bought = (i == 0);
				data.guns[i].presented = (i == 0);
				data.guns[i].skinsBought = new List<int>();
			}

			for (i = 0; i < data.guns.Count; i++)
			{
				if (data.guns[i].skinsBought == null)
					data.guns[i].skinsBought = new List<int>();

				// the default skin belongs to every weapon
				if (!data.guns[i].skinsBought.Contains(0))
					data.guns[i].skinsBought.Insert(0, 0);
			}
		}

		void CompleteItems(SaveDataOnJson data)
		{
			ItemsDatabase itemsCatalogue = Resources.Load<ItemsDatabase>("ItemsDatabase");
			if (itemsCatalogue == null)
			{
				Debug.LogError("[SavedDataController]: ItemsDatabase not found");
				return;
			}

			// damaged copies are saved after the catalogue's items, so the items added to the catalogue since go before them
			int savedCatalogueItems = data.items.FindIndex(item => item.damaged);
			for (i = savedCatalogueItems < 0 ? data.items.Count : savedCatalogueItems; i < itemsCatalogue.items.Count; i++)
			{
				data.items.Insert(i, new SaveDataItems());
				data.items[i].name = itemsCatalogue.items[i].name;
				data.items[i].index = i;
				data.items[i].quantity = 0;
				data.items[i].damaged = itemsCatalogue.items[i].damagedItem;
				data.items[i].damagedItemOfIndex = itemsCatalogue.items[i].damagedItemOfIndex;
			}
		}

		void CompleteCurrencies(SaveDataOnJson data)
		{
			CurrenciesDatabase currenciesCatalogue = Resources.Load<CurrenciesDatabase>("CurrenciesDatabase");
			int currenciesCount = Enum.GetValues(typeof(CurrenciesDatabase.CurrencyType)).Length;

			if (currenciesCatalogue != null && currenciesCatalogue.currencies.Count > currenciesCount)
				currenciesCount = currenciesCatalogue.currencies.Count;

			for (i = data.currencies.Count; i < currenciesCount; i++)
			{
				data.currencies.Add(new SaveDataCurrencies());

				if (currenciesCatalogue != null && i < currenciesCatalogue.currencies.Count)
					data.currencies[i].name = currenciesCatalogue.currencies[i].name;
				else
					data.currencies[i].name = ((CurrenciesDatabase.CurrencyType)i).ToString();

				data.currencies[i].quantity = GetInitialCurrencyQuantity(i);
			}
		}

		int GetInitialCurrencyQuantity(int currencyIndex)
		{
			switch ((CurrenciesDatabase.CurrencyType)currencyIndex)
			{
				case CurrenciesDatabase.CurrencyType.Normal:
					return InventoryController.initialCurrencyNormalQuantity;
				case CurrenciesDatabase.CurrencyType.Premium:
					return InventoryController.initialCurrencyPremiumQuantity;
				case CurrenciesDatabase.CurrencyType.Token:
					// a new player starts with a full token bar
					return InventoryController.maxTokens;
				default:
					return 0;
			}
		}

		void CompleteMissions(SaveDataOnJson data)
		{
			MissionsDatabase missionsCatalogue = (PlayerLevelController.instance && PlayerLevelController.instance.missionsDatabase != null)
				? PlayerLevelController.instance.missionsDatabase
				: Resources.Load<MissionsDatabase>("MissionsDatabase");
			if (missionsCatalogue == null)
			{
				Debug.LogError("[SavedDataController]: MissionsDatabase not found");
				return;
			}

			HashSet<string> savedMissions = new HashSet<string>();
			for (i = 0; i < data.missions.Count; i++)
			{
				savedMissions.Add(data.missions[i].name);
			}

			for (int c = 0; c < missionsCatalogue.chapters.Length; c++)
			{
				for (int a = 0; a < missionsCatalogue.chapters[c].acts.Length; a++)
				{
					for (int m = 0; m < missionsCatalogue.chapters[c].acts[a].missions.Length; m++)
					{
						string sceneFileName = missionsCatalogue.chapters[c].acts[a].missions[m].sceneFileName;
						if (!savedMissions.Contains(sceneFileName))
						{
							SaveDataMissionProgress missionProgress = new SaveDataMissionProgress();
							missionProgress.name = sceneFileName;
							data.missions.Add(missionProgress);
							savedMissions.Add(sceneFileName);
						}
					}
				}
			}
		}

		void CompletePlayerProgress(SaveDataOnJson data)
		{
			// [0] the player's XP, [1] the XP already presented to the player ("XP temp")
			string[] progressNames = { playerProgressXP, playerProgressXPTemp };

			for (i = data.playerProgress.Count; i < progressNames.Length; i++)
			{
				data.playerProgress.Add(new SaveDataPlayerProgress());
				data.playerProgress[i].name = progressNames[i];
				data.playerProgress[i].value = 0;
			}
		}
		#endregion New Save

		#region Damaged Items
		static readonly Regex shieldsLeftPattern = new Regex(@"\(s (\d+)\)");
		static readonly Regex reloadsLeftPattern = new Regex(@"\(r (\d+)\)");

		/// <summary>
		/// Damaged copies of items are added to the ItemsDatabase while playing (AvailableItems) and saved after
		/// the catalogue's items. They are put back in the ItemsDatabase so that items[index] matches the save again.
		/// </summary>
		void RestoreDamagedItems(SaveDataOnJson data)
		{
			ItemsDatabase itemsCatalogue = Resources.Load<ItemsDatabase>("ItemsDatabase");
			if (itemsCatalogue == null)
				return;

			for (i = itemsCatalogue.items.Count; i < data.items.Count; i++)
			{
				SaveDataItems savedItem = data.items[i];
				if (!savedItem.damaged || savedItem.damagedItemOfIndex < 0 || savedItem.damagedItemOfIndex >= itemsCatalogue.items.Count
					|| itemsCatalogue.items[savedItem.damagedItemOfIndex].damagedItem)
				{
					// nothing to rebuild it from
					data.items.RemoveAt(i);
					i--;
					continue;
				}

				ItemsProperties originalItem = itemsCatalogue.items[savedItem.damagedItemOfIndex];

				itemsCatalogue.AddItem();
				int indexTemp = itemsCatalogue.items.Count - 1;
				ItemsProperties itemTemp = itemsCatalogue.items[indexTemp];

				itemTemp.name = savedItem.name;
				itemTemp.index = indexTemp;
				itemTemp.icon = originalItem.icon;
				itemTemp.model = originalItem.model;
				itemTemp.tagName = originalItem.tagName;
				itemTemp.tagDescription = originalItem.tagDescription;
				itemTemp.weight = originalItem.weight;
				itemTemp.priceNormal = 0;
				itemTemp.pricePremium = 0;
				itemTemp.priceUpgrade = 0;
				itemTemp.buyWatchingAds = false;
				itemTemp.consumable = originalItem.consumable;
				itemTemp.uniqueInBackpack = originalItem.uniqueInBackpack;
				itemTemp.skipWeightLimit = originalItem.skipWeightLimit;
				itemTemp.recoverAllLives = false;
				itemTemp.extraLives = 0;
				itemTemp.shieldQuantity = GetLastNumber(shieldsLeftPattern, savedItem.name);
				itemTemp.reloadWeapon = originalItem.reloadWeapon;
				itemTemp.reloadImmediateQuantity = GetLastNumber(reloadsLeftPattern, savedItem.name);
				itemTemp.extraAmmoPercentage = 0;
				itemTemp.multiplierXP = 0;
				itemTemp.multiplierCash = 0;
				itemTemp.HighlightItem = originalItem.HighlightItem;
				itemTemp.UseItem = originalItem.UseItem;
				itemTemp.spendType = originalItem.spendType;
				itemTemp.damagedItem = true;
				itemTemp.damagedItemOfKey = originalItem.key;
				itemTemp.damagedItemOfIndex = originalItem.index;

				savedItem.index = indexTemp;
			}
		}

		int GetLastNumber(Regex pattern, string text)
		{
			if (string.IsNullOrEmpty(text))
				return 0;

			MatchCollection matches = pattern.Matches(text);
			if (matches.Count == 0)
				return 0;

			return int.Parse(matches[matches.Count - 1].Groups[1].Value);
		}
		#endregion Damaged Items
	}
}
