/*
 * Keeps the player's inventory and progress state and moves it between the saved JSON data
 * (SavedDataController), encrypted and plain PlayerPrefs, and the menu UI. Awake makes one
 * persistent instance, then reads stars, XP, weapon choices and the big head flag, and reconciles
 * the backpack slots with owned item counts. StartMenu and StartMenuLevel restart a coroutine that
 * grants tokens from the time elapsed since a stored date. Endless tokens, the daily reward and ad
 * offers are also derived from stored dates or play counts. Item lists are built lazily from the
 * ItemsDatabase resource and cached until ClearDamagedItems empties them so they rebuild with
 * fresh indexes.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

using DraveZo;

public class InventoryController : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set by the first Awake; every later copy destroys itself, and most other
	/// code in this class reaches shared controllers through their own instance fields.
	/// </summary>
	public static InventoryController instance;

	/// Items Backpack		
    // if you want to gain more slots, you need to add new slots in the inspector
	public static readonly int maxSlots = 3;

	/// Lives	
	public static readonly int maxLives = 6;
	public static readonly int maxLivesOnMission = 6;

	/// Shield	
	public static readonly int maxShields = 6;

	/// Tokens
    public static readonly int maxTokens = 5;


	/// <summary>
	/// RewardItems reads entries 5 and 6 of this array, so it must hold at least seven entries set
	/// in the inspector.
	/// </summary>
	[SerializeField]
    private RewardItem[] rewardItems;


	/// <summary>
	/// Empty has no case in RewardItems, so passing it shows and grants nothing.
	/// </summary>
	public enum RewardType
	{
		Empty,
		Token,
		CurrencyPremium,        
	}

    /// <summary>
    /// Shared loop counters: SetItems, GetItemQuantityEquipped and the weapon counts loop on i, and
    /// GetEquippableItemAvailableLength and the sorted-index lookups loop on k. A method looping on
    /// one of these must not call, inside that loop, another method that loops on the same field,
    /// since the inner loop would overwrite the outer counter.
    /// </summary>
    int i, j, k;
	int equippableItemsBought;
	int newPlayerLevel;

	bool equippableItemsIsSet;
	bool itemsHexAreSet;

	[HideInInspector]
	public const int initialCurrencyNormalQuantity = 0;
	[HideInInspector]
	public const int initialCurrencyPremiumQuantity = 0;
	/// <summary>
	/// Stage thresholds compared against GetCurrentStage; with 7, GetGameIsComplete turns true once
	/// the stored stage is 7 or more.
	/// </summary>
	[HideInInspector]
	public const int currentStageReleaseMods = 7;
	[HideInInspector]
	public const int currentStageReleaseBigHeadMode = 7;
	[HideInInspector]
	public const int currentStageGameComplete = 7;

	int tokensQuantity;
	int currencyNormalQuantity;
	int currencyPremiumQuantity;
	/// <summary>
	/// Filled from playerProgress[0] in Awake; the getters read save data directly instead of this
	/// copy.
	/// </summary>
	int playerXP;
	int playerTotalStars;
	int selectedWeaponIndex;
	int specialWeaponClips;
	int equippableItemBoughtQuantity;
	/// <summary>
	/// Scratch result for GetEquippableItemQuantity and its sorted variant, overwritten on each
	/// call.
	/// </summary>
	int slotQuantityUsingEquippableTemp;

	/// <summary>
	/// Destroys the whole persistent object. Unity's overloaded null comparison then makes instance
	/// compare equal to null, so the Awake of a later copy can take over.
	/// </summary>
	public void DeleteGameObject()
	{
		Destroy(this.gameObject);
	}

	// ------ Methods

	private void Awake()
	{
		// The first instance wins; the order of Awake calls across objects decides which one that
		// is.
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			// Returning stops the duplicate from running the initialisation below against shared
			// save data.
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);

		// SavedDataController.instance and its loaded data must already exist here, since every
		// step below reads saveDataOnJson.
		CalculatePlayerTotalStars();
		StartPlayerXP();        
		StartWeaponsIndex();
		bigHeadMode = GetBigHeadModePlayerPrefs();
		
        // Runs last; it reads item keys through GetItem, which builds the item cache on first use.
        InitializePlayerPrefs();
	}

	/// <summary>
	/// Called when the main menu opens. Damaged items are cleared first so the caches are rebuilt
	/// before any UI reads them. Then the currency texts refresh and token recovery restarts.
	/// </summary>
	public void StartMenu()
	{        
		ClearDamagedItems();

		MasterController.instance.MenuUIController.UpdateCurrencyPremiumText();
		MasterController.instance.MenuUIController.UpdateCurrencyNormalText();

		// Stops the previous coroutine first, so two loops never grant tokens from the same stored
		// date.
		if (checkTokensRoutine != null) StopCoroutine(checkTokensRoutine);
		// Applies any recovery owed right away; the new routine checks again on its first step.
		CheckTokenRecover();
		checkTokensRoutine = CheckTokensRoutine();
		StartCoroutine(checkTokensRoutine);
	}

	/// <summary>
	/// Level-menu counterpart of StartMenu. The token bar and stars text are refreshed, and the
	/// endless or normal token animation is chosen. Recovery then restarts without the extra
	/// immediate check.
	/// </summary>
	public void StartMenuLevel()
	{
		MasterController.instance.MenuLevelPlay.UpdateTokenQuantityBar();
		MasterController.instance.MenuLevelPlay.UpdatePlayerTotalStarsText();

		if (GetEndlessTokens())
			MasterController.instance.MenuLevelPlay.CallUpdateEndlessTokensRoutine();
		else
			MasterController.instance.MenuLevelPlay.CallUpdateTokenFilledRoutine();
        
		if (checkTokensRoutine != null) StopCoroutine(checkTokensRoutine);
		checkTokensRoutine = CheckTokensRoutine();
		StartCoroutine(checkTokensRoutine);
	}

	public void StartMissions()
	{
		if (MasterController.instance.UIController)
			MasterController.instance.UIController.ChangeWeaponButtonActive(true);
	}

	/// <summary>
	/// Recomputes the total from scratch by summing the stars field of every saved mission, so
	/// removed or lowered missions are reflected.
	/// </summary>
	private void CalculatePlayerTotalStars()
	{
		playerTotalStars = 0;
		var count = SavedDataController.instance.saveDataOnJson.missions.Count;
		for (int i = 0; i < count; i++)
		{
			playerTotalStars += SavedDataController.instance.saveDataOnJson.missions[i].stars;
		}
	}

	/// <summary>
	/// Sums the score field of every saved mission; with no missions the result is 0.
	/// </summary>
	public int CalculatePlayerAccumulatedHighScore()
	{
		int accumulatedHighScore = 0;
		int numberOfMissions = SavedDataController.instance.saveDataOnJson.missions.Count;
		for (int i = 0; i < numberOfMissions; i++)
		{
			accumulatedHighScore += SavedDataController.instance.saveDataOnJson.missions[i].score;
		}
		return accumulatedHighScore;
	}

	public void DevDebuggerOverrideStars()
	{
		print("DevDebuggerOverrideStars is obsolete");
	}

	/// <summary>
	/// Recalculates on every call instead of trusting the cached field.
	/// </summary>
	public int GetPlayerTotalStars()
	{
		CalculatePlayerTotalStars();
		return playerTotalStars;
	}

	private void SetFirstWeaponsBought()
	{
	}

	/// <summary>
	/// If a stored weapon index points to a gun not marked bought, it is reset to 0. For the
	/// special slot the start-with-special flag is cleared too. Both stored indexes must lie inside
	/// the saved guns list.
	/// </summary>
	private void StartWeaponsIndex()
	{
		if (!SavedDataController.instance.saveDataOnJson.guns[PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex", 0)].bought)
			PlayerPrefsEncrypted.SetInt("PLR_mainWeaponIndex", 0);

		if (!SavedDataController.instance.saveDataOnJson.guns[PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0)].bought)
		{
			PlayerPrefsEncrypted.SetInt("PLR_specialWeaponIndex", 0);
			PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 0);
		}
	}

	// Player Prefs
	private void InitializePlayerPrefs()
	{
		for (int i = 0; i < SavedDataController.instance.saveDataOnJson.items.Count; i++)
		{
            // Grows the scratch list to match the saved items list position by position, so it is
            // indexed like saveDataOnJson.items.
            itemsQuantityTemp.Add(0);
			itemsQuantityTemp[i] = SavedDataController.instance.saveDataOnJson.items[i].quantity;
		}

		for (int i = 0; i < maxSlots; i++)
		{
			// A missing slot key is created empty, so later reads of that slot find a stored
			// value.
			if (!PlayerPrefs.HasKey("PLR_Slot_" + i.ToString()))
			{
				PlayerPrefsEncrypted.SetString("PLR_Slot_" + i.ToString(), string.Empty);
				continue;
			}
			else if (PlayerPrefsEncrypted.GetString("PLR_Slot_" + i.ToString(), string.Empty) != string.Empty)
			{
				// The item's index field is used as the position in the scratch list, so it has to
				// match the item's position in the saved items list.
				if (itemsQuantityTemp[GetItem(PlayerPrefsEncrypted.GetString("PLR_Slot_" + i.ToString())).index] > 0)
					itemsQuantityTemp[GetItem(PlayerPrefsEncrypted.GetString("PLR_Slot_" + i.ToString())).index]--;
				else
					PlayerPrefsEncrypted.SetString("PLR_Slot_" + i.ToString(), string.Empty);
			}
		}
        // The scratch list is emptied so a later call starts from zero length.
        itemsQuantityTemp.Clear();
	}

	public string GetSlotInfo(int slotNumber)
	{
		return PlayerPrefsEncrypted.GetString("PLR_Slot_" + slotNumber.ToString());
	}

	// weapon selection for missions
	public void SetSelectedWeapon(int index)
	{
		selectedWeaponIndex = index;
	}

	public int GetMissionTimesPlayed()
	{
		return PlayerPrefsEncrypted.GetInt("PLR_timesPlayed", 0);
	}

	private int GetMissionTimesPlayedTemp()
	{
		return PlayerPrefsEncrypted.GetInt("PLR_timesPlayedTemp", 0);
	}

	public void IncreaseMissionTimesPlayed()
	{
		PlayerPrefsEncrypted.SetInt("PLR_timesPlayed", GetMissionTimesPlayed() + 1);
	}

	public void SetMissionTimesPlayed(int newValue)
	{
		PlayerPrefsEncrypted.SetInt("PLR_timesPlayed", newValue);
	}

	int timesPlayedCurrent;
	int timesPlayedTemp;
	int timesPlayedRandom;

	/// <summary>
	/// Offers an ad item at random once at least two missions have been played since the last
	/// stored offer count. The chance is one in three, and the ad must be ready. Example: played 7,
	/// stored 5, 7 % 3 = 1, true only if Random.Range(0, 3) also gives 1. The stored count is not
	/// updated here.
	/// </summary>
	public bool CheckItemByAdsRandom()
	{
		if (GetMissionTimesPlayed() >= GetMissionTimesPlayedTemp()+2 )
		{
			timesPlayedCurrent = GetMissionTimesPlayed() % 3;
			timesPlayedRandom = UnityEngine.Random.Range(0, 3);

			if (AdsController.instance.AdIsReady())
			{
				if (timesPlayedCurrent == timesPlayedRandom)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same two-play gate as the random check, but when an ad is ready the current play count is
	/// stored. The pop-up is then shown, so the next offer needs two more plays.
	/// </summary>
	public bool CheckItemByAdsDirect()
	{
		if (GetMissionTimesPlayed() >= GetMissionTimesPlayedTemp() + 2)
		{
			if (AdsController.instance.AdIsReady())
			{
				PlayerPrefsEncrypted.SetInt("PLR_timesPlayedTemp", GetMissionTimesPlayed());
				MasterController.instance.MenuUIController.ShowItemByAdsPopUp();
				return true;
			}
		}
		return false;
	}

	// method to calculate the weight of all equipped shield/pickup/item + 2 weapons equipped
	public float GetWeightOfEquipped()
	{
		float weightOfTheEquipment = 0;

		// starts with the weight of the equipped main weapon in its current upgrade
		weightOfTheEquipment = GunsController.instance.GetWeapon(PlayerPrefs.GetInt("PLR_mainWeaponIndex")).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[PlayerPrefs.GetInt("PLR_mainWeaponIndex")].currentUpgrade].weight;
        
		// A special weapon index of 0 counts as no special weapon, so its weight is skipped.
		if (PlayerPrefs.GetInt("PLR_specialWeaponIndex") > 0)
		{
			weightOfTheEquipment += GunsController.instance.GetWeapon(PlayerPrefs.GetInt("PLR_specialWeaponIndex")).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[PlayerPrefs.GetInt("PLR_specialWeaponIndex")].currentUpgrade].weight;
		}

		// adds the weight of all the equipped items
		for (int i = 0; i < equippedItems.Count; i++)
		{
			weightOfTheEquipment += GetItem(equippedItems[i]).weight;
		}
		return weightOfTheEquipment;
	}

	public bool GetWeightAvailable(float newWeight)
	{
		return GetWeightAvailable(newWeight, 0);
	}

	/// <summary>
	/// Capacity comes from weightGrade at the player's current level, minus equipped weight with
	/// the discarded weight given back. Example: capacity 10, equipped 7, discarding 2 and adding 5
	/// gives 5 &lt;= 10 - 5, so true.
	/// </summary>
	public bool GetWeightAvailable(float newWeight, float weightDiscarded)
	{
		if( newWeight <= PlayerLevelController.instance.weightGrade[PlayerLevelController.instance.GetCurrentPlayerLevel()] - (GetWeightOfEquipped() - weightDiscarded))
		{
			return true;
		}
        return false;
	}

	/// <summary>
	/// Units still free to equip: owned quantity minus copies in equippedItems, floored at 0.
	/// Example: own 4 with 1 equipped gives 3. Position 0 always reports 3.
	/// </summary>
	public int GetEquippableItemQuantity(int itemIndex)
	{
		if (itemIndex == 0)
			return 3;

		slotQuantityUsingEquippableTemp = GetItemQuantityOnInventory(items[itemIndex]) - CountEquippedItems(items[itemIndex].key);

		if (slotQuantityUsingEquippableTemp > 0)
			return slotQuantityUsingEquippableTemp;

		return 0;
	}
	/// <summary>
	/// Same as GetEquippableItemQuantity, but itemIndex is a position in the price-sorted list.
	/// </summary>
	public int GetEquippableItemQuantitySorted(int itemIndex)
	{
		if (itemIndex == 0)
			return 3;

		slotQuantityUsingEquippableTemp = GetItemQuantityOnInventory(itemsSortedByPrice[itemIndex]) - CountEquippedItems(itemsSortedByPrice[itemIndex].key);

		if (slotQuantityUsingEquippableTemp > 0)
			return slotQuantityUsingEquippableTemp;

		return 0;
	}

	public int GetItemPriceNormalFromHex(int itemIndex)
	{
		// Decodes the hex-stored price through EncryptionSystem instead of reading the plain price
		// field.
		return EncryptionSystem.instance.ConvertHexToIntDirty(items[itemIndex].priceNormalInHex);
	}

	public int GetItemPricePremiumFromHex(int itemIndex)
	{
		return EncryptionSystem.instance.ConvertHexToIntDirty(items[itemIndex].pricePremiumInHex);
	}

	public int GetTokensQuantity()
	{
		return GetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token);
	}

	public int GetMaxTokens()
	{
		return InventoryController.maxTokens;
	}

	public void RecoverAllTokensAfterBought()
	{
		RecoverTokens(InventoryController.maxTokens);
	}

	public void RecoverAllTokensOnLevelUp()
	{
		RecoverTokens(InventoryController.maxTokens);
	}

	/// <summary>
	/// Tokens are refilled only if the premium spend succeeds; otherwise nothing changes.
	/// </summary>
	public void RecoverAllTokensByCurrencyPremium(int cost)
	{
		// remove premium currency
		if (SpendCurrencyPremium(cost))
			RecoverAllTokensAfterBought();
	}

	/// <summary>
	/// The result is clamped to 0..maxTokens. Example: 3 tokens plus 5 stores 5; a negative amount
	/// lowers the count, never below 0.
	/// </summary>
	public void RecoverTokens(int quantityRecovered)
	{
		SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token, Mathf.Clamp(GetTokensQuantity() + quantityRecovered, 0, maxTokens));
	}

    /// <summary>
    /// The checks run in order, and the first that passes returns true. The dev debugger with no AI
    /// is free, as is an AI not playing as a real player, and so is an active endless-token period.
    /// Otherwise one token is spent. Only when that fails does the dry-fire sound play and false
    /// return.
    /// </summary>
    public bool SpendToken()
	{
		if (DevDebugger.instance.activated && PlayerLevelController.artificialIntelligence == 0)
			return true;

		if (PlayerLevelController.artificialIntelligence > 0 && PlayerLevelController.playsAsRealPlayer == false)
			return true;
		
		if (GetEndlessTokens())
		{            
			// The remaining time uses fields just filled by GetEndlessTokensTimeLeft inside
			// GetEndlessTokens.
			print("You have " + (endlessTokensTimeTemp - endlessTokenTimeDifference.TotalSeconds) + " seconds to use your endless tokens!");
			return true;
		}

		if (SpendOneToken())
			return true;

		if (SoundController.instance)
			SoundController.instance.playDryFire();        
        
		return false;
    }

    public bool SpendTokenInGame()
    {
        return SpendToken();
    }

	public bool SpendOneToken()
	{
        return SpendCurrency(CurrenciesDatabase.CurrencyType.Token, 1);
	}

	public void RecoverOneTokenIfZero()
	{
		if (GetTokensQuantity() == 0)
			SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token, 1);
	}

	public bool GetEndlessTokens()
	{
		return GetEndlessTokensTimeLeft() > 0;
	}

	/// <summary>
	/// Starts a new endless period of hoursQuantity * 3600 seconds measured from now, replacing any
	/// running period. Example: 2 hours stores 7200. With 0 hours the time left is not above 0, so
	/// nothing is refilled.
	/// </summary>
	public void StartEndlessTokens(float hoursQuantity)
	{        
		endlessTokensTimeTemp = hoursQuantity * hoursInSeconds;
		PlayerPrefs.SetFloat("CFG_EndlessTokensSeconds", endlessTokensTimeTemp);
		PlayerPrefs.SetString("CFG_EndlessTokensDate", DateTime.Now.ToBinary().ToString());


		if (GetEndlessTokens())
		{
			// Get original menuLevelPlay, previous menuLevelPlay or Map
			MasterController.instance.MenuLevelPlay.CallUpdateEndlessTokensRoutine();
			RecoverAllTokensAfterBought();
		}
	}

	/// <summary>
	/// Stored seconds minus seconds elapsed since the stored start date, going negative after
	/// expiry. With no stored date the default is now, and with the seconds defaulting to 0 the
	/// result is about 0, so inactive. It also refreshes the shared date fields read by SpendToken.
	/// </summary>
	public float GetEndlessTokensTimeLeft()
	{
		endlessTokensTimeTemp = PlayerPrefs.GetFloat("CFG_EndlessTokensSeconds", 0);
		endlessTokensDateTemp = Convert.ToInt64(PlayerPrefs.GetString("CFG_EndlessTokensDate", DateTime.Now.ToBinary().ToString()));
		endlessTokensOldDate = DateTime.FromBinary(endlessTokensDateTemp);
		endlessTokenTimeDifference = DateTime.Now.Subtract(endlessTokensOldDate);

		return (float)(endlessTokensTimeTemp - endlessTokenTimeDifference.TotalSeconds);
	}

	public int GetBountyQuantity()
	{
		return GetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Bounty);
	}





	/// Currencies

	public bool SpendCurrency(CurrenciesDatabase.CurrencyType newType, int spentQuantity)
	{
		return SpendCurrency((int) newType, spentQuantity);
	}

	/// <summary>
	/// Succeeds only when the index is within the CurrenciesDatabase list and the saved balance
	/// covers the cost. The write goes through SetCurrencyQuantity, which also saves and refreshes
	/// the top bar.
	/// </summary>
	public bool SpendCurrency(int currencyIndex, int spentQuantity)
	{
		if (this.CurrenciesDatabase.currencies.Count > currencyIndex && GetCurrencyQuantity(currencyIndex) >= spentQuantity)
		{
			SetCurrencyQuantity(currencyIndex, GetCurrencyQuantity(currencyIndex) - spentQuantity);
			
			return true;
		}
		else
		{
			return false;
		}
	}

	public void GainCurrency(CurrenciesDatabase.CurrencyType newType, int gainedQuantity)
	{
		GainCurrency((int) newType, gainedQuantity);
	}

	/// <summary>
	/// No check of its own: a gain that would leave a negative total is dropped by
	/// SetCurrencyQuantity.
	/// </summary>
	public void GainCurrency(int currencyIndex, int gainedQuantity)
	{
		SetCurrencyQuantity(currencyIndex, GetCurrencyQuantity(currencyIndex) + gainedQuantity);
	}

	public int GetCurrencyQuantity(CurrenciesDatabase.CurrencyType newType)
	{
		return GetCurrencyQuantity((int)newType);
	}

	public int GetCurrencyQuantity(int currencyIndex)
	{
		return SavedDataController.instance.saveDataOnJson.currencies[currencyIndex].quantity;
	}

	public void SetCurrencyQuantity(CurrenciesDatabase.CurrencyType newType, int newQuantity)
	{
		SetCurrencyQuantity((int) newType, newQuantity);
	}

	/// <summary>
	/// Every accepted change is saved to disk at once. Only index 2 is clamped to maxTokens; other
	/// currencies have no upper bound here.
	/// </summary>
	public void SetCurrencyQuantity(int currencyIndex, int newQuantity)
	{
		// max value for tokens
		if (currencyIndex == 2)
			newQuantity = Mathf.Clamp(newQuantity, 0, maxTokens);

		// Negative totals are not stored, but the top bar is still refreshed below.
		if (newQuantity >= 0)
		{
			SavedDataController.instance.saveDataOnJson.currencies[currencyIndex].quantity = newQuantity;
			SavedDataController.instance.SaveGameData();
		}

		if (MenuManager.instance && MenuManager.instance.MenuIsOpen())
			MenuManager.instance.RefreshTopBarValues();
	}

	public void BuyCurrencyNormal(int quantityToBuy)
	{
        GainCurrency(CurrenciesDatabase.CurrencyType.Normal, quantityToBuy);

		if (MasterController.instance.MenuUIController)
			MasterController.instance.MenuUIController.UpdateCurrencyNormalText();
	}

	public int GetNormalCurrencyAmount()
	{
		return GetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Normal);        
	}

	public bool SpendCurrencyNormal(int quantityToSpend)
	{
        return SpendCurrency(CurrenciesDatabase.CurrencyType.Normal, quantityToSpend);
    }

    public void BuyCurrencyPremium(int quantityToBuy)
    {
        BuyCurrencyPremium(quantityToBuy, true);
    }

	/// <summary>
	/// Adds premium currency, reports the gain and new balance to analytics, and can show the top
	/// bar refresh plus a received pop-up. The pop-up has one entry built from a fixed currency
	/// key, with its icon looked up in CurrenciesDatabase.
	/// </summary>
	public void BuyCurrencyPremium(int quantityToBuy, bool updateText)
	{
        GainCurrency(CurrenciesDatabase.CurrencyType.Premium, quantityToBuy);
        // The amount is cast to uint, so it should not be negative.
        AnalyticsController.instance.Event_GainedCurrencyPremium((uint)quantityToBuy, GetPremiumCurrencyAmount());

		if (updateText && MenuManager.instance)
		{
			MenuManager.instance.RefreshTopBarValues();

			List<StandardEquippableProperties> temp = new List<StandardEquippableProperties>();
			temp.Add(new StandardEquippableProperties());
			temp[0].key = "YRPf6J6SeGFM";
			temp[0].quantityTemp = quantityToBuy;
			temp[0].icon = this.CurrenciesDatabase.GetCurrencyIcon(temp[0].key);
			MenuManager.instance.ShowReceivedEquippablePopUp(temp);
		}
	}

	public int GetPremiumCurrencyAmount()
	{
        return GetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Premium);
    }

    /// <summary>
    /// Analytics is told only about spends that succeeded.
    /// </summary>
    public bool SpendCurrencyPremium(int quantityToSpend)
	{
        if(SpendCurrency(CurrenciesDatabase.CurrencyType.Premium, quantityToSpend ))
        {
            AnalyticsController.instance.Event_SpentCurrencyPremium((uint)quantityToSpend, GetPremiumCurrencyAmount());
            return true;
        }
        return false;
    }

    /// XP Player

    private void StartPlayerXP()
	{
		playerXP = SavedDataController.instance.saveDataOnJson.playerProgress[0].value;
	}

	/// <summary>
	/// XP lives at playerProgress[0] and the temporary value at playerProgress[1], so that list
	/// needs at least two entries.
	/// </summary>
	public int GetPlayerXP()
	{
		return SavedDataController.instance.saveDataOnJson.playerProgress[0].value;
	}

	public int GetPlayerXPTemp()
	{
		return SavedDataController.instance.saveDataOnJson.playerProgress[1].value;
	}

	/// <summary>
	/// Writes save data in memory only; it reaches disk when something later calls SaveGameData.
	/// </summary>
	public void SetPlayerXP(int newValue)
	{
		SavedDataController.instance.saveDataOnJson.playerProgress[0].value = newValue;
	}

	public void SetPlayerXPTemp(int newValue)
	{
	}

	public void BonusPlayerXP(int bonus)        
	{
		SetPlayerXP(GetPlayerXP() + bonus);
	}





	// Weapon Bought Management
	public bool GetWeaponBought(int weaponIndex)
	{
		return SavedDataController.instance.saveDataOnJson.guns[weaponIndex].bought;
	}

	/// <summary>
	/// Marks the gun bought in memory without saving.
	/// </summary>
	public void SetWeaponBought(int weaponIndex)
	{
		SavedDataController.instance.saveDataOnJson.guns[weaponIndex].bought = true;
	}

	int mainWeaponBoughtQuantity;
	/// <summary>
	/// Counts bought guns whose weapon type is Main, walking the gun inventory by position with the
	/// shared counter i.
	/// </summary>
	public int GetMainWeaponBoughtQuantity()
	{
		mainWeaponBoughtQuantity = 0;
		for (i = 0; i < GunsController.instance.GetTotalInventoryLength(); i++)
		{
			if (GunsController.instance.GetWeapon(i).weaponType == WeaponInventory.WeaponType.Main)
				if (SavedDataController.instance.saveDataOnJson.guns[i].bought)
					mainWeaponBoughtQuantity++;
		}
		return mainWeaponBoughtQuantity;
	}
	int specialWeaponBoughtQuantity;
	/// <summary>
	/// Same count as for main weapons, but for the Special type.
	/// </summary>
	public int GetSpecialWeaponBoughtQuantity()
	{
		specialWeaponBoughtQuantity = 0;
		for (i = 0; i < GunsController.instance.GetTotalInventoryLength(); i++)
		{
			if (GunsController.instance.GetWeapon(i).weaponType == WeaponInventory.WeaponType.Special)
				
				if (SavedDataController.instance.saveDataOnJson.guns[i].bought)
					specialWeaponBoughtQuantity++;
		}
		return specialWeaponBoughtQuantity;
	}


	/// EquippableItems

	public int GetEquippableItemBoughtQuantity(int itemIndex)
	{
		return SavedDataController.instance.saveDataOnJson.items[itemIndex].quantity;
    }

	int itemQuantityTemp;
	/// <summary>
	/// Adds one to the saved quantity in memory without saving.
	/// </summary>
	public void SetEquippableItemBought(int itemIndex)
	{
		itemQuantityTemp = GetEquippableItemBoughtQuantity(itemIndex);
		SavedDataController.instance.saveDataOnJson.items[itemIndex].quantity = itemQuantityTemp + 1;
	}

	int equippableItemAvailableLength;
	/// <summary>
	/// Counts how many price-sorted items GetEquippableItemSortedAvailable accepts for the given
	/// slot, looping on the shared counter k.
	/// </summary>
	public int GetEquippableItemAvailableLength(int slotIndex)
	{
		equippableItemAvailableLength = 0;
		for (k = 0; k < itemsCount; k++)
		{
			if (GetEquippableItemSortedAvailable(k, slotIndex))
			{
				equippableItemAvailableLength++;
			}
		}
		return equippableItemAvailableLength;
	}

	/// <summary>
	/// Decides whether the item at a sorted position may go into slotIndex. For items unique in the
	/// backpack, the first slot that relates to it decides. Then damaged items also need a free
	/// unit unless already in this slot. Example: unique item A in slot 1 is accepted for slot 1
	/// and refused for slot 0.
	/// </summary>
	public bool GetEquippableItemSortedAvailable(int itemIndex, int slotIndex)
	{
		if (itemsSortedByPrice[itemIndex].uniqueInBackpack)
		{
			for (int i = 0; i < maxSlots; i++)
			{
				if(GetSlotInfo(i) != string.Empty)
				{
					// The item is already in slot i, so it may only stay in that slot, not take a
					// second one.
					if(itemsSortedByPrice[itemIndex].key == GetSlotInfo(i))
					{
						if (i == slotIndex)
							return true;
						else
							return false;
					}
					else if (itemsSortedByPrice[itemIndex].key == GetItem(GetSlotInfo(i)).damagedItemOfKey)
						return false;
					else if(itemsSortedByPrice[itemIndex].damagedItem)
					{
						// A damaged item is blocked while its intact original is equipped.
						if (itemsSortedByPrice[itemIndex].damagedItemOfKey == GetSlotInfo(i))
							return false;
						else if(itemsSortedByPrice[itemIndex].damagedItemOfKey == GetItem(GetSlotInfo(i)).damagedItemOfKey)
						{
							if (i == slotIndex)
								return true;
							else
								return false;
						}
					}
				}
			}
		}

		if (itemsSortedByPrice[itemIndex].damagedItem)
		{
			// Both lists hold the same objects, so this reference comparison holds while both
			// caches were built from the same _items.
			if(GetItemEquippedOnSlot(slotIndex) != itemsSortedByPrice[itemIndex])
				if(GetEquippableItemQuantitySorted(itemIndex) == 0)
					return false;
		}

		return true;
	}



	// Rewards


	private void RewardItems(RewardType item)
	{
		switch (item)
		{
			case (RewardType.Token):
				MasterController.instance.MenuXpPopUp.SetRewardItem(rewardItems[5].amount, rewardItems[5].icon);
				RecoverTokens(rewardItems[5].amount);				
				break;


			case (RewardType.CurrencyPremium):
				MasterController.instance.MenuXpPopUp.SetRewardItem(rewardItems[6].amount, rewardItems[6].icon);
				BuyCurrencyPremium(rewardItems[6].amount);				
				break;
		}
	}

	/// <summary>
	/// Stores the new level from PlayerLevelController, then grants the premium reward before the
	/// token reward.
	/// </summary>
	public void SetRewardItemByLevel()
	{
		newPlayerLevel = PlayerLevelController.instance.GetNewPlayerLevel();

		RewardItems(RewardType.CurrencyPremium);
		RewardItems(RewardType.Token);
	}

	//-------------------------------------------------
	/// Player Lives
	//-------------------------------------------------    

	int temp;

	/// <summary>
	/// Stores the value as given, without clamping.
	/// </summary>
	public void SetLives(int newAmount)
	{
		PlayerPrefsEncrypted.SetInt("INV_lives", newAmount);
	}

	/// <summary>
	/// Adds lives and clamps to 0..maxLives-1. Example: 4 lives plus 3 stores 5. Also refreshes the
	/// lives UI.
	/// </summary>
	public void GainLife(int newAmount)
	{
		temp = GetLives();
		temp = temp + newAmount;
		temp = Mathf.Clamp(temp, 0, maxLives - 1);
		PlayerPrefsEncrypted.SetInt("INV_lives", temp);

		if (MasterController.instance.MenuUIController)
			MasterController.instance.MenuUIController.UpdateLives();
	}

	/// <summary>
	/// Subtracts without clamping and without a UI refresh.
	/// </summary>
	public void LoseLife(int newAmount)
	{
		temp = PlayerPrefsEncrypted.GetInt("INV_lives");
		PlayerPrefsEncrypted.SetInt("INV_lives", temp - newAmount);
	}

	/// <summary>
	/// Starting lives written on the first read when no lives key exists yet.
	/// </summary>
	int livesOverride = 3;

	/// <summary>
	/// The first read seeds the key with livesOverride, so later reads find a stored value.
	/// </summary>
	public int GetLives()
	{
		if (PlayerPrefs.HasKey("INV_lives"))
		{
			return PlayerPrefsEncrypted.GetInt("INV_lives");
		}
		else
		{
			PlayerPrefsEncrypted.SetInt("INV_lives", livesOverride);
			return livesOverride;			
		}
	}

	public void SetLifeQuarter(int newAmount)
	{
		PlayerPrefsEncrypted.SetInt("INV_lifeQuarters", newAmount);
	}

	/// <summary>
	/// Adds quarters; at 4 or more, one life is added and the remainder modulo 4 is kept. Example:
	/// 3 plus 2 gives 5, so one life and 1 quarter. Only one life is added per call whatever the
	/// total.
	/// </summary>
	public void GainLifeQuarter(int newAmount)
	{
		temp = PlayerPrefsEncrypted.GetInt("INV_lifeQuarters");
		PlayerPrefsEncrypted.SetInt("INV_lifeQuarters", temp + newAmount);

		if (PlayerPrefsEncrypted.GetInt("INV_lifeQuarters") >= 4)
		{
			GainLife(1);
			temp = PlayerPrefsEncrypted.GetInt("INV_lifeQuarters") % 4;
			PlayerPrefsEncrypted.SetInt("INV_lifeQuarters", temp);
		}
	}

	/// <summary>
	/// Reports 0 quarters while lives are at or above maxLives, whatever is stored.
	/// </summary>
	public int GetLifeQuarters()
	{
		return ((GetLives() >= InventoryController.maxLives) ? 0 : PlayerPrefsEncrypted.GetInt("INV_lifeQuarters", 0));
	}

    /// OLD COMPATIBILITY
	public int GetCurrentStage()
	{
		return PlayerPrefsEncrypted.GetInt("PLR_currentStage", 1);
	}
	public void SetCurrentStage(int value)
	{
		PlayerPrefsEncrypted.SetInt("PLR_currentStage", value);
	}
    public int GetCurrentStageReleaseMods()
    {        
        return currentStageReleaseMods; 
    }
    public int GetCurrentStageReleaseBigHeadMode()
    {
        return currentStageReleaseBigHeadMode; 
    }
    public int GetCurrentStageGameComplete()       
    {
        return currentStageGameComplete;
    }
    
	int reviveCostCurrencyPremium = 1;


    public bool GetGameIsComplete()
    {
        if (GetCurrentStage() >= GetCurrentStageGameComplete())
            return true;

        return false;
    }

	public int GetReviveCostCurrencyPremium() { return reviveCostCurrencyPremium; }



	//-------------------------------------------------
	/// Tokens
	//-------------------------------------------------

	void InitializeTokenRecover()
	{
		if (!PlayerPrefs.HasKey("CFG_lastTokenRecoverDate"))
		{
			PlayerPrefsEncrypted.SetString("CFG_lastTokenRecoverDate", DateTime.Now.ToBinary().ToString());
		}

		dateTemp = Convert.ToInt64(PlayerPrefsEncrypted.GetString("CFG_lastTokenRecoverDate", DateTime.Now.ToBinary().ToString()));
		oldDate = DateTime.FromBinary(dateTemp);
		timeDifference = DateTime.Now.Subtract(oldDate);
	}

	/// <summary>
	/// If at least 1200 s have passed, floor(elapsed / 1200) tokens are granted and the stored date
	/// reset to now. The return is seconds until the next token, from the elapsed time before the
	/// reset. Example: 2500 s grants 2 and returns -1300, dropping the leftover 100 s; 500 s grants
	/// nothing and returns 700.
	/// </summary>
	int CheckTokenRecover()
	{
		InitializeTokenRecover();

		if (timeToRecoverOneToken - timeDifference.TotalSeconds <= 0)
		{
			RecoverToken((int)(timeDifference.TotalSeconds / timeToRecoverOneToken));
		}

		return (int)(timeToRecoverOneToken - timeDifference.TotalSeconds);
	}

	/// <summary>
	/// The date resets to now even when the clamp to maxTokens discards the whole gain.
	/// </summary>
	public void RecoverToken(int quantityToRecover)
	{
		RecoverTokens(quantityToRecover);

		PlayerPrefsEncrypted.SetString("CFG_lastTokenRecoverDate", DateTime.Now.ToBinary().ToString());
        
        if (MasterController.instance) if (MasterController.instance.MenuLevelPlay != null)
                MasterController.instance.MenuLevelPlay.UpdateTokenQuantityBar();
	}


    ///-------------------------------------------------
    /// Time and Recover

    public int GetTimeForNextToken()
    {
        // Goes through CheckTokenRecover, so asking can itself grant tokens and reset the date.
        return CheckTokenRecover();
    }
    
    int calc;
    public int GetTotalTimeForTokenRecovery()        
    {
        // The wait for the next token plus 1200 s for each further missing token. Example: 2
        // tokens and 700 s to the next gives 700 + 2 * 1200 = 3100. With full tokens the factor is
        // -1, so the total is negative and 0 is returned.
        calc = CheckTokenRecover() + ((maxTokens - GetTokensQuantity()-1) * (int)timeToRecoverOneToken);
        if (calc > 0)
            return calc;
        return 0;
    }

	/// <summary>
	/// Seconds needed per recovered token, used by all recovery timing.
	/// </summary>
	public const float timeToRecoverOneToken = 1200f; // 1200-20min


	// endless tokens
	float endlessTokensTimeTemp;
	const int hoursInSeconds = 3600;
	long dateTemp;
	long dailyDateTemp;
	long firstRunDateTemp;
	long endlessTokensDateTemp;
	DateTime currentDate;
	DateTime oldDate;
	DateTime dailyCurrentDate;
	DateTime endlessTokensCurrentDate;
	DateTime dailyOldDate;
	DateTime firstRunDate;
	DateTime endlessTokensOldDate;
	TimeSpan timeDifference;
	TimeSpan dailyTimeDifference;
	TimeSpan endlessTokenTimeDifference;

	/// <summary>
	/// Handle kept so StartMenu and StartMenuLevel can stop the running loop before starting
	/// another.
	/// </summary>
	IEnumerator checkTokensRoutine;

	/// <summary>
	/// Waits until the next token is due and checks again, forever. After a grant, timeDifference
	/// still holds the elapsed time from before the reset, so the wait is zero or negative. The
	/// loop then resumes on a later frame, re-reads the new date and waits about 1200 s.
	/// </summary>
	IEnumerator CheckTokensRoutine()
	{
		int invokeTime;


		CheckTokenRecover();

		while (true)
		{
			invokeTime = (int)(timeToRecoverOneToken - timeDifference.TotalSeconds);
			yield return new WaitForSeconds(invokeTime);

			CheckTokenRecover();
		}
	}

	/// <summary>
	/// Seeds both dates with today's local midnight when missing. Returns true once 24 hours have
	/// passed since the stored reward date, storing the full current time and resetting the reward
	/// notification. Example: stored 08:00, checked 07:59 the next day is false, 08:00 is true.
	/// </summary>
	public bool CheckDailyReward()
	{
		if (!PlayerPrefs.HasKey("CFG_firstRun"))
		{
			PlayerPrefsEncrypted.SetString("CFG_firstRun", DateTime.Now.ToLocalTime().Date.ToBinary().ToString());
		}

		if (!PlayerPrefs.HasKey("CFG_lastDailyRewardDate"))
		{
			PlayerPrefsEncrypted.SetString("CFG_lastDailyRewardDate", DateTime.Now.ToLocalTime().Date.ToBinary().ToString());
		}

		firstRunDateTemp = Convert.ToInt64(PlayerPrefsEncrypted.GetString("CFG_firstRun"));
		firstRunDate = DateTime.FromBinary(firstRunDateTemp);

		dailyDateTemp = Convert.ToInt64(PlayerPrefsEncrypted.GetString("CFG_lastDailyRewardDate"));
		dailyOldDate = DateTime.FromBinary(dailyDateTemp);
		dailyTimeDifference = DateTime.Now.Subtract(dailyOldDate);

		if (dailyTimeDifference.TotalSeconds >= (hoursInSeconds * 24))
		{
			PlayerPrefsEncrypted.SetString("CFG_lastDailyRewardDate", DateTime.Now.ToBinary().ToString());
			PushNotificator.instance.ResetDailyRewardNotification();

			return true;
		}
		return false;
	}

	static string missionNameTemp;
	/// <summary>
	/// Builds "C1_A{act}_M{mission}_D{difficult}"; for example (2, 3, 1) gives "C1_A2_M3_D1". The
	/// static buffer is reassigned, so each returned string stays independent.
	/// </summary>
	public static string GetMissionName(int act, int mission, int difficult)
	{
		// C1_A1_M1_DX
		missionNameTemp = "C1_A" + act;
		missionNameTemp = missionNameTemp + "_M" + mission;
		missionNameTemp = missionNameTemp + "_D" + difficult;
		return missionNameTemp;
	}

	/// <summary>
	/// Same pattern with the "PLR_played_" prefix, e.g. "PLR_played_C1_A2_M3_D1".
	/// </summary>
	public static string GetMissionNamePlayed(int act, int mission, int difficult)
	{
		// C1_A1_M1_DX
		missionNameTemp = "PLR_played_C1_A" + act;
		missionNameTemp = missionNameTemp + "_M" + mission;
		missionNameTemp = missionNameTemp + "_D" + difficult;
		return missionNameTemp;
	}

	/// <summary>
	/// Same pattern with the "PLR_stars_" prefix.
	/// </summary>
	public static string GetMissionNameStars(int act, int mission, int difficult)
	{
		// C1_A1_M1_DX
		missionNameTemp = "PLR_stars_C1_A" + act;
		missionNameTemp = missionNameTemp + "_M" + mission;
		missionNameTemp = missionNameTemp + "_D" + difficult;
		return missionNameTemp;
	}

	/// <summary>
	/// Same pattern with the "PLR_score_" prefix.
	/// </summary>
	public static string GetMissionNameScore(int act, int mission, int difficult)
	{
		// C1_A1_M1_DX
		missionNameTemp = "PLR_score_C1_A" + act;
		missionNameTemp = missionNameTemp + "_M" + mission;
		missionNameTemp = missionNameTemp + "_D" + difficult;
		return missionNameTemp;
	}

	private string slotStringTemp;
	private int slotTemp;


	/// Big Head Mode
	bool bigHeadMode;

	/// <summary>
	/// Persists the flag as 1 or 0 and updates the cached value returned by GetBigHeadMode.
	/// </summary>
	public void SetBigHeadMode(bool newState)
	{
		if (newState)
		{
			PlayerPrefsEncrypted.SetInt("PLR_bigHeadMode", 1);
			bigHeadMode = true;
		}
		else
		{
			PlayerPrefsEncrypted.SetInt("PLR_bigHeadMode", 0);
			bigHeadMode = false;
		}
	}

	public bool GetBigHeadMode(){return bigHeadMode;}

	/// <summary>
	/// Any stored value other than 1, including a missing key, reads as false.
	/// </summary>
	public bool GetBigHeadModePlayerPrefs()
	{
		if (PlayerPrefsEncrypted.GetInt("PLR_bigHeadMode", 0) == 1)
			return true;
		return false;
	}



	//-------------------------------------------------
	/// Item Management        
	//-------------------------------------------------

	List<ItemsProperties> _items = new List<ItemsProperties>();
	/// <summary>
	/// Each access fills the cache if it is empty, so an empty ItemsDatabase makes every access
	/// retry the build.
	/// </summary>
	public List<ItemsProperties> items{get
		{
			SetItems();
			return _items;
		}}

    List<ItemsProperties> _itemsSortedByPrice = new List<ItemsProperties>();
	/// <summary>
	/// Holds the same objects as items in ascending priceNormal order. List.Sort is unstable, so
	/// items with equal prices may come in any order.
	/// </summary>
	public List<ItemsProperties> itemsSortedByPrice { get
		{
			SortItemsByPrice();
			return _itemsSortedByPrice;
		}}
	void SortItemsByPrice()
	{
		// Filled only when empty; ClearDamagedItems empties it to force a rebuild.
		if (_itemsSortedByPrice != null && _itemsSortedByPrice.Count == 0)
		{
			for (int i = 0; i < itemsCount; i++)
			{
				_itemsSortedByPrice.Add(items[i]);
			}

			_itemsSortedByPrice.Sort((a, b) => a.priceNormal.CompareTo(b.priceNormal));
		}
	}

	/// <summary>
	/// Copies only active database items, so a position in items can differ from the database
	/// position; each copy keeps its own index field. Loops on the shared counter i.
	/// </summary>
	void SetItems()
	{
		// set the array for Inventory usage
		if (_items != null && _items.Count == 0)
		{
            for (i = 0; i < ItemsDatabase.items.Count; i++)
            {
                if (ItemsDatabase.items[i].isActive)
                {
                    AddItems(ItemsDatabase.items[i]);
                }
            }
        }
	}

	/// <summary>
	/// Appends a field-by-field copy of the database entry, so replacing fields on the copy leaves
	/// the database entry alone. The name and description are then overwritten with localized text
	/// from the tag keys.
	/// </summary>
	public void AddItems(ItemsProperties newItemTemp)
	{
		_items.Add(new ItemsProperties());

		int lastItemIndex = _items.Count - 1;

		_items[lastItemIndex].name 						= newItemTemp.name;
		_items[lastItemIndex].index 					= newItemTemp.index;
		_items[lastItemIndex].key 						= newItemTemp.key;
		_items[lastItemIndex].model 					= newItemTemp.model;

		_items[lastItemIndex].tagName       			= newItemTemp.tagName;
		_items[lastItemIndex].tagDescription          	= newItemTemp.tagDescription;

		_items[lastItemIndex].weight 					= newItemTemp.weight;
		_items[lastItemIndex].priceNormal 				= newItemTemp.priceNormal;
		_items[lastItemIndex].pricePremium				= newItemTemp.pricePremium;
		_items[lastItemIndex].priceUpgrade 				= newItemTemp.priceUpgrade;	
		_items[lastItemIndex].buyWatchingAds    	= newItemTemp.buyWatchingAds;
		_items[lastItemIndex].consumable 				= newItemTemp.consumable;
		_items[lastItemIndex].uniqueInBackpack 			= newItemTemp.uniqueInBackpack;
		_items[lastItemIndex].skipWeightLimit 			= newItemTemp.skipWeightLimit;
		_items[lastItemIndex].maxOnInventory 			= newItemTemp.maxOnInventory;

		_items[lastItemIndex].recoverAllLives 			= newItemTemp.recoverAllLives;            
		_items[lastItemIndex].recoverLives 				= newItemTemp.recoverLives;
		_items[lastItemIndex].extraLives 				= newItemTemp.extraLives;

		_items[lastItemIndex].shieldQuantity            = newItemTemp.shieldQuantity;

		_items[lastItemIndex].reloadWeapon 				= newItemTemp.reloadWeapon;
		_items[lastItemIndex].reloadImmediateQuantity 	= newItemTemp.reloadImmediateQuantity;
		_items[lastItemIndex].extraAmmoPercentage		= newItemTemp.extraAmmoPercentage;

		_items[lastItemIndex].multiplierCash			= newItemTemp.multiplierCash;
		_items[lastItemIndex].multiplierXP				= newItemTemp.multiplierXP;
		_items[lastItemIndex].HighlightItem				= newItemTemp.HighlightItem;
		_items[lastItemIndex].useOnHighlight			= newItemTemp.useOnHighlight;
		_items[lastItemIndex].UseItem					= newItemTemp.UseItem;
		_items[lastItemIndex].spendType					= newItemTemp.spendType;

		_items[lastItemIndex].damagedItem			    = newItemTemp.damagedItem;
		_items[lastItemIndex].damagedItemOfKey		    = newItemTemp.damagedItemOfKey;
		_items[lastItemIndex].damagedItemOfIndex		= newItemTemp.damagedItemOfIndex;
		_items[lastItemIndex].description				= newItemTemp.description;

		_items[lastItemIndex].priceNormalInHex          = newItemTemp.priceNormalInHex;
		_items[lastItemIndex].pricePremiumInHex         = newItemTemp.pricePremiumInHex;

		// Localization
		_items[lastItemIndex].name						= LanguagesController.GetValue(_items[lastItemIndex].tagName);
		_items[lastItemIndex].description				= LanguagesController.GetValue(_items[lastItemIndex].tagDescription);
    }

    ItemsDatabase _idb;
    /// <summary>
    /// Loaded from Resources on first access and reused after.
    /// </summary>
    public ItemsDatabase ItemsDatabase
    {
        get
        {
            if (_idb == null)
            {
                _idb = Resources.Load<ItemsDatabase>("ItemsDatabase");
            }
            return _idb;
        }
    }
    int _itemsCount = 0;
	/// <summary>
	/// A count of 0 is read as not yet computed, so it is recalculated until items exist.
	/// ClearDamagedItems resets it to 0.
	/// </summary>
	public int itemsCount
	{
		get
		{
			if (_itemsCount == 0)
			{
				SetItems();
				_itemsCount = _items.Count;
			}
			return _itemsCount;
		}
	}

	List<ItemsProperties> _itemSlots;
	/// <summary>
	/// Built once from the slot keys, with an empty or unknown key mapping to the empty item.
	/// EquipItemOnSlot does not rebuild it; assigning null makes the next read rebuild.
	/// </summary>
	public List<ItemsProperties> itemSlots
	{
		get
		{
			if (_itemSlots == null)
			{
				_itemSlots = new List<ItemsProperties>();

				for (int i = 0; i < maxSlots; i++)
				{
					_itemSlots.Add(GetItem(GetItemKeyEquippedOnSlot(i)));
				}
			}

			return _itemSlots;
		}
		set
		{
			_itemSlots = value;
		}
	}

	int itemsQuantityEquippedTemp;
	/// <summary>
	/// Counts slots whose stored key equals the item's key, looping on the shared counter i.
	/// </summary>
	public int GetItemQuantityEquipped(ItemsProperties newItem)
	{
		itemsQuantityEquippedTemp = 0;
		for (i = 0; i < maxSlots; i++)
		{
			if (newItem.key == PlayerPrefsEncrypted.GetString("PLR_Slot_" + i.ToString()))
				itemsQuantityEquippedTemp++;
		}
		return itemsQuantityEquippedTemp;
	}
	/// <summary>
	/// Only the slot key is stored; icons and ammo info refresh when the menu UI exists.
	/// </summary>
	public void EquipItemOnSlot(ItemsProperties newItem, int newSlotIndex)
	{
		PlayerPrefsEncrypted.SetString("PLR_Slot_" + newSlotIndex.ToString(), newItem.key);

		if (MasterController.instance.MenuUIController)
        {
            MasterController.instance.MenuUIController.UpdateInventoryIcons();
            MasterController.instance.MenuUIController.UpdateAmmoInfo();
        }
	}
	public string GetItemKeyEquippedOnSlot(int newSlotIndex)
	{
		return PlayerPrefsEncrypted.GetString("PLR_Slot_" + newSlotIndex.ToString(), string.Empty);
	}

    /// <summary>
    /// Linear search by key that returns null for an empty slot or unknown key, unlike GetItem,
    /// which returns the empty item.
    /// </summary>
    public ItemsProperties GetItemEquippedOnSlot(int newSlotIndex)
    {
        int size = items.Count;

        for (int i = 0; i < size; i++)
        {
            if (items.Count <= i)
            {
                return null;
            }
            else if (items[i].key == PlayerPrefsEncrypted.GetString("PLR_Slot_" + newSlotIndex.ToString(), string.Empty))
            {
                return items[i];
            }
        }
        return null;
    }

	/// <summary>
	/// Uses the item's index field as the position in the saved items list, returning 0 when that
	/// is past the end.
	/// </summary>
	public int GetItemQuantityOnInventory(ItemsProperties newItem)
	{
		if(SavedDataController.instance.saveDataOnJson.items.Count > newItem.index)
			return SavedDataController.instance.saveDataOnJson.items[newItem.index].quantity;
		return 0;
	}

	public void GainItemQuantityOnInventory(ItemsProperties newItem)
	{
		GainItemQuantityOnInventory(newItem, 1);
	}

	public void GainItemQuantityOnInventory(ItemsProperties newItem, int newQuantity)
	{
		SetItemQuantityOnInventory(newItem, GetItemQuantityOnInventory(newItem) + newQuantity);
	}

	/// <summary>
	/// Never lowers a quantity below 0; at 0 it does nothing.
	/// </summary>
	public void LoseItemQuantityOnInventory(ItemsProperties newItem)
	{
		if (GetItemQuantityOnInventory(newItem) > 0)
			SetItemQuantityOnInventory(newItem, GetItemQuantityOnInventory(newItem) - 1);
	}

	/// <summary>
	/// Writes in memory without saving or bounds checks.
	/// </summary>
	public void SetItemQuantityOnInventory(ItemsProperties newItem, int newQuantity)
	{
		SavedDataController.instance.saveDataOnJson.items[newItem.index].quantity = newQuantity;
	}

	/// <summary>
	/// Goes through the key, so the first item with that key is returned.
	/// </summary>
	public ItemsProperties GetItem(int newItemIndex)
	{
		return GetItem(items[newItemIndex].key);
	}
	/// <summary>
	/// Linear search by key; no match returns the database's empty item rather than null.
	/// </summary>
	public ItemsProperties GetItem(string newItemKey)
	{
		for (int i = 0; i < itemsCount; i++)
		{
			if (items[i].key == newItemKey)
				return items[i];
		}
        return ItemsDatabase.GetEmptyItem();
	}

	/// <summary>
	/// Both the empty string and the empty item's key count as no item.
	/// </summary>
	public bool IsAValidItem(string newItemKey)
	{
		if (newItemKey == ItemsDatabase.GetEmptyItem().key || newItemKey == string.Empty)
			return false;
		return true;
	}

	/// <summary>
	/// Returns 0 when no key matches, which looks the same as a real match at position 0.
	/// </summary>
	public int GetItemIndexFromSorted(int newIndexSorted)
	{
		for (k = 0; k < itemsCount; k++)
		{
			if (itemsSortedByPrice[newIndexSorted].key == items[k].key)
				return k;
		}
		return 0;
	}

	public int GetItemSortedFromIndex(int newIndex)
	{
		for (k = 0; k < itemsCount; k++)
		{
			if (items[newIndex].key == itemsSortedByPrice[k].key)
				return k;
		}
		return 0;
	}

	/// <summary>
	/// Removes damaged items the player no longer owns from saved data, the database and the cache.
	/// Then it saves, renumbers database indexes and empties every cache so the next access
	/// rebuilds with the new indexes.
	/// </summary>
	public void ClearDamagedItems()
	{
		List<int> indexToRemove = new List<int>();

		// Bounded by _items as it stands: if the cache is still empty, nothing is removed.
		for (int i = 0; i < _items.Count; i++)
		{
			if (items[i].damagedItem && GetItemQuantityOnInventory(items[i]) == 0)
			{
				indexToRemove.Add(i);
			}
		}

		// Walks positions from last to first so earlier recorded positions stay valid after each
		// removal.
		for (int i = indexToRemove.Count - 1; i >= 0; i--)
		{
			SavedDataController.instance.saveDataOnJson.items.RemoveAt(items[indexToRemove[i]].index);
			ItemsDatabase.RemoveItem(items[indexToRemove[i]].index);
			items.RemoveAt(indexToRemove[i]);
		}

		// salva o item removido
		SavedDataController.instance.SaveGameData();

		if(ItemsDatabase != null)
			ItemsDatabase.ResetIndexes();

		_items.Clear();
        _itemsSortedByPrice.Clear();
		_itemsCount = 0;
	}

	bool dataChangedTemp;
	/// <summary>
	/// Moves legacy "INV_item[n]" quantities for n = 0..protectedRange into saved data, but only
	/// where the saved quantity is 0. Each legacy key is deleted whether or not it was copied.
	/// Saves once if anything changed.
	/// </summary>
	void ItemsQuantityOldToNew()
	{
		dataChangedTemp = false;

		for (int i = 0; i < ItemsDatabase.protectedRange + 1; i++)
		{
			string quantityText = "INV_item[" + i + "]";
			if (PlayerPrefs.HasKey(quantityText))
			{
				// Saved data needs at least protectedRange + 1 item entries for this read.
				if(SavedDataController.instance.saveDataOnJson.items[i].quantity == 0)
				{
					SavedDataController.instance.saveDataOnJson.items[i].quantity = PlayerPrefs.GetInt(quantityText, 0);
					dataChangedTemp = true;
				}
				PlayerPrefs.DeleteKey(quantityText);				
			}
		}
		
		if (dataChangedTemp)
		{
			SavedDataController.instance.SaveGameData();
			dataChangedTemp = false;
		}
	}



    CurrenciesDatabase _cdb;
    /// <summary>
    /// Loaded from Resources on first access and reused after.
    /// </summary>
    public CurrenciesDatabase CurrenciesDatabase
    {
        get    {
            if (_cdb == null)
                _cdb = Resources.Load<CurrenciesDatabase>("CurrenciesDatabase");
            return _cdb;
        }
    }

    ItemsProperties itemTemp;
    int itensBoughtQuantity;



    /// PACKS DATABASE
    PacksProperties _rewardedPackKeyTemp;
    /// <summary>
    /// The pack last passed to PacksDatabaseHighlight, cleared again by
    /// PacksDatabaseRewardHighlighted.
    /// </summary>
    public PacksProperties rewardedPackKeyTemp { get { return _rewardedPackKeyTemp; } }

    PacksDatabase _pdb;
    /// <summary>
    /// Loaded from Resources on first access and reused after.
    /// </summary>
    public PacksDatabase packsDatabase
    {
        get
        {
            if (_pdb == null)
            {
                _pdb = Resources.Load<PacksDatabase>("PacksDatabase");
            }
            return _pdb;
        }
    }

    public bool IsEquippablesTempListSet()
    {
        if (equippablesTempList.Count > 0)
            return true;

        return false;
    }

    public void PacksDatabaseHighlight(string rewardedPackKey, bool showPopUp)
    {
        PacksDatabaseHighlight(packsDatabase.GetPack(rewardedPackKey), showPopUp);
    }

    /// <summary>
    /// Prepares a pack for display without granting it: element keys are resolved as items first,
    /// then as currencies, and other keys are skipped. Each entry is copied into a pop-up list with
    /// items before currencies. PacksDatabaseRewardHighlighted grants this list later.
    /// </summary>
    public void PacksDatabaseHighlight(PacksProperties rewardedPack, bool showPopUp)
    {
        _rewardedPackKeyTemp = rewardedPack;

        ipTempList.Clear();
		cpTempList.Clear();
		equippablesTempList.Clear();

        // gets all equippables from packs
        for (int i = 0; i < rewardedPack.elements.Count; i++)
        {
            if (packsDatabase.GetEquippable<ItemsProperties>(rewardedPack.elements[i].equippableKey) != null)
            {
                ipTempList.Add(packsDatabase.GetEquippable<ItemsProperties>(rewardedPack.elements[i].equippableKey));
                // The quantity and type are written onto the object returned by GetEquippable.
                ipTempList[ipTempList.Count - 1].quantityTemp = rewardedPack.elements[i].quantity;
                ipTempList[ipTempList.Count - 1].equippableType = rewardedPack.elements[i].equippableType;
            }
            else if (packsDatabase.GetEquippable<CurrenciesProperties>(rewardedPack.elements[i].equippableKey) != null)
            {
                cpTempList.Add(packsDatabase.GetEquippable<CurrenciesProperties>(rewardedPack.elements[i].equippableKey));
                cpTempList[cpTempList.Count - 1].quantityTemp = rewardedPack.elements[i].quantity;
                cpTempList[cpTempList.Count - 1].equippableType = rewardedPack.elements[i].equippableType;
            }
        }

        // The list was just cleared, so copying starts at position 0.
        int currentEquippablesTempIndex = equippablesTempList.Count;

        // copy the itens infos to pop up show
        for (int i = 0; i < ipTempList.Count; i++)
        {
            equippablesTempList.Add(new StandardEquippableProperties());
            equippablesTempList[currentEquippablesTempIndex].index = ipTempList[i].index;
            equippablesTempList[currentEquippablesTempIndex].name = ipTempList[i].name;
            equippablesTempList[currentEquippablesTempIndex].tagName = ipTempList[i].tagName;
            equippablesTempList[currentEquippablesTempIndex].maxOnInventory = ipTempList[i].maxOnInventory;
            equippablesTempList[currentEquippablesTempIndex].quantityTemp = ipTempList[i].quantityTemp;
            equippablesTempList[currentEquippablesTempIndex].equippableType = ipTempList[i].equippableType;

            currentEquippablesTempIndex++;
        }
        currentEquippablesTempIndex = equippablesTempList.Count;
        for (int i = 0; i < cpTempList.Count; i++)
        {
            equippablesTempList.Add(new StandardEquippableProperties());
            equippablesTempList[currentEquippablesTempIndex].index = cpTempList[i].index;
            equippablesTempList[currentEquippablesTempIndex].name = cpTempList[i].name;
            equippablesTempList[currentEquippablesTempIndex].tagName = cpTempList[i].tagName;
            equippablesTempList[currentEquippablesTempIndex].maxOnInventory = cpTempList[i].maxOnInventory;
            equippablesTempList[currentEquippablesTempIndex].quantityTemp = cpTempList[i].quantityTemp;
            equippablesTempList[currentEquippablesTempIndex].equippableType = cpTempList[i].equippableType;

            currentEquippablesTempIndex++;
        }

        if (showPopUp && MenuManager.instance)
            MenuManager.instance.ShowReceivedEquippablePopUp(equippablesTempList);
    }

    /// <summary>
    /// Grants every prepared entry, saving after each one, shows the pop-up and then clears the
    /// prepared state. Without a prior highlight the list is empty and nothing happens.
    /// </summary>
    public void PacksDatabaseRewardHighlighted()
    {
        // apply gains based on PacksProperties        
        for (int i = 0; i < equippablesTempList.Count; i++)
        {
            SetRewardPlayerPrefs(equippablesTempList[i].equippableType, equippablesTempList[i].index, equippablesTempList[i].quantityTemp, equippablesTempList[i].maxOnInventory);
        }

        if (equippablesTempList.Count > 0 && MenuManager.instance)
        {
            MenuManager.instance.ShowReceivedEquippablePopUp(equippablesTempList);
        }

        equippablesTempList.Clear();
        _rewardedPackKeyTemp = null;
    }

    public void PacksDatabaseReward(string rewardedPackKey)
    {        
        PacksDatabaseReward(packsDatabase.GetPack(rewardedPackKey));
    }    

	/// <summary>
	/// Grants a pack directly and shows a pop-up. Entries with maxOnInventory above 0 are clamped,
	/// others are unbounded. Example: own 2, max 3, gain 5 gives 3. Currency amounts skip
	/// SetCurrencyQuantity, so its token cap and top-bar refresh do not apply. Each element key
	/// must resolve for its declared type.
	/// </summary>
	public void PacksDatabaseReward(PacksProperties rewardedPack)
	{
		// apply gains based on PacksProperties        
		List<StandardEquippableProperties> temp = new List<StandardEquippableProperties>();

		for (int i = 0; i < rewardedPack.elements.Count; i++)
		{
			switch (rewardedPack.elements[i].equippableType)
			{
				case (PacksPropertiesElement.EquippableType.Item):
					ItemsProperties temp1 = packsDatabase.GetEquippable<ItemsProperties>(rewardedPack.elements[i].equippableKey);

					if (temp1.maxOnInventory > 0)
						SavedDataController.instance.saveDataOnJson.items[temp1.index].quantity = Mathf.Clamp(SavedDataController.instance.saveDataOnJson.items[temp1.index].quantity + rewardedPack.elements[i].quantity, 0, temp1.maxOnInventory);
					else
						SavedDataController.instance.saveDataOnJson.items[temp1.index].quantity += rewardedPack.elements[i].quantity;

					// The pop-up entry is the same object as the database entry, cast to its base
					// type, so quantityTemp is written onto it.
					temp.Add((StandardEquippableProperties)temp1);
					temp[temp.Count - 1].quantityTemp = rewardedPack.elements[i].quantity;
					break;
				case (PacksPropertiesElement.EquippableType.Currency):
					CurrenciesProperties temp2 = packsDatabase.GetEquippable<CurrenciesProperties>(rewardedPack.elements[i].equippableKey);

					if (temp2.maxOnInventory > 0)
						SavedDataController.instance.saveDataOnJson.currencies[temp2.index].quantity = Mathf.Clamp(SavedDataController.instance.saveDataOnJson.currencies[temp2.index].quantity + rewardedPack.elements[i].quantity, 0, temp2.maxOnInventory);
					else
						SavedDataController.instance.saveDataOnJson.currencies[temp2.index].quantity += rewardedPack.elements[i].quantity;

					temp.Add((StandardEquippableProperties)temp2);
					temp[temp.Count - 1].quantityTemp = rewardedPack.elements[i].quantity;
					
					break;
			}
		}

		if (MenuManager.instance)
			MenuManager.instance.ShowReceivedEquippablePopUp(temp);

		// One save after all elements are applied.
		SavedDataController.instance.SaveGameData();
	}

    /// <summary>
    /// Applies one prepared entry to the saved items or currencies list by index, with the same
    /// clamp rule as PacksDatabaseReward, and saves each time.
    /// </summary>
    private void SetRewardPlayerPrefs(PacksPropertiesElement.EquippableType typeTemp, int indexTemp, int quantityTemp, int maxOnInventoryTemp)
    {
        switch (typeTemp)
        {
            case (PacksPropertiesElement.EquippableType.Item):
                if (maxOnInventoryTemp > 0)
                    SavedDataController.instance.saveDataOnJson.items[indexTemp].quantity = Mathf.Clamp(SavedDataController.instance.saveDataOnJson.items[indexTemp].quantity + quantityTemp, 0, maxOnInventoryTemp);
                else
                    SavedDataController.instance.saveDataOnJson.items[indexTemp].quantity += quantityTemp;
                break;
            case (PacksPropertiesElement.EquippableType.Currency):
                if (maxOnInventoryTemp > 0)
                    SavedDataController.instance.saveDataOnJson.currencies[indexTemp].quantity = Mathf.Clamp(SavedDataController.instance.saveDataOnJson.currencies[indexTemp].quantity + quantityTemp, 0, maxOnInventoryTemp);
                else
                    SavedDataController.instance.saveDataOnJson.currencies[indexTemp].quantity += quantityTemp;                
                break;
        }

        SavedDataController.instance.SaveGameData();
    }


	// new ItemQuantity manager
	List<int> itemsQuantityTemp = new List<int>();

	/// <summary>
	/// Keys of the items in use, with duplicates allowed; CountEquippedItems counts them and
	/// GetWeightOfEquipped sums their weights.
	/// </summary>
	public List<string> equippedItems = new List<string>();

	// to compare the equipped items
	List<ItemsProperties> ipTempList = new List<ItemsProperties>();
	/// <summary>
	/// Scratch lists filled by PacksDatabaseHighlight and cleared at its start.
	/// </summary>
	List<CurrenciesProperties> cpTempList = new List<CurrenciesProperties>();
	/// <summary>
	/// Entries prepared for display and later granted by PacksDatabaseRewardHighlighted;
	/// IsEquippablesTempListSet tests whether it holds any.
	/// </summary>
	List<StandardEquippableProperties> equippablesTempList = new List<StandardEquippableProperties>();


    /// <summary>
    /// Method to add a item to the list of equipped items added on the game.
    /// </summary>
    public void AddEquippedItem(string newItemKey)
	{
		equippedItems.Add(newItemKey);
	}

    /// <summary>
    /// Method to remove the item of the list of equipped items used on the scene.
    /// </summary>
	public void RemoveEquippedItem(string newItemKey)
	{
		// List.Remove drops only the first matching key, so one call releases one copy.
		equippedItems.Remove(newItemKey);
	}

    /// <summary>
    /// Check if an item is available to be used on a mission.
    /// </summary>
	public bool CheckAvailabilityEquippedItem(string newItemKey)
	{
		// A unique item is refused once a copy is equipped; otherwise the answer is true while
		// equipped copies stay below the owned quantity. Example: own 2 with 2 equipped gives
		// false.
		int itemQuantityTemp = CountEquippedItems(newItemKey);
		ItemsProperties newItem = GetItem(newItemKey);

		if (itemQuantityTemp >= 1)
			if (newItem.uniqueInBackpack)
				return false;

        if (itemQuantityTemp < SavedDataController.instance.saveDataOnJson.items[newItem.index].quantity)
            return true;
        return false;
    }
	
    /// <summary>
    /// Check how many times an item was added on the equipped items list.
    /// </summary>
	public int CountEquippedItems(string newItemKey)
	{
		// Counts exact key matches in equippedItems; an absent key gives 0.
		int countTemp = 0;

		for (int i = 0;i < equippedItems.Count;i++)
		{
			if (equippedItems[i]== newItemKey)
				countTemp++;
		}		
		return countTemp;
	}

    /// <summary>
    /// Return the equipped item of the list.
    /// </summary>
	public ItemsProperties GetEquippedItem(int newItemIndex)
	{
		// An index past the end returns the first entry of items instead of null.
		if (equippedItems.Count > newItemIndex)
			return GetItem(equippedItems[newItemIndex]);
		else
			return items[0];
	}
}
