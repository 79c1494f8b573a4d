/*
 * MenuManager is the single entry point that menu buttons and screens call. Most of its methods
 * forward to other singletons: inventory, player level, guns, store, saved data, user config,
 * sound, ads and text. Screen updates go to a MissionSelectionScreenController that is looked up
 * lazily in the loaded scene. Purchases take two steps: a public method opens a confirmation
 * pop-up and passes the matching "Procedure" method as its callback, and that callback spends
 * currency, updates the save data, saves and refreshes the UI. The equipped weapon slots are
 * stored as raw weapon indices in encrypted player prefs, and they count as equipped only while
 * the save data marks that weapon as bought.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using GooglePlayGames;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace DraveZo
{
	/// <summary>
	/// The class keeps very little state of its own: the static instance, the cached scene
	/// controller, the lazily created pop-ups and the credits database. Everything else is read
	/// from other singletons at the moment of the call.
	/// </summary>
	public class MenuManager: MonoBehaviour
	{
        /// <summary>
        /// Cached credits asset. It stays null until GetCredits first loads it from Resources.
        /// </summary>
        private CreditsDatabase _creditsDatabase;

        /// <summary>
        /// Backing field for the lazy scene lookup below. It is not assigned anywhere else in this
        /// class.
        /// </summary>
        private MissionSelectionScreenController _missionSelectionScreenController;
        /// <summary>
        /// Resolves the controller on first use and after it is destroyed. Unity's overloaded ==
        /// treats a destroyed object as null, so the search runs again after a scene change.
        /// FindObjectOfType returns null when no such component is active, and the search then
        /// repeats on the next access. Any caller that dereferences the result needs the mission
        /// selection screen to be loaded.
        /// </summary>
        private MissionSelectionScreenController missionSelectionScreenController
        {
            get
            {
                if (_missionSelectionScreenController == null)
                {
                    _missionSelectionScreenController = GameObject.FindObjectOfType<MissionSelectionScreenController>();
                }
                return _missionSelectionScreenController;
            }
        }

        #region POP UPS

        #region REUSABLE CONFIRMATION

        /// <summary>
        /// Lazily created pop-up instance. It is created on first access, and again whenever the
        /// previous copy has been destroyed, because Unity's == reports destroyed objects as null.
        /// </summary>
        private ConfirmationPopUp _ConfirmationPopUp;
        /// <summary>
        /// Every confirmation flow in this class goes through this property, so a pop-up exists
        /// before SetPopUp is called on it.
        /// </summary>
        public ConfirmationPopUp ConfirmationPopUp
        {
            get
            {
                if (_ConfirmationPopUp == null)
                {
                    SetConfirmationPopUp();
                }
                return _ConfirmationPopUp;
            }
        }

        /// <summary>
        /// Loads the prefab by name from a Resources folder, spawns a copy and caches its
        /// ConfirmationPopUp component. The prefab must exist under exactly this name and must
        /// carry that component, or the cached field stays null.
        /// </summary>
        private void SetConfirmationPopUp()
        {
            GameObject tempGO = (GameObject)Resources.Load("ConfirmationPopUp", typeof(GameObject));
            GameObject tempButton = Instantiate(tempGO);
            _ConfirmationPopUp = tempButton.GetComponent<ConfirmationPopUp>();
        }

        /// <summary>
        /// Item-purchase variant of the pop-up, created lazily in the same way as the confirmation
        /// pop-up.
        /// </summary>
        private ItemConfirmationPopUp _ItemConfirmationPopUp;
        public ItemConfirmationPopUp ItemConfirmationPopUp
        {
            get
            {
                if (_ItemConfirmationPopUp == null)
                {
                    SetItemConfirmationPopUp();
                }
                return _ItemConfirmationPopUp;
            }
        }

        /// <summary>
        /// Spawns the "ItemConfirmationPopUp" prefab from Resources and keeps its component.
        /// </summary>
        private void SetItemConfirmationPopUp()
        {
            GameObject tempGO = (GameObject)Resources.Load("ItemConfirmationPopUp", typeof(GameObject));
            GameObject tempButton = Instantiate(tempGO);
            _ItemConfirmationPopUp = tempButton.GetComponent<ItemConfirmationPopUp>();
        }

        /// <summary>
        /// Panel that plays the bought-weapon presentation. It is created on first use by
        /// BuyWeaponAnimation.
        /// </summary>
        private MenuProductBoughtPanel _WeaponBoughtPanel;
        public MenuProductBoughtPanel WeaponBoughtPanel
        {
            get
            {
                if (_WeaponBoughtPanel == null)
                {
                    SetWeaponBoughtPanel();
                }
                return _WeaponBoughtPanel;
            }
        }

        /// <summary>
        /// Spawns the "WeaponBoughtPanel" prefab from Resources and keeps its
        /// MenuProductBoughtPanel component.
        /// </summary>
        private void SetWeaponBoughtPanel()
        {
            GameObject tempGO = (GameObject)Resources.Load("WeaponBoughtPanel", typeof(GameObject));
            GameObject tempButton = Instantiate(tempGO);
            _WeaponBoughtPanel = tempButton.GetComponent<MenuProductBoughtPanel>();
        }


        #endregion

        #region REUSABLE EQUIPPABLE
        /// <summary>
        /// Pop-up that lists received equippables after an item purchase. It is created lazily like
        /// the others.
        /// </summary>
        private MenuReceivedEquippablePopUp _ReceivedEquippablePopUp;
        public MenuReceivedEquippablePopUp ReceivedEquippablePopUp
        {
            get
            {
                if (_ReceivedEquippablePopUp == null)
                {
                    SetReceivedEquippablePopUp();
                }
                return _ReceivedEquippablePopUp;
            }
        }

        /// <summary>
        /// Spawns the "ReceivedEquippablePopUp" prefab from Resources and keeps its component.
        /// </summary>
        private void SetReceivedEquippablePopUp()
        {
            GameObject tempGO = (GameObject)Resources.Load("ReceivedEquippablePopUp", typeof(GameObject));
            GameObject tempButton = Instantiate(tempGO);
            _ReceivedEquippablePopUp = tempButton.GetComponent<MenuReceivedEquippablePopUp>();
        }
        #endregion
        #endregion

        /// <summary>
        /// Static access point used by other scripts. It is assigned in Awake, so it is null until
        /// this component has awoken, and if several MenuManagers exist the one that wakes last
        /// wins.
        /// </summary>
        public static MenuManager instance;

        /// <summary>
        /// Only registers the singleton. No other setup happens here, and all lookups are deferred
        /// until first use.
        /// </summary>
        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// ADS
        /// </summary>
        #region ADS
        public void AdsFreeCurrencyPremium()
        {
            // Looks up a pack by its key and hands it to AdsController to show a rewarded ad. This
            // method grants nothing itself.
            AdsController.instance.ShowRewardedAd(InventoryController.instance.packsDatabase.GetPack("IdbAPHlkMznh"));

        }
        /// <summary>
        /// Same flow as the free premium ad, but with the daily pack key.
        /// </summary>
        public void AdsDailyCurrencyPremium()
        {
            AdsController.instance.ShowRewardedAd(InventoryController.instance.packsDatabase.GetPack("4bciDx2W2zHN"));
        }
        /// <summary>
        /// Grants the pack directly through InventoryController with no ad involved.
        /// </summary>
        public void FreeDailyCurrencyPremium()
        {
            InventoryController.instance.PacksDatabaseReward("Yr44hEP5kSqP");
        }

        /// <summary>
        /// Reads the quantity of the first element of the daily ad pack for display. The pack must
        /// have at least one element, or the index throws.
        /// </summary>
        public int GetAdsDailyCurrencyPremiumQuantity()
        {
            return InventoryController.instance.packsDatabase.GetPack("4bciDx2W2zHN").elements[0].quantity;

        }
        /// <summary>
        /// Reads the first element's quantity of the free daily pack, with the same precondition of
        /// at least one element.
        /// </summary>
        public int GetFreeDailyCurrencyPremiumQuantity()
        {
            return InventoryController.instance.packsDatabase.GetPack("Yr44hEP5kSqP").elements[0].quantity;

        }


        #endregion

        /// <summary>
        /// CURRENCIES
        /// </summary>
        #region CURRENCIES
        public int GetNormalCurrencyAmount()
        {
            return InventoryController.instance.GetNormalCurrencyAmount();
        }

        public Sprite GetNormalCurrencyIcon()
        {
            // This class relies on a fixed slot order in the currencies array: slot 0 is read here
            // as the normal currency, slot 1 as premium and slot 2 as the token icon.
            return InventoryController.instance.CurrenciesDatabase.currencies[0].icon;
        }
        public int GetPremiumCurrencyAmount()
        {
            return InventoryController.instance.GetPremiumCurrencyAmount();
        }

        public Sprite GetPremiumCurrencyIcon()
        {
            // Slot 1 of the currencies array, read here as the premium currency icon.
            return InventoryController.instance.CurrenciesDatabase.currencies[1].icon;
        }
        #endregion

        /// <summary>
        /// TOKENS
        /// </summary>
        #region TOKENS
        public bool SpendToken()
        {
            // The game data is saved only when the inventory reports that a token was actually
            // spent. A failed spend leaves the save untouched and returns false.
            bool tokenSpent = InventoryController.instance.SpendToken();
            if (tokenSpent)
            {
                SavedDataController.instance.SaveGameData();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds tokens through the inventory. Nothing is saved here.
        /// </summary>
        public void RecoverTokens(int quantity)
        {
            InventoryController.instance.RecoverTokens(quantity);
        }
        public void Rate()
        {
            Application.OpenURL("market://details?id=com.Belvivex.GrandShooter");
        }

        /// <summary>
        /// Passes the flat recovery cost to the inventory, which performs the refill.
        /// </summary>
        public void RecoverAllTokensByCurrencyPremium()
        {
            InventoryController.instance.RecoverAllTokensByCurrencyPremium(GetTokensRecoveryCost());
        }

        /// <summary>
        /// This methods returns the cost for refilling all the tokens on your ticket.
        /// </summary>
        public int GetTokensRecoveryCost()
        {
            // The cost is a constant 10 no matter how many tokens are missing. For example,
            // refilling from 0 or from 4 costs the same.
            int TOKEN_COST = 10;
            return TOKEN_COST;
        }

        public int GetTokensAmount()
        {
            return InventoryController.instance.GetTokensQuantity();
        }

        public int GetTokensMax()
        {
            // The maximum comes from a static field, so it is available without an inventory
            // instance.
            return InventoryController.maxTokens;
        }

        public Sprite GetTokenIcon()
        {
            // Currency slot 2 is used for the token icon.
            return InventoryController.instance.CurrenciesDatabase.currencies[2].icon;
        }
        public float GetTokensFillAmount()
        {
            // Both operands are cast to float to avoid integer division. For example, 3 tokens of
            // a maximum of 5 gives 0.6. A maximum of 0 would give Infinity or NaN, not an
            // exception.
            return (float)GetTokensAmount() / (float)GetTokensMax();
        }

        public int GetTimeForNextToken()
        {
            // Returns the inventory's value unchanged. Units are whatever InventoryController
            // uses.
            return InventoryController.instance.GetTimeForNextToken();
        }

        public void OpenTokensPopUp()
        {
            // Opens the shared tokens pop-up owned by MasterController. PlayButton also uses it
            // when no tokens are left.
            MasterController.instance.MenuLevelTokensPopUp.OpenPopUp();
        }
        #endregion

        /// <summary>
        /// RANK
        /// </summary>
        #region RANK
        public int GetBountyAmount()
        {
            return InventoryController.instance.GetBountyQuantity();
        }

        public int GetStars()
        {
            return InventoryController.instance.GetPlayerTotalStars();
        }
        #endregion



        /// <summary>
        /// ADS TOKENS
        /// </summary>
        #region ADS TOKENS
        public void ShowRewardedAdToken()
        {
            // Rewarded ad for tokens. The pack key selects what AdsController receives.
            AdsController.instance.ShowRewardedAd(InventoryController.instance.packsDatabase.GetPack("dKp64ERzxKVw"));
        }
        #endregion


        public void RefreshTopBarValues()
        {
            // Needs the mission selection screen in the scene, because the lazy lookup yields null
            // otherwise.
            missionSelectionScreenController.RefreshTopBarValues();
        }

        #region LVL
        public int GetPlayerLife()
        {
            return InventoryController.instance.GetLives();
        }
        public int GetPlayerLevel()
        {
            return PlayerLevelController.instance.GetPlayerLevel();
        }

        public void SetPlayerXP(int xpValue)
        {
            InventoryController.instance.SetPlayerXP(xpValue);
        }

        public int GetCurrentPlayerXP()
        {
            return InventoryController.instance.GetPlayerXP();
        }

        public int GetInitialLevelXP()
        {
            // GetCurrentXPLimits returns a Vector2 whose x is read as the current level's starting
            // XP. The cast to int truncates any fraction.
            return (int)PlayerLevelController.instance.GetCurrentXPLimits().x;
        }
        public int GetFinalLevelXP()
        {
            // The y component is read as the XP at which the current level ends.
            return (int)PlayerLevelController.instance.GetCurrentXPLimits().y;
        }
        public float GetLevelBarFillAmount()
        {
            int initialLevelXP = GetInitialLevelXP();
            // Gives progress within the current level, not in total. For example, a start of 100,
            // an end of 300 and a current XP of 250 give 150 / 200 = 0.75. Equal start and end
            // values would divide by zero and give Infinity or NaN.
            float fillAmount = ((float)GetCurrentPlayerXP() - (float)initialLevelXP) / ((float)GetFinalLevelXP() - (float)initialLevelXP);
            // Only the upper end is clamped. XP below the level start still yields a negative
            // fill.
            fillAmount = fillAmount > 1.0f ? 1.0f : fillAmount;
            return fillAmount;
        }





        public RewardsDatabase GetRewardsDatabase()
        {
            return PlayerLevelController.instance.rewardsDatabase;
        }

        public List<RewardComponent> GetCurrentLevelRewards()
        {
            // Unlike the index-based lookups below, this passes the player level itself to the
            // rewards database.
            return GetRewardsDatabase().GetRewardComponents(GetPlayerLevel());
        }

        public Sprite GetCurrentLevelRewardIcon(int rewardIndex)
        {
            // Uses the current player level as the level argument.
            return GetRewardIcon(GetPlayerLevel(), rewardIndex);
        }

        public Sprite GetRewardIcon(int levelIndex, int rewardIndex)
        {
            // Reward tables are offset by two, so level 2 reads entry 0 and level 5 reads entry 3.
            // Any level below 2 gives a negative index and throws.
            string rewardKey = GetRewardsDatabase().levels[levelIndex - 2].rewards[rewardIndex].key;
            Sprite icon = null;
            // An empty or null key means the slot has no reward, and the method returns a null
            // icon.
            if (!string.IsNullOrEmpty(rewardKey))
            {
                // Icon lookup falls through in a fixed order: the item icon, then the currency
                // icon, then the database's fixed Life or Weight icons. Each step runs only when
                // the previous one found nothing.
                icon = InventoryController.instance.GetItem(rewardKey).icon;
                if (icon == null)
                {
                    icon = InventoryController.instance.CurrenciesDatabase.GetCurrencyIcon(rewardKey);
                    if (icon == null)
                    {
                        if (rewardKey == "Life")
                        {
                            icon = GetRewardsDatabase().lifeIcon;
                        }
                        // "Weight" is checked only after "Life" failed to set an icon. A key that
                        // matches none of these leaves the result null.
                        if (icon == null && rewardKey == "Weight")
                        {
                            icon = GetRewardsDatabase().weightIcon;
                        }
                    }
                }
            }
            return icon;
        }

        public string GetCurrentLevelRewardName(int rewardIndex)
        {
            return GetRewardName(GetPlayerLevel(), rewardIndex);
        }

        public string GetRewardName(int levelIndex, int rewardIndex)
        {
            // Uses the same offset of two as GetRewardIcon, so both methods must receive the same
            // level value to describe the same slot.
            string rewardKey = GetRewardsDatabase().levels[levelIndex - 2].rewards[rewardIndex].key;
            string rewardName = string.Empty;
            if (!string.IsNullOrEmpty(rewardKey))
            {
                // The name chain mirrors the icon chain: item name, then currency name, then the
                // fixed Life or Weight labels.
                rewardName = InventoryController.instance.GetItem(rewardKey).name;
                if (string.IsNullOrEmpty(rewardName))
                {
                    rewardName = InventoryController.instance.CurrenciesDatabase.GetCurrencyName(rewardKey);
                    if (string.IsNullOrEmpty(rewardName))
                    {
                        if (rewardKey == "Life")
                        {
                            // Life and Weight labels are only upper-cased. They do not go through
                            // TextController for translation.
                            rewardName = "Life".ToUpper();
                        }
                        if ((string.IsNullOrEmpty(rewardName)) && rewardKey == "Weight")
                        {
                            rewardName = "Weight".ToUpper();
                        }
                    }
                }
            }
            return rewardName;
        }

        public int GetCurrentLevelRewardValue(int rewardIndex)
        {
            return GetRewardValue(GetPlayerLevel(), rewardIndex);
        }

        public int GetRewardValue(int levelIndex, int rewardIndex)
        {
            // Returns the raw keyValue, which GainCurrentLevelRewardComponent uses as the amount
            // granted.
            return GetRewardsDatabase().levels[levelIndex - 2].rewards[rewardIndex].keyValue;
        }

        public void GainCurrentLevelRewardComponent(int rewardIndex)
        {
            // The offset of two is applied once here, so levelIndex is already the table position
            // used on the next lines.
            int levelIndex = GetPlayerLevel() - 2;
            string rewardKey = GetRewardsDatabase().levels[levelIndex].rewards[rewardIndex].key;
            int rewardValue = GetRewardsDatabase().levels[levelIndex].rewards[rewardIndex].keyValue;
            // An empty key grants nothing.
            if (!string.IsNullOrEmpty(rewardKey))
            {
                // An item counts as an item reward only when its index is greater than 0. A key
                // that resolves to index 0 falls through to the currency check.
                if (InventoryController.instance.GetItem(rewardKey).index > 0)
                {
                    InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.GetItem(rewardKey), rewardValue);
                    return;
                }
                // GetCurrencyIndex returns -1 for unknown keys. Index 0 is a valid currency here,
                // unlike index 0 for items.
                if (InventoryController.instance.CurrenciesDatabase.GetCurrencyIndex(rewardKey) > -1)
                {
                    InventoryController.instance.GainCurrency(InventoryController.instance.CurrenciesDatabase.GetCurrencyIndex(rewardKey), rewardValue);
                    return;
                }
                // Life is granted through its own inventory call. A "Weight" key, or any other
                // unmatched key, changes nothing in this method.
                if (rewardKey == "Life")
                {
                    InventoryController.instance.GainLife(rewardValue);
                    return;
                }
            }
        }

        public string GetCurrentLevelRewardKey(int rewardIndex)
        {
            // Uses the same offset of two into the rewards table as the methods above.
            return GetRewardsDatabase().levels[GetPlayerLevel() - 2].rewards[rewardIndex].key;
        }

        public float GetWeightOfEquipped()
        {
            return InventoryController.instance.GetWeightOfEquipped();
        }
        public float GetMaxWeight()
        {
            // The weight grade is indexed by the player level directly, with no offset of two. For
            // example, level 3 reads weightGrade[3].
            return PlayerLevelController.instance.weightGrade[GetPlayerLevel()];
        }

        public float GetMaxWeightDifference()
        {
            // Gives how much capacity the current level added over the previous one. For example,
            // weightGrade[3] = 20 and weightGrade[2] = 15 give 5. Level 0 would read index -1 and
            // throw.
            return PlayerLevelController.instance.weightGrade[GetPlayerLevel()] - PlayerLevelController.instance.weightGrade[GetPlayerLevel() -1];
        }

        public float GetWeightFillAmount()
        {
            // The result is not clamped, so an overloaded loadout returns more than 1.
            return GetWeightOfEquipped() / GetMaxWeight();
        }
        public float GetWeightExceededAmount()
        {
            // A positive result means over the limit and a negative one means spare capacity. The
            // AdjustWeight loops stop as soon as this is 0 or less.
            float weightExceeded = GetWeightOfEquipped() - GetMaxWeight();
            return weightExceeded;
        }
        public float GetWeightFree()
        {
            // The inverse of the exceeded amount. The refill loop in AdjustWeight compares item
            // weights against this value.
            return GetMaxWeight() - GetWeightOfEquipped();
        }

        /// <summary>
        /// Brings the equipped loadout under the weight limit by trying changes one at a time and
        /// stopping at the first one that fits. Each successful stop refreshes the equipment
        /// screen. When the artificialIntelligence level is active, items are stripped first and
        /// weapons cycled after. Otherwise special weapons are cycled first, then main weapons, and
        /// items are stripped last. SetMainWeapon and SetSpecialWeapon write the slot immediately,
        /// so the last candidate tried stays equipped.
        /// </summary>
        public void AdjustWeight()
        {
            // The count is captured once because RemoveLastEquippedItem shrinks the list. The
            // loops below therefore remove at most the number of items that were equipped at the
            // start.
            int equippedItemsCount = GetEquippedItemsCount();
            if (GetArtificialIntelligenceActive())
            {
                // Removes items from the end of the equipped list, checking the weight after each
                // removal.
                for (int i = 0; i< equippedItemsCount;i++)
                {
                    RemoveLastEquippedItem();
                    if (GetWeightExceededAmount() <= 0)
                    {
                        RefreshEquipmentScreen();
                        return;
                    }

                }
                // Walks bought special weapons from the highest raw index down, equipping each one
                // and checking the weight.
                for (int i = GetListOfSpecialWeaponsBought().Count - 1; i >= 0 ; i--)
                {
                    SetSpecialWeapon(GetListOfSpecialWeaponsBought()[i]);
                    if (GetWeightExceededAmount() <= 0)
                    {
                        RefreshEquipmentScreen();
                        return;
                    }

                }
                // Reached only when no bought special weapon fits. The special slot is cleared
                // before main weapons are tried.
                missionSelectionScreenController.UnequipSpecialWeaponAuto();
                // Walks bought main weapons from the highest raw index down, in the same way.
                for (int i = GetListOfMainWeaponsBought().Count - 1; i >= 0 ; i--)
                {
                    SetMainWeapon(GetListOfMainWeaponsBought()[i]);
                    if (GetWeightExceededAmount() <= 0)
                    {
                        RefreshEquipmentScreen();
                        return;
                    }

                }
                // Reached only when every phase above failed. If items are not locked, owned items
                // are then equipped again greedily.
                if (!GetItemsLocked())
                {
                    // j starts at 1, so the item at index 0 is never re-equipped. The inner loop
                    // makes one attempt per owned unit of the item.
                    for (int j = 1; j < GetTotalItemsCount(); j++)
                    {
                        for (int i = 0; i < GetItemQuantityBought(j); i++)
                        {
                            // The check is strict, and free weight is re-read on every attempt. An
                            // item that would fill the remaining capacity exactly is not added.
                            // For example, with 5 free, an item of weight 5 is skipped.
                            if (GetItemAvailability(GetItems(j).key) && GetItems(j).weight < GetWeightFree())
                            {
                                DebugOnEditor.Log("Equipping " + GetItems(j).name);
                                AddEquippedItemOnInventoryScreen(j);
                            }

                        }
                    }
                }
            }
            else
            {
                // Without artificialIntelligence, special weapons are cycled first, using the same
                // highest-index-first order.
                for (int i = GetListOfSpecialWeaponsBought().Count -1; i >= 0; i--)
                {
                    SetSpecialWeapon(GetListOfSpecialWeaponsBought()[i]);
                    if (GetWeightExceededAmount() <= 0)
                    {
                        RefreshEquipmentScreen();
                        return;
                    }

                }
                // Clears the special slot once no bought special weapon fits, then moves on to
                // main weapons.
                missionSelectionScreenController.UnequipSpecialWeaponAuto();
                for (int i = GetListOfMainWeaponsBought().Count-1; i >= 0; i--)
                {
                    SetMainWeapon(GetListOfMainWeaponsBought()[i]);
                    if (GetWeightExceededAmount() <= 0)
                    {
                        RefreshEquipmentScreen();
                        return;
                    }

                }
                // Items are removed last in this branch, using the count captured before any
                // change.
                for (int i = 0; i < equippedItemsCount; i++)
                {
                    RemoveLastEquippedItem();
                    if (GetWeightExceededAmount() <= 0)
                    {
                        RefreshEquipmentScreen();
                        return;
                    }

                }
            }
            // Reached when no phase brought the weight within the limit. The screen is still
            // refreshed to show whatever loadout remains.
            RefreshEquipmentScreen();

        }


        /// <summary>
        /// Proposes a main and special pair without writing anything: x is the main weapon index
        /// and y the special weapon index. If the current main is too heavy, it picks a lighter
        /// main first. The special weapon is then chosen from the weight left over. For example,
        /// with a maximum of 20 and a main of weight 12, the special list is scanned from its end
        /// for the first weapon weighing 8 or less.
        /// </summary>
        public Vector2 AjustWeightKeepMainWeapon()
        {
            // Both slots start from the currently equipped indices. A slot whose weapon is not
            // bought yields -1, and GetWeaponCurrentUpgrade would then index the guns list with
            // -1.
            Vector2 newWeaponIndexes = new Vector2(GetMainWeaponIndex(), GetSpecialWeaponIndex());
            float maxWeight = GetMaxWeight();
            float remainingWeight = 0;
            int weaponIndex = GetMainWeaponIndex();
            if (GetWeaponCurrentUpgrade(weaponIndex).weight > maxWeight)
            {
                // Scans the sorted list of bought main weapons from its end. If none fits, x keeps
                // the current main, but weaponIndex is left at the list's first entry and the
                // remaining weight below is measured against that weapon.
                for (int i = GetSortedListOfMainWeaponsBought().Count - 1; i >= 0; i--)
                {
                    weaponIndex = GetSortedListOfMainWeaponsBought()[i];
                    if (GetWeaponCurrentUpgrade(weaponIndex).weight <= maxWeight)
                    {
                        newWeaponIndexes.x = weaponIndex;
                        break;
                    }
                }
            }
            // The remaining capacity is based on whichever main weapon weaponIndex points to at
            // this point.
            remainingWeight = maxWeight - GetWeaponCurrentUpgrade(weaponIndex).weight;
            // The first special weapon from the end of the sorted list that fits the leftover
            // weight is returned immediately.
            for (int i = GetSortedListOfSpecialWeaponsBought().Count - 1; i >= 0; i--)
            {
                weaponIndex = GetSortedListOfSpecialWeaponsBought()[i];
                if (GetWeaponCurrentUpgrade(weaponIndex).weight <= remainingWeight)
                {
                    newWeaponIndexes.y = weaponIndex;
                    return newWeaponIndexes;
                }
            }
            // When no special weapon fits, y falls back to 0.
            newWeaponIndexes.y = 0;
            return newWeaponIndexes;
        }
        /// <summary>
        /// Mirror of AjustWeightKeepMainWeapon with the roles swapped: the special weapon is kept
        /// or replaced first, and the main weapon fills the remaining weight.
        /// </summary>
        public Vector2 AjustWeightKeepSpecialWeapon()
        {
            Vector2 newWeaponIndexes = new Vector2(GetMainWeaponIndex(), GetSpecialWeaponIndex());
            float maxWeight = GetMaxWeight();
            float remainingWeight = 0;
            int weaponIndex = GetSpecialWeaponIndex();
            if (GetWeaponCurrentUpgrade(weaponIndex).weight > maxWeight)
            {
                for (int i = GetSortedListOfSpecialWeaponsBought().Count - 1; i >= 0; i--)
                {
                    weaponIndex = GetSortedListOfSpecialWeaponsBought()[i];
                    // A replacement special weapon must fit under the maximum minus 1, while the
                    // current special is only compared to the maximum itself. For example, with a
                    // maximum of 20 a replacement weighing 20 is rejected but one weighing 19 is
                    // accepted.
                    if (GetWeaponCurrentUpgrade(weaponIndex).weight <= maxWeight-1)
                    {
                        newWeaponIndexes.y = weaponIndex;
                        break;
                    }
                }
            }
            // Remaining weight is measured against whichever special weapon weaponIndex ends on.
            // If no replacement was found, that is the sorted list's first entry.
            remainingWeight = maxWeight - GetWeaponCurrentUpgrade(weaponIndex).weight;
            for (int i = GetSortedListOfMainWeaponsBought().Count - 1; i >= 0; i--)
            {
                weaponIndex = GetSortedListOfMainWeaponsBought()[i];
                if (GetWeaponCurrentUpgrade(weaponIndex).weight <= remainingWeight)
                {
                    newWeaponIndexes.x = weaponIndex;
                    return newWeaponIndexes;
                }
            }
            // When no main weapon fits, x falls back to 0.
            newWeaponIndexes.x = 0;
            return newWeaponIndexes;
        }

        /// <summary>
        /// Every successful weight adjustment ends here. The screen controller updates the weight
        /// bar, weapons, avatar weapons and items, in that order.
        /// </summary>
        public void RefreshEquipmentScreen()
        {
            missionSelectionScreenController.WeightBarAnimation();
            missionSelectionScreenController.RefreshWeapons();
            missionSelectionScreenController.RefreshAvatarWeapons();
            missionSelectionScreenController.RefreshItems();

        }


        public SaveDataMissionProgress GetMissionsSave(string sceneFileName)
        {
            return PlayerLevelController.instance.GetMissionsSave(sceneFileName);
        }

        public int GetCurrentMissionStage(int chapterIndex, int actIndex)
        {
            return PlayerLevelController.instance.GetCurrentMissionStage(chapterIndex, actIndex);
        }

        public int GetPLRCurrentMissionStage(int chapterIndex, int actIndex)
        {
            return PlayerLevelController.instance.GetPLRCurrentMissionStage(chapterIndex, actIndex);
        }

        public void SetCurrentScene(string sceneFileName)
        {
            PlayerLevelController.instance.SetCurrentScene(sceneFileName);
        }

        public string GetCurrentScene()
        {
            // Calls GetCurrentScene_New on the level controller, not a method named
            // GetCurrentScene.
            return PlayerLevelController.instance.GetCurrentScene_New();
        }

        public MissionsDatabase GetMissionsDatabase()
        {
            return PlayerLevelController.instance.missionsDatabase;
        }

        public DateTime GetReleaseDate()
        {
            // Builds the date from three configured integers. An invalid combination, such as
            // month 13 or 31 February, makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            DateTime releaseDate = new DateTime(PlayerLevelController.instance.releaseYear, PlayerLevelController.instance.releaseMonth, PlayerLevelController.instance.releaseDay);
            return releaseDate;
        }

        public string GetReleaseSceneName()
        {
            return PlayerLevelController.instance.releaseMissionName;
        }

        public void ReleaseDateUpdate()
        {
            PlayerLevelController.instance.ReleaseDateUpdate();
        }

        public float GetReleaseVersion()
        {
            return PlayerLevelController.instance.releaseVersion;
        }

        public int GetActiveSceneRewardCash()
        {
            return PlayerLevelController.instance.GetActiveSceneRewardCash();
        }

        public int GetActiveSceneRewardXP()
        {
            return PlayerLevelController.instance.GetActiveSceneRewardXP();
        }

        public void NexMissionEvent()
        {

            // Forwards to the screen controller's next-mission click handler.
            missionSelectionScreenController.ClickEvent_NextMission();
        }
        #endregion

        #region Weapons

        public int GetMainWeaponIndex()
        {
            // The stored index defaults to 0 when the key is missing. GetWeaponBought indexes the
            // save data's guns list with it, so it must be in range.
            int currentMainWeaponIndex = PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex", 0);
            // A stored weapon that is not bought reads as -1, so callers must treat -1 as an empty
            // slot.
            currentMainWeaponIndex = !GetWeaponBought(currentMainWeaponIndex) ? -1 : currentMainWeaponIndex;
            return currentMainWeaponIndex;
        }

        public int GetSpecialWeaponIndex()
        {
            // Same rule for the special slot: it defaults to 0 and reads as -1 when that weapon is
            // not bought.
            int currentSpecialWeaponIndex = PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0);
            currentSpecialWeaponIndex = !GetWeaponBought(currentSpecialWeaponIndex) ? -1 : currentSpecialWeaponIndex;
            return currentSpecialWeaponIndex;
        }

        public int GetSpecialWeaponAmmo()
        {
            // Uses the equipped special weapon and its current upgrade level.
            WeaponUpgrades specialWeaponUpgrade = GetWeaponUpgrade(GetSpecialWeapon().weaponIndex, GetWeaponCurrentUpgradeIndex(GetSpecialWeapon().weaponIndex));
            // The result is one clip plus all reserve clips. For example, clipSize 5 and clips 3
            // give 5 + 15 = 20. GetSpecialWeaponTotalAmmo also adds item bonuses.
            return specialWeaponUpgrade.clipSize + (specialWeaponUpgrade.clipSize * specialWeaponUpgrade.clips);
        }


        public void SetMainWeapon(int weaponIndex)
        {
            // Writes the raw weapon index straight to encrypted prefs, with no bought or type
            // check. Purchase and adjustment code call this after their own checks.
            PlayerPrefsEncrypted.SetInt("PLR_mainWeaponIndex", weaponIndex);
        }
        public void SetSpecialWeapon(int weaponIndex)
        {
            PlayerPrefsEncrypted.SetInt("PLR_specialWeaponIndex", weaponIndex);
        }

        public bool GetMainWeaponLocked()
        {
            return missionSelectionScreenController.GetMainWeaponLocked();
        }

        public bool GetSpecialWeaponLocked()
        {
            return missionSelectionScreenController.GetSpecialWeaponLocked();
        }

        public void SetStartWithSpecialWeapon(bool newState)
        {
            // The flag is stored as an int, 1 or 0.
            int newStateInt = newState ? 1 : 0;
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", newStateInt);
        }
        public bool GetStartWithSpecialWeapon()
        {
            // Any stored value other than 1, including a missing key, reads as false.
            bool currentState = (PlayerPrefsEncrypted.GetInt("PLR_startWithSpecialWeapon",0) == 1) ? true : false;
            return currentState;
        }

        public void UnequipSpecialWeapon()
        {
            PlayerPrefs.DeleteKey("PLR_specialWeaponIndex");
        }




        public WeaponInventory GetMainWeapon()
        {
            // Uses GunsController's one-argument GetWeapon, the same call GetWeaponAndLoadModel
            // makes. GetSpecialWeapon goes through GetWeapon, which passes false.
            return GunsController.instance.GetWeapon(GetMainWeaponIndex());
        }

        public WeaponInventory GetSpecialWeapon()
        {
            return GetWeapon(GetSpecialWeaponIndex());
        }

        public WeaponInventory GetWeapon(int weaponIndex)
        {
            // Passes false as the second argument, unlike GetWeaponAndLoadModel, which uses the
            // one-argument overload.
            return GunsController.instance.GetWeapon(weaponIndex, false);
        }

        public WeaponInventory GetWeaponAndLoadModel(int weaponIndex)
        {
            return GunsController.instance.GetWeapon(weaponIndex);
        }
        public WeaponInventory GetWeaponSorted(int weaponIndex)
        {
            // Takes a position in GunsController's sorted order, not a raw weapon index.
            return GunsController.instance.GetWeaponSorted(weaponIndex);
        }

        public int GetWeaponSortedId(int weaponIndex)
        {
            return GunsController.instance.GetWeaponSortedId(weaponIndex);
        }

        public int GetWeaponIndexFromSorted(int weaponIndex)
        {
            // Converts a sorted position back to a raw weapon index. Save data and the bought
            // flags are keyed by raw indices.
            return GunsController.instance.GetWeaponIndexFromSorted(weaponIndex);
        }

        public Sprite GetWeaponIcon(int weaponIndex)
        {
            return GetWeapon(weaponIndex).weaponIcon;
        }

        public Sprite GetWeaponIconSorted(int weaponIndex)
        {
            return GetWeaponSorted(weaponIndex).weaponIcon;
        }

        public bool GetWeaponBought(int newIndex)
        {
            // Bought state lives in the JSON save, indexed by raw weapon index. The save's guns
            // list must line up with GunsController's inventory in both order and length.
            return SavedDataController.instance.saveDataOnJson.guns[newIndex].bought;
        }
        /// <summary>
        /// Counts bought weapons of both types. CheckWeaponBuyNotice compares this count against
        /// each weapon's requiredWeaponsNormalCurrency.
        /// </summary>
        public int GetWeaponsBoughtAmount()
        {
            int weaponsBought = 0;
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                if (GetWeaponBought(i))
                {
                    weaponsBought++;
                }
            }
            return weaponsBought;
        }

        public int GetMainWeaponBought()
        {
            int mainWeaponBought = 0;
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                // Counts only bought weapons whose type is Main.
                if (GetWeapon(i).weaponType == WeaponInventory.WeaponType.Main && GetWeaponBought(i))
                {
                    mainWeaponBought++;
                }
            }
            return mainWeaponBought;
        }

        public int GetSpecialWeaponBought()
        {
            int specialWeaponBought = 0;
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                // Counts only bought weapons whose type is Special.
                if (GetWeapon(i).weaponType == WeaponInventory.WeaponType.Special && GetWeaponBought(i))
                {
                    specialWeaponBought++;
                }
            }
            return specialWeaponBought;
        }

        /// <summary>
        /// Raw indices in ascending order. AdjustWeight walks this list from its end, so it tries
        /// the highest index first.
        /// </summary>
        public List<int> GetListOfMainWeaponsBought()
        {
            List<int> mainWeaponsBought = new List<int>();
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                if (GetWeapon(i).weaponType == WeaponInventory.WeaponType.Main && GetWeaponBought(i))
                {
                    mainWeaponsBought.Add(i);
                }
            }
            return mainWeaponsBought;
        }

        /// <summary>
        /// Same list as the main one but for Special weapons, also in ascending raw-index order.
        /// </summary>
        public List<int> GetListOfSpecialWeaponsBought()
        {
            List<int> specialWeaponsBought = new List<int>();
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                if (GetWeapon(i).weaponType == WeaponInventory.WeaponType.Special && GetWeaponBought(i))
                {
                    specialWeaponsBought.Add(i);
                }
            }
            return specialWeaponsBought;
        }

        public List<int> GetSortedListOfMainWeaponsBought()
        {
            List<int> mainWeaponsBought = new List<int>();
            int weaponSortedIndex = 0;
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                // Iterates positions in GunsController's sorted inventory and records each raw
                // index. The result follows the sorted order, not raw index order.
                weaponSortedIndex = GunsController.instance.weaponInventorySorted[i].weaponIndex;
                if (GetWeapon(weaponSortedIndex).weaponType == WeaponInventory.WeaponType.Main && GetWeaponBought(weaponSortedIndex))
                {
                    mainWeaponsBought.Add(weaponSortedIndex);
                }
            }
            return mainWeaponsBought;
        }

        /// <summary>
        /// Sorted-order counterpart for Special weapons. The two AjustWeight methods scan these
        /// sorted lists from their end.
        /// </summary>
        public List<int> GetSortedListOfSpecialWeaponsBought()
        {
            List<int> specialWeaponsBought = new List<int>();
            int weaponSortedIndex = 0;
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                weaponSortedIndex = GunsController.instance.weaponInventorySorted[i].weaponIndex;
                if (GetWeapon(weaponSortedIndex).weaponType == WeaponInventory.WeaponType.Special && GetWeaponBought(weaponSortedIndex))
                {
                    specialWeaponsBought.Add(weaponSortedIndex);
                }
            }
            return specialWeaponsBought;
        }
        /// <summary>
        /// Includes bought weapons of every type in sorted order, despite the local variable's
        /// name.
        /// </summary>
        public List<int> GetSortedListOfWeaponsBought()
        {
            List<int> specialWeaponsBought = new List<int>();
            int weaponSortedIndex = 0;
            for (int i = 0; i < GetTotalWeaponsCount(); i++)
            {
                weaponSortedIndex = GunsController.instance.weaponInventorySorted[i].weaponIndex;
                if (GetWeaponBought(weaponSortedIndex))
                {
                    specialWeaponsBought.Add(weaponSortedIndex);
                }
            }
            return specialWeaponsBought;
        }

        public List<int> GetSortedListOfWeapons()
        {
            return GunsController.instance.weaponInventorySortedIndex;
        }

        /// <summary>
        /// Picks the upgrade entry matching the saved upgrade index, which is zero-based.
        /// </summary>
        public WeaponUpgrades GetWeaponCurrentUpgrade(int weaponIndex)
        {
            // GetWeaponUpgrade reads through GunsController's one-argument GetWeapon, while this
            // method reads through GetWeapon here, which passes false.
            return GetWeapon(weaponIndex).WeaponUpgrades[GetWeaponCurrentUpgradeIndex(weaponIndex)];
        }
        public WeaponUpgrades GetWeaponUpgrade(int weaponIndex, int upgradeIndex)
        {
            return GunsController.instance.GetWeapon(weaponIndex).WeaponUpgrades[upgradeIndex];
        }
        public int GetWeaponCurrentUpgradeIndex(int weaponIndex)
        {
            // currentUpgrade is zero-based, so a weapon at its base upgrade reads 0.
            return SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade;
        }
        public int GetWeaponUpgradesBought(int weaponIndex)
        {
            // Converts the zero-based upgrade index to a count. For example, 0 gives 1.
            return GetWeaponCurrentUpgradeIndex(weaponIndex) + 1;
        }

        public int GetWeaponTotalUpgrades(int weaponIndex)
        {

            // Total number of upgrade entries. The upgrade procedures compare the next zero-based
            // index against this value.
            return GunsController.instance.GetWeapon(weaponIndex).WeaponUpgrades.Count;
        }

        public int GetTotalUpgradesBought()
        {
            int i, n = GetTotalWeaponsCount(), totalUpgradesBought = 0;
            for (i = 0; i < n; i++)
            {
                // Adds the zero-based indices, so base upgrades contribute nothing. For example,
                // weapons at upgrades 0, 2 and 1 give 3. CheckWeaponBuyNotice compares this sum
                // against requiredUpgrades.
                totalUpgradesBought += GetWeaponCurrentUpgradeIndex(i);
            }

            return totalUpgradesBought;
        }

        public int GetWeaponCurrentLevel(int weaponIndex)
        {
            // Same value as GetWeaponUpgradesBought, read straight from the save data.
            return SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade + 1;
        }

        public int GetWeaponMaxLevel(int weaponIndex)
        {

            return GunsController.instance.GetWeapon(weaponIndex).WeaponUpgrades.Count;
        }

        public WeaponSkins GetWeaponCurrentSkin(int weaponIndex)
        {
            // Resolves the saved skin index against the weapon's Skins collection.
            return GunsController.instance.GetWeapon(weaponIndex).Skins[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin];
        }
        public int GetWeaponCurrentSkinIndex(int weaponIndex)
        {
            return SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin;
        }

        public WeaponSkins GetWeaponSkin(int weaponIndex, int skinIndex)
        {
            return GunsController.instance.GetWeapon(weaponIndex).Skins[skinIndex];
        }

        public int GetSpecialWeaponTotalAmmo()
        {
            // Going by what the code reads, mainPropertyValue holds the clip count and
            // percentagePropertyValue holds the clip size.
            int mainPropertyValue = GetWeaponCurrentUpgrade(GetSpecialWeapon().weaponIndex).clips;
            int percentagePropertyValue = GetWeaponCurrentUpgrade(GetSpecialWeapon().weaponIndex).clipSize;
            // Base reserve ammo. For example, 3 clips of 10 give 30.
            int totalAmmo = mainPropertyValue * percentagePropertyValue;
            int bonusAmmo = 0;
            ItemsProperties currentItem = null;
            for (int i = 0; i < GetEquippedItems().Count; i++)
            {
                // Each equipped entry is looked up again by key, so duplicate equipped items each
                // add their own bonus.
                currentItem = InventoryController.instance.GetItem(GetEquippedItem(i).key);
                if (currentItem != null && currentItem.extraAmmoPercentage > 0)
                {
                    // The bonus is a percentage of the base reserve, and integer division
                    // truncates it per item. For example, 15% of 30 adds 4, not 4.5.
                    bonusAmmo += (totalAmmo * currentItem.extraAmmoPercentage) / 100;
                }
            }

            // The loaded clip is added on top of the reserve and bonuses. For example, 30 + 6 + 10
            // = 46 with one 20% item.
            totalAmmo += bonusAmmo + percentagePropertyValue;
            return totalAmmo;
        }

        public int GetMainWeaponsCount()
        {
            return GunsController.instance.CountMainOnWeaponInventory();
        }

        public int GetSpecialWeaponsCount()
        {
            return GunsController.instance.CountSpecialOnWeaponInventory();
        }

        public int GetTotalWeaponsCount()
        {
            // This length is the loop bound for every weapon scan in this class.
            return GunsController.instance.GetTotalInventoryLength();
        }

        #endregion

        #region ITEMS

        public bool GetItemsLocked()
        {
            return missionSelectionScreenController.GetItemsLocked();
        }

        public ItemsProperties GetItems(int itemIndex)
        {
            // Indexes the inventory's item array by position, not by key.
            return InventoryController.instance.items[itemIndex];
        }

        public ItemsProperties GetItem(string itemKey)
        {
            return InventoryController.instance.GetItem(itemKey);
        }

        public int GetItemQuantityBought(string itemKey)
        {
            // Resolves the key to the item's index, then reads the saved quantity at that index.
            return GetItemQuantityBought(GetItem(itemKey).index);
        }

        public int GetItemQuantityBought(int newIndex)
        {
            // The saved items list must share indices with the inventory's items.
            return SavedDataController.instance.saveDataOnJson.items[newIndex].quantity;
        }

        public List<string> GetEquippedItems()
        {
            // Returns the list of equipped item keys held by InventoryController.
            return InventoryController.instance.equippedItems;
        }

        public int GetEquippedItemsCount()
        {
            return InventoryController.instance.equippedItems.Count;

        }

        public int GetTotalItemsCount()
        {
            return InventoryController.instance.itemsCount;
        }

        public string GetEquippedItemKey(int newIndex)
        {
            return InventoryController.instance.equippedItems[newIndex];
        }

        public ItemsProperties GetEquippedItem(int newIndex)
        {
            return InventoryController.instance.GetEquippedItem(newIndex);
        }

        public void AddEquippedItemOnInventoryScreen(int itemIndex)
        {
            missionSelectionScreenController.ClickEvent_Inventory_Item_Add(itemIndex);
        }

        public void AddEquippedItem(string newItemKey)
        {
            InventoryController.instance.AddEquippedItem(newItemKey);
        }

        public void RemoveEquippedItem(string newItemKey)
        {
            InventoryController.instance.RemoveEquippedItem(newItemKey);
        }

        public void RemoveLastEquippedItem()
        {
            // Removes by the key of the last equipped entry. With an empty list the index is -1
            // and the List indexer throws ArgumentOutOfRangeException.
            InventoryController.instance.RemoveEquippedItem(GetEquippedItemKey(GetEquippedItemsCount() - 1));
            
        }

        public int GetItemEquippedCount(string itemKey)
        {
            return InventoryController.instance.CountEquippedItems(itemKey);
        }

        public bool GetItemAvailability(string itemKey)
        {
            // The inventory decides availability. The AdjustWeight refill loop uses this check
            // before adding another copy of an item.
            return InventoryController.instance.CheckAvailabilityEquippedItem(itemKey);
        }

        public int GetShieldQuantity()
        {
            int shieldQty = 0;
            for (int i = 0; i < GetEquippedItemsCount(); i++)
            {
                // Adds the shield amount of every equipped entry, so duplicates count multiple
                // times.
                shieldQty += GetEquippedItem(i).shieldQuantity;
            }
            return shieldQty;
        }

        public bool GetSkipWeightLimit()
        {
            // Any single equipped item with skipWeightLimit set is enough for PlayButton to skip
            // the weight check.
            for (int i = 0; i < GetEquippedItemsCount(); i++)
            {
                if (GetEquippedItem(i).skipWeightLimit)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        public int GetCurrentStage()
        {
            return InventoryController.instance.GetCurrentStage();
        }

        public int GetPlayerTotalStars()
        {
            return  InventoryController.instance.GetPlayerTotalStars();
        }

        #region STORE

        public bool NormalCurrencyIsEnough(int price)
        {
            // A price equal to the balance counts as enough. For example, a price of 100 with a
            // balance of 100 returns true.
            return price > GetNormalCurrencyAmount() ? false : true;
        }

        public bool PremiumCurrencyIsEnough(int price)
        {
            // Same comparison against the premium balance.
            return price > GetPremiumCurrencyAmount() ? false : true;
        }

        /// <summary>
        /// WEAPONS
        /// </summary>
        #region WEAPONS
        public void BuyWeaponNormalCurrency(int weaponIndex)
        {
            // The short overload always refreshes the store after a successful purchase.
            BuyWeaponNormalCurrency(weaponIndex, true);
        }
        public void BuyWeaponNormalCurrency(int weaponIndex, bool refreshStore)
        {
            WeaponInventory tempWeapon = GunsController.instance.GetWeapon(weaponIndex);
            // The message shows the weapon name and its normal price formatted with "n0", which
            // uses the current culture's group separators. The confirm callback receives both
            // weaponIndex and refreshStore.
            ConfirmationPopUp.SetPopUp(TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper),
                tempWeapon.Name.ToUpper() + " (" + tempWeapon.weaponPriceNormal.ToString("n0") + ")",
                BuyWeaponNormalCurrencyProcedure, weaponIndex, refreshStore);
        }

        /// <summary>
        /// Runs only after the player confirms. The currency type is set on StoreController before
        /// the purchase call.
        /// </summary>
        public void BuyWeaponNormalCurrencyProcedure(int weaponIndex, bool refreshStore)
        {
            StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Normal);
            // The store performs the spend and the bought-state change. Everything below runs only
            // when it reports success.
            if (StoreController.instance.BuyWeaponWithNormalCurrency(weaponIndex))
            {
                SoundController.instance.PlayCashRegister();
                // A new weapon is equipped in the slot that matches its type. The
                // start-with-special flag follows the type: false for Main and true for Special.
                if (GetWeapon(weaponIndex).weaponType == WeaponInventory.WeaponType.Main)
                {
                    SetMainWeapon(weaponIndex);
                    SetStartWithSpecialWeapon(false);
                }
                else
                {
                    SetSpecialWeapon(weaponIndex);
                    SetStartWithSpecialWeapon(true);
                }
                // Skipped when the caller passed false, such as a flow that is not showing the
                // store.
                if (refreshStore)
                {
                    missionSelectionScreenController.RefreshUIValues_Weapon(GunsController.instance.GetWeapon(weaponIndex));
                }
                // The gun-case presentation plays after the UI refresh.
                BuyWeaponAnimation(weaponIndex);
            }
        }

        public void BuyWeaponPremiumCurrency(int weaponIndex)
        {
            WeaponInventory tempWeapon = GunsController.instance.GetWeapon(weaponIndex);
            // Premium variant. The message shows the premium price, and the callback takes only
            // the weapon index.
            ConfirmationPopUp.SetPopUp(TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper), 
                tempWeapon.Name.ToUpper() + " (" + tempWeapon.weaponPricePremium.ToString("n0") + ")",
                BuyWeaponPremiumCurrencyProcedure, weaponIndex);
        }

        /// <summary>
        /// Same steps as the normal procedure, except the store UI is always refreshed.
        /// </summary>
        public void BuyWeaponPremiumCurrencyProcedure(int weaponIndex)
        {
            StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Premium);
            if (StoreController.instance.BuyWeaponWithPremiumCurrency(weaponIndex))
            {
                SoundController.instance.PlayCashRegister();
                if (GetWeapon(weaponIndex).weaponType == WeaponInventory.WeaponType.Main)
                {
                    SetMainWeapon(weaponIndex);
                    SetStartWithSpecialWeapon(false);
                }
                else
                {
                    SetSpecialWeapon(weaponIndex);
                    SetStartWithSpecialWeapon(true);
                }
                missionSelectionScreenController.RefreshUIValues_Weapon(GunsController.instance.GetWeapon(weaponIndex));
                BuyWeaponAnimation(weaponIndex);
            }
                
        }

        public void BuyWeaponAnimation(int weaponIndex)
        {
            // The mission selection view is turned off before the gun case is shown.
            MissionSelectActive(false);
            WeaponBoughtPanel.ShowGunCase(weaponIndex);
        }

        public void MissionSelectActive(bool newState)
        {
            missionSelectionScreenController.MissionSelectActive(newState);
        }

        public void BuyWeaponUpgradeNormalCurrency(int weaponIndex)
        {
            // Targets the next zero-based upgrade index.
            int upgradeTargetIndex = GetWeaponCurrentUpgradeIndex(weaponIndex) + 1;
            string TitleText = TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper);
            // The format arguments are the weapon name, the displayed level (target + 1, because
            // levels are shown one-based), and the target upgrade's normal price. For example,
            // current upgrade 0 gives target 1 and a displayed level of 2.
            string messageText = string.Format(TextController.instance.TranslateAndChangeCase("messageWeaponUpgrade", TextController.ChangeCase.Proper), GunsController.instance.GetWeapon(weaponIndex).Name.ToUpper(), (upgradeTargetIndex + 1).ToString(), GetWeaponUpgrade(weaponIndex, upgradeTargetIndex).priceNormal);
            ConfirmationPopUp.SetPopUp(TitleText, messageText, BuyWeaponUpgradeNormalCurrencyProcedure, weaponIndex);
        }

        /// <summary>
        /// Recomputes the target when the player confirms, so it is based on the save state at that
        /// moment.
        /// </summary>
        public void BuyWeaponUpgradeNormalCurrencyProcedure(int weaponIndex)
        {
            int upgradeTargetIndex = GetWeaponCurrentUpgradeIndex(weaponIndex) + 1;
            // Upgrades beyond the last entry do nothing. For example, with 5 upgrades and the
            // current one at 4, the target 5 fails the check.
            if (GetWeaponTotalUpgrades(weaponIndex) > upgradeTargetIndex)
            {
                int upgradePrice = GetWeaponUpgrade(weaponIndex, upgradeTargetIndex).priceNormal;
                // Currency is spent first. The upgrade counter is advanced and saved only when the
                // spend succeeds.
                if (InventoryController.instance.SpendCurrencyNormal(upgradePrice))
                {
                    SoundController.instance.PlayCashRegister();
                    SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade +=1;
                    // The save is written right after the counter changes, before the UI is
                    // refreshed.
                    SavedDataController.instance.SaveGameData();
                    missionSelectionScreenController.RefreshUIValues_Weapon(GunsController.instance.GetWeapon(weaponIndex));
                    // The stats panel is closed after the refresh.
                    missionSelectionScreenController.CloseWeaponUpgradeStats();
                }
            }
        }

        public void BuyWeaponUpgradePremiumCurrency(int weaponIndex)
        {
            int upgradeTargetIndex = GetWeaponCurrentUpgradeIndex(weaponIndex) +1;
            string TitleText = TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper);
            // Premium variant of the upgrade message, showing pricePremium.
            string messageText = string.Format(TextController.instance.TranslateAndChangeCase("messageWeaponUpgrade", TextController.ChangeCase.Proper), GunsController.instance.GetWeapon(weaponIndex).Name.ToUpper(), (upgradeTargetIndex+ 1).ToString(), GetWeaponUpgrade(weaponIndex, upgradeTargetIndex).pricePremium);
            ConfirmationPopUp.SetPopUp(TitleText, messageText, BuyWeaponUpgradePremiumCurrencyProcedure, weaponIndex);
        }

        public void BuyWeaponUpgradePremiumCurrencyProcedure(int weaponIndex)
        {
            // Same bound check and spend-then-save order as the normal upgrade procedure, using
            // premium currency.
            int upgradeTargetIndex = GetWeaponCurrentUpgradeIndex(weaponIndex) + 1;
            if (GetWeaponTotalUpgrades(weaponIndex) > upgradeTargetIndex)
            {
                int upgradePrice = GetWeaponUpgrade(weaponIndex, upgradeTargetIndex).pricePremium;
                if (InventoryController.instance.SpendCurrencyPremium(upgradePrice))
                {
                    SoundController.instance.PlayCashRegister();
                    SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade += 1;
                    SavedDataController.instance.SaveGameData();
                    missionSelectionScreenController.RefreshUIValues_Weapon(GunsController.instance.GetWeapon(weaponIndex));
                    missionSelectionScreenController.CloseWeaponUpgradeStats();
                }
            }
        }

        public void BuyWeaponSkinNormalCurrency(int weaponIndex, int skinIndex)
        {
            WeaponSkins tempSkin = GetWeaponSkin(weaponIndex, skinIndex);
            string TitleText = TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper);
            // The format arguments are the skin name, the weapon name and the skin's normal price.
            string messageText = string.Format(TextController.instance.TranslateAndChangeCase("messageWeaponSkin", TextController.ChangeCase.Proper), tempSkin.name.ToUpper(), GunsController.instance.GetWeapon(weaponIndex).Name.ToUpper(), tempSkin.priceNormal);
            ConfirmationPopUp.SetPopUp(TitleText, messageText, BuyWeaponSkinNormalCurrencyProcedure, weaponIndex, skinIndex);
        }

        /// <summary>
        /// On a successful spend, the skin becomes the current skin and is recorded as owned.
        /// </summary>
        public void BuyWeaponSkinNormalCurrencyProcedure(int weaponIndex, int skinIndex)
        {
            int skinPrice = GetWeaponSkin(weaponIndex, skinIndex).priceNormal;
            if (InventoryController.instance.SpendCurrencyNormal(skinPrice))
            {
                SoundController.instance.PlayCashRegister();
                SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin = skinIndex;
                // The owned list gets no duplicates, so buying an owned skin again only charges
                // and re-selects it.
                if (!SavedDataController.instance.saveDataOnJson.guns[weaponIndex].skinsBought.Contains(skinIndex))
                {
                    SavedDataController.instance.saveDataOnJson.guns[weaponIndex].skinsBought.Add(skinIndex);
                }
                // The save is written after both the current skin and the owned list change.
                SavedDataController.instance.SaveGameData();
                missionSelectionScreenController.RefreshUIValues_Weapon(GunsController.instance.GetWeapon(weaponIndex));
                // Icon regeneration runs as a coroutine on this component, so it stops if this
                // GameObject is deactivated or destroyed.
                StartCoroutine(IconGenerator.instance.PopulateGuns());
            }
        }

        public void BuyWeaponSkinPremiumCurrency(int weaponIndex, int skinIndex)
        {
            WeaponSkins tempSkin = GetWeaponSkin(weaponIndex, skinIndex);
            string TitleText = TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper);
            // Premium variant of the skin message, showing pricePremium.
            string messageText = string.Format(TextController.instance.TranslateAndChangeCase("messageWeaponSkin", TextController.ChangeCase.Proper), tempSkin.name.ToUpper(), GunsController.instance.GetWeapon(weaponIndex).Name.ToUpper(), tempSkin.pricePremium);
            ConfirmationPopUp.SetPopUp(TitleText, messageText, BuyWeaponSkinPremiumCurrencyProcedure, weaponIndex, skinIndex);
        }

        /// <summary>
        /// Same order as the normal skin procedure, using premium currency.
        /// </summary>
        public void BuyWeaponSkinPremiumCurrencyProcedure(int weaponIndex, int skinIndex)
        {
            int skinPrice = GetWeaponSkin(weaponIndex, skinIndex).pricePremium;
            if (InventoryController.instance.SpendCurrencyPremium(skinPrice))
            {
                SoundController.instance.PlayCashRegister();
                SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin = skinIndex;
                if (!SavedDataController.instance.saveDataOnJson.guns[weaponIndex].skinsBought.Contains(skinIndex))
                {
                    SavedDataController.instance.saveDataOnJson.guns[weaponIndex].skinsBought.Add(skinIndex);
                }
                SavedDataController.instance.SaveGameData();
                missionSelectionScreenController.RefreshUIValues_Weapon(GunsController.instance.GetWeapon(weaponIndex));
                StartCoroutine(IconGenerator.instance.PopulateGuns());
            }
        }

        public void SetWeaponCurrentSkin(int weaponIndex, int skinIndex)
        {
            // Switches the active skin, saves and regenerates icons. Ownership is queried
            // separately through Check_HasSkin.
            SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin = skinIndex;
            SavedDataController.instance.SaveGameData();
            StartCoroutine(IconGenerator.instance.PopulateGuns());
        }

        /// <summary>
        /// A linear search of the owned skin indices for this weapon.
        /// </summary>
        public bool Check_HasSkin(int weaponIndex, int skinIndex)
        {
            List<int> currentSkinsBought = SavedDataController.instance.saveDataOnJson.guns[weaponIndex].skinsBought;
            for (int i = 0; i < currentSkinsBought.Count; i++)
            {
                if (currentSkinsBought[i].Equals(skinIndex))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans sorted positions from 1, which skips position 0. It returns the raw index of the
        /// first weapon that is not bought, not yet presented, affordable with normal currency, and
        /// that meets both the bought-weapons count and the total-upgrades count.
        /// </summary>
        public int CheckWeaponBuyNotice()
        {
            int sortedListIndex = 0;
            WeaponInventory currentWeapon = null;

            // The requirement counts are recomputed on every iteration. They do not change during
            // the scan.
            for (int i = 1; i < GetTotalWeaponsCount(); i++)
            {
                currentWeapon = GunsController.instance.GetWeaponSorted(i);
                sortedListIndex = currentWeapon.weaponIndex;
                if (GetWeaponBought(sortedListIndex) == false &&
                    SavedDataController.instance.saveDataOnJson.guns[sortedListIndex].presented == false &&
                    currentWeapon.weaponPriceNormal <= GetNormalCurrencyAmount() &&
                    currentWeapon.requiredWeaponsNormalCurrency <= GetWeaponsBoughtAmount() && currentWeapon.requiredUpgrades <= GetTotalUpgradesBought())
                {
                    return sortedListIndex;
                }
            }
            // 0 means no weapon qualified.
            return 0;
        }



        public void OpenStoreWeapons()
        {
            missionSelectionScreenController.ClickEvent_Store_Weapons();
        }

        public void SelectButton_Weapon(int weaponIndex)
        {
            missionSelectionScreenController.SelectButton_Weapon(weaponIndex);
        }
        #endregion

        #region ITEMS
        public void BuyItemNormalCurrency(int itemIndex)
        {
            // The short overload asks for a quantity of 1.
            BuyItemNormalCurrency(itemIndex, 1);
        }

        public void BuyItemNormalCurrency(int itemIndex, int quantityTemp)
        {
            // The currency type is set before the pop-up opens and again in the procedure. The
            // pop-up is given the procedure and the item index only.
            StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Normal);
            ItemConfirmationPopUp.SetPopUp(TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper),
                BuyItemNormalCurrencyProcedure, itemIndex);
        }

        public void BuyItemNormalCurrencyProcedure(int itemIndex)
        {
            // The confirm callback takes only an index, so this overload completes the call with a
            // quantity of 1.
            BuyItemNormalCurrencyProcedure(itemIndex, 1);
        }

        public void BuyItemNormalCurrencyProcedure(int itemIndex, int quantityTemp)
        {
            StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Normal);
            // The store performs the spend and quantity change. The pop-up, UI refresh and sound
            // follow only on success.
            if (StoreController.instance.BuyItemWithNormalCurrency(itemIndex, quantityTemp))
            {
                List<StandardEquippableProperties> equippables = new List<StandardEquippableProperties>();
                ItemsProperties currentItem = InventoryController.instance.GetItem(itemIndex);
                equippables.Add(currentItem);
                // quantityTemp is set on the item object so the received pop-up can show how many
                // units arrived.
                equippables[0].quantityTemp = quantityTemp;
                ShowReceivedEquippablePopUp(equippables);
                missionSelectionScreenController.RefreshUIValues_Item(currentItem);
                SoundController.instance.PlayCashRegister();
            }
            
        }

        public void BuyItemPremiumCurrency(int itemIndex)
        {
            BuyItemPremiumCurrency(itemIndex, 1);
        }

        public void BuyItemPremiumCurrency(int itemIndex, int quantityTemp)
        {
            StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Premium);
            // Premium counterpart. It sets the premium currency type before opening the item
            // pop-up.
            ItemConfirmationPopUp.SetPopUp(TextController.instance.TranslateAndChangeCase("titlePurchaseConfirmation", TextController.ChangeCase.Upper),
                BuyItemPremiumCurrencyProcedure, itemIndex);
        }

        public void BuyItemPremiumCurrencyProcedure(int itemIndex)
        {
            BuyItemPremiumCurrencyProcedure(itemIndex, 1);
        }

        /// <summary>
        /// Same as the normal procedure, except this path also refreshes the equipment screen.
        /// </summary>
        public void BuyItemPremiumCurrencyProcedure(int itemIndex, int quantityTemp)
        {
            StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Premium);
            if (StoreController.instance.BuyItemWithPremiumCurrency(itemIndex, quantityTemp))
            {
                List<StandardEquippableProperties> equippables = new List<StandardEquippableProperties>();
                ItemsProperties currentItem = InventoryController.instance.GetItem(itemIndex);
                equippables.Add(currentItem);
                equippables[0].quantityTemp = quantityTemp;
                ShowReceivedEquippablePopUp(equippables);
                missionSelectionScreenController.RefreshUIValues_Item(currentItem);
                SoundController.instance.PlayCashRegister();
                RefreshEquipmentScreen();
            }

        }

        public void OpenStoreItems()
        {
            missionSelectionScreenController.ClickEvent_Store_Items();
        }

        public void SelectButton_Item(int itemIndex)
        {
            missionSelectionScreenController.SelectButton_Item(itemIndex);
        }

        public bool GetAdIsReady()
        {
            return AdsController.instance.AdIsReady();
        }

        public void BuyItemWatchAd(int itemIndex)
        {
            // The index and key overloads both resolve to an ItemsProperties and reach the same
            // rewarded-ad call.
            BuyItemWatchAd(InventoryController.instance.GetItem(itemIndex));
        }

        public void BuyItemWatchAd(string itemKey)
        {
            BuyItemWatchAd(InventoryController.instance.GetItem(itemKey));
        }

        public void BuyItemWatchAd(ItemsProperties itemTarget)
        {
            AdsController.instance.ShowRewardedAd(itemTarget);
        }

        public void BuyAdrenaline()
        {
            // Adrenaline is requested by a fixed item key through the rewarded-ad path.
            BuyItemWatchAd("eawEeVATxPA8");
        }

        #endregion

        #region PACKS
        public void BuyCurrencyPremiumPack(int packIndex)
        {
            // Passes false as the second argument to the store's pack purchase.
            StoreController.instance.BuyCurrencyPremiumPack(packIndex, false);
        }
        public int GetCurrencyPremiumPacks()
        {
            // The number of store products is used as the number of premium packs.
            return StoreController.instance.GetProductsLength();
        }

        public int GetCurrencyPremiumPackSize(int packIndex)
        {
            // The size, price, name and description getters all read the store's "Directly"
            // methods by pack index.
            return StoreController.instance.GetCurrencyPremiumPackSizeFromStoreDirectly(packIndex);
        }

        public string GetCurrencyPremiumPackPrice(int packIndex)
        {
            return StoreController.instance.GetCurrencyPremiumPackPriceDirectly(packIndex);
        }
        public string GetCurrencyPremiumPackName(int packIndex)
        {
            return StoreController.instance.GetCurrencyPremiumPackNameDirectly(packIndex);
        }

        public string GetCurrencyPremiumPackDescription(int packIndex)
        {
            return StoreController.instance.GetCurrencyPremiumPackDescriptionDirectly(packIndex);
        }

        public Sprite GetCurrencyIcon(int currencyIndex)
        {
            // Reads the icon at the given currency slot, with the same slot order noted above.
            return InventoryController.instance.CurrenciesDatabase.currencies[currencyIndex].icon;
        }
        public void OpenCurrencyPremiumStore()
        {
            missionSelectionScreenController.ClickEvent_PacksStore();
        }
        #endregion

        #region POPUP REUSABLES

        public void ShowReceivedEquippablePopUp(List<StandardEquippableProperties> equippables)
        {
            // Sets up the lazily created pop-up with the list. Item purchase procedures pass a
            // one-element list.
            ReceivedEquippablePopUp.SetEquippableUI(equippables);
        }

        #endregion



        #endregion

        #region SETTINGS

        #region VIDEO

        public Vector2 GetVideoResolution()
        {
            // Packs the current width and height into a Vector2.
            return new Vector2(UserConfigController.instance.GetWidthCurrent(), UserConfigController.instance.GetHeightCurrent());

        }
        public int GetVideoResolutionStage()
        {
            return UserConfigController.instance.GetVideoResolutionStage();
        }

        public String GetVideoResolutionStageTranslated()
        {
            // Stage 0 maps to the high label, 1 to mid and 2 to low. Any other stage yields an
            // empty string.
            switch (GetVideoResolutionStage())
            {
                case 0:
                    return TextController.instance.TranslateAndChangeCase("titleHigh", TextController.ChangeCase.Upper);
                case 1:
                    return TextController.instance.TranslateAndChangeCase("titleMid", TextController.ChangeCase.Upper);
                case 2:
                    return TextController.instance.TranslateAndChangeCase("titleLow", TextController.ChangeCase.Upper);
            }
            return string.Empty;
        }

        public void NextVideoResolution()
        {
            // Stepping to the next or previous resolution is handled entirely by
            // UserConfigController.
            UserConfigController.instance.VideoResolutionNext();
        }

        public void PreviousVideoResolution()
        {
            UserConfigController.instance.VideoResolutionPrevious();
        }

        public int GetFrameRateTarget()
        {
            return UserConfigController.instance.GetFrameRateTarget();
        }

        public void NextFrameRate()
        {
            UserConfigController.instance.FrameRateNext();
        }

        public void PreviousFrameRate()
        {
            UserConfigController.instance.FrameRatePrevious();
        }

        public bool GetVsyncOn()
        {
            return UserConfigController.instance.GetVsyncOn();
        }

        public void ChangeVsync()
        {
            UserConfigController.instance.ChangeVsync();
        }
        #endregion

        #region CONTROLS

        public void ChangeVibrate()
        {
            UserConfigController.instance.ChangeVibrate();
        }

        public bool GetVibrate()
        {
            // The vibrate setting is stored as an int, and only 1 reads as on.
            return UserConfigController.instance.GetVibrate() == 1 ? true : false;
        }
        #endregion

        #region LANGUAGE

        public string GetLanguageName(int languageIndex)
        {
            return UserConfigController.instance.languagesNames[languageIndex];
        }

        public int GetCurrentLanguageIndex()
        {
            return UserConfigController.instance.GetCurrentLanguage();
        }

        public void ChangeLanguage(int languageIndex)
        {
            // Calls ChangeLanguageAndApply. The fixed-language setters below call ChangeLanguage
            // with hard-coded indices.
            UserConfigController.instance.ChangeLanguageAndApply(languageIndex);
        }

        public void SetLanguageEnglish()
        {
            // Each fixed setter passes its own constant index, from 0 to 8, to ChangeLanguage.
            UserConfigController.instance.ChangeLanguage(0);
        }

        public void SetLanguagePortuguese()
        {
            UserConfigController.instance.ChangeLanguage(1);
        }

        public void SetLanguageChinese()
        {
            UserConfigController.instance.ChangeLanguage(2);
        }

        public void SetLanguageChineseTrad()
        {
            UserConfigController.instance.ChangeLanguage(3);
        }
        public void SetLanguageRomanian()
        {
            UserConfigController.instance.ChangeLanguage(4);
        }
        public void SetLanguageSpanish()
        {
            UserConfigController.instance.ChangeLanguage(5);
        }
        public void SetLanguageArabic()
        {
            UserConfigController.instance.ChangeLanguage(6);
        }
        public void SetLanguageFrench()
        {
            UserConfigController.instance.ChangeLanguage(7);
        }
        public void SetLanguageGerman()
        {
            UserConfigController.instance.ChangeLanguage(8);
        }

        #endregion

        #region GENERAL

        public bool GetPlayingFirstTime()
        {
            return UserConfigController.instance.GetFirstTime();
        }

        public float GetLastGameVersion()
        {
            return UserConfigController.instance.GetLastGameVersion();
        }

        public void QuitGame()
        {
            // The confirmation pop-up calls QuitGameProcedure only if the player confirms.
            ConfirmationPopUp.SetPopUp(TextController.instance.TranslateAndChangeCase("titleQuit", TextController.ChangeCase.Upper), TextController.instance.TranslateAndChangeCase("messageQuit", TextController.ChangeCase.Proper), QuitGameProcedure);
        }

        public void QuitGameProcedure()
        {
            // Application.Quit has no effect when running inside the Unity Editor.
            Application.Quit();
        }

        public string GetCredits()
        {
            if (_creditsDatabase == null)
            {
                // The path is relative to a Resources folder. If the asset is missing, the field
                // stays null, the next line throws, and later calls try the load again.
                _creditsDatabase = Resources.Load<CreditsDatabase>("Databases/CreditsDatabase");
            }

            return _creditsDatabase.credits;
        }

        #endregion

        #region SOUND

        public float GetBGMVolume()
        {
            return SoundController.instance.GetMasterMusicVolume();
        }
        public float GetFXVolume()
        {
            return SoundController.instance.GetMasterFxVolume();
        }

        public void SetBGMVolume(float volume)
        {
            // The music volume is passed through to SoundController unchanged. The value's range
            // is defined there.
            SoundController.instance.UpdateMusicVolume(volume);
        }

        public void SetFXVolume(float volume)
        {
            SoundController.instance.UpdateFxVolume(volume);
        }
        #endregion

        #endregion

        #region GOOGLE PLAY

        public bool CheckRatePopUp()
        {
            // The rate prompt is considered only while the "CFG_RatePopUp" flag is still 0 and the
            // device reports internet access.
            if (PlayerPrefs.GetInt("CFG_RatePopUp", 0) == 0 && InternetController.instance.GetInternetStatus())
            {
                // For example, with 15 missions already played at least once, the method returns
                // true.
                int minimumNumberOfPlayedScenes = 15;
                int playedScenes = 0;
                for (int i = 0; i < SavedDataController.instance.saveDataOnJson.missions.Count; i++)
                {
                    if (SavedDataController.instance.saveDataOnJson.missions[i].timesPlayed > 0)
                    {
                        playedScenes++;
                    }
                    // Returns as soon as the threshold is reached, without scanning the remaining
                    // missions.
                    if (playedScenes >= minimumNumberOfPlayedScenes)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        public bool GetUserIsLoggedIn()
        {
            // Uses Unity's Social API, so the result reflects whichever social platform is active.
            return Social.localUser.authenticated;
        }

        public string GetUserName()
        {
            if (GetUserIsLoggedIn())
            {
                return Social.localUser.userName;
            }
            // A null name means the user is not logged in.
            return null;
        }

        public Texture2D GetUserAvatar()
        {
            if (GetUserIsLoggedIn())
            {
                return Social.localUser.image;
            }
            // The avatar is also null while it is still loading after login, which is why
            // FetchUserAvatar waits for it.
            return null;
        }

        public void FetchUserAvatar(RawImage rawImage)
        {
            // The coroutine runs on this component, so it ends if this GameObject is disabled or
            // destroyed.
            StartCoroutine(FetchUserAvatarRoutine(rawImage));
        }


        private IEnumerator FetchUserAvatarRoutine(RawImage rawImage)
        {
            // Polls once per frame until an avatar is available. If it never arrives, the
            // coroutine keeps waiting.
            yield return new WaitUntil(() => GetUserAvatar() != null);
            // The target may have been destroyed while waiting, and Unity's null check covers that
            // case.
            if (rawImage != null)
            {
                rawImage.texture = GetUserAvatar();
            }
        }

        public void Login()
        {
            // Authentication finishes asynchronously, and the callback only acts on success.
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    // The screen is notified only while the "MissionSelect" scene is active, since
                    // the controller lookup needs that scene.
                    if (MenuIsOpen())
                    {
                        missionSelectionScreenController.LoginAuthenticationSuccessful();
                    }
                }
            });
        }

        public void Logout()
        {
            if (GetUserIsLoggedIn())
            {
                // Signs out through the Google Play Games plugin directly, not through the Social
                // API.
                PlayGamesPlatform.Instance.SignOut();
            }
        }

        public void CheckLoggedIn()
        {
            if (GetUserIsLoggedIn())
            {
                // Re-applies the logged-in UI state for a session that is already authenticated.
                missionSelectionScreenController.LoginAuthenticationSuccessful();
            }
        }

        public void ShowAchievementsUI()
        {
            if (GetUserIsLoggedIn())
            {
                // Both platform UIs open only for an authenticated user. Otherwise the call does
                // nothing.
                Social.ShowAchievementsUI();
            }
        }

        public void ShowLeaderboardUI()
        {
            if (GetUserIsLoggedIn())
            {
                
                Social.ShowLeaderboardUI();
            }
        }
        #endregion

        #region SAVE DATA

        public void DeleteSave()
        {

            string TitleText = TextController.instance.TranslateAndChangeCase("titleDelete", TextController.ChangeCase.Upper);
            string messageText = TextController.instance.TranslateAndChangeCase("messageDeleteData", TextController.ChangeCase.FromDocument);
            // The actual wipe happens only in DeleteSaveProcedure, after the player confirms.
            ConfirmationPopUp.SetPopUp(TitleText, messageText, DeleteSaveProcedure);
        }

        public void DeleteSaveProcedure()
        {
            // Deletes the saved game data first, then wipes every PlayerPrefs key.
            SavedDataController.instance.DeleteGameData();
            PlayerPrefs.DeleteAll();
            // The loading animator is switched to unscaled time so it still animates if
            // Time.timeScale is zero.
            FXLoadingAnimationController.instance.SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
            // Reloads through "SceneLoader" and passes the current music source to the loading
            // controller.
            FXLoadingAnimationController.instance.LoadNextScene("SceneLoader", SoundController.instance.GetBGMAudioSource());
        }

        #endregion

        #region PLAY SCENE

        public void Play_SFX_Button()
        {
            SoundController.instance.PlayMenuButton();
        }

        public bool GetPlayButtonIsActive()
        {
            return missionSelectionScreenController.GetPlayButtonIsActive();
        }

        public void LoadNextScene(string sceneFileName)
        {
            // Detaches the play button's event before the scene load starts.
            missionSelectionScreenController.RemoveEvent_PlayButton();
            FXLoadingAnimationController.instance.LoadNextScene(sceneFileName);
        }

        IEnumerator PlayNextSceneDelayed(string sceneFileName)
        {
            // WaitForSeconds uses scaled time, so the 2-second delay gives the token animation
            // time to play and stalls while Time.timeScale is zero.
            yield return new WaitForSeconds(2.0f);
            LoadNextScene(sceneFileName);
        }

        public void PlayButton()
        {
            // The no-argument version routes through the screen controller with the current scene.
            // The string overload performs the actual checks.
            missionSelectionScreenController.ClickEvent_PlayButton(GetCurrentScene());
        }

        /// <summary>
        /// Starting a mission passes two gates, weight and then tokens. A failed gate opens the
        /// matching pop-up and returns without spending anything.
        /// </summary>
        public void PlayButton(string sceneFileName)
        {
            // An equipped item with skipWeightLimit bypasses the weight gate entirely.
            if (!GetSkipWeightLimit())
            {

                // The weight is checked only when at least one of the two weapon slots is
                // unlocked.
                if (!missionSelectionScreenController.GetMainWeaponLocked() || !missionSelectionScreenController.GetSpecialWeaponLocked())
                {
                    if (GetWeightOfEquipped() > GetMaxWeight())
                    {
                        MasterController.instance.AdjustWeightPopUp.OpenPopUp();
                        return;
                    }
                }
            }

            // Only exactly zero blocks the start. The token pop-up then opens instead.
            if (GetTokensAmount() == 0)
            {
                Debug.Log("INSUFICIENT TOKENS");
                OpenTokensPopUp();
                return;
            }

            SoundController.instance.playDefaultPistolUI();
            // The spend result is not used here, because the count was already confirmed to be
            // nonzero. A successful spend saves the game data.
            SpendToken();
            RefreshTopBarValues();
            missionSelectionScreenController.PlayTokenAnimation();
            // The scene is loaded after the delay coroutine, which runs on this component.
            StartCoroutine(PlayNextSceneDelayed(sceneFileName));
            
        }

        public void ClickEvent_OuterButton()
        {
            missionSelectionScreenController.ClickEvent_OuterButton();
        }

        public void MissionSelectStartElements()
        {
            missionSelectionScreenController.StartElements();
        }
        public bool MenuIsOpen()
        {
            // The menu counts as open only when the active scene is named "MissionSelect".
            bool isOpen = SceneManager.GetActiveScene().name == "MissionSelect" ? true : false;
            return isOpen;
        }

        public bool GetArtificialIntelligenceActive()
        {
            // Any artificialIntelligence value above 0 counts as active. AdjustWeight reads this
            // to choose its order.
            return PlayerLevelController.artificialIntelligence > 0 ? true : false;
        }

        public void NextChapter()
        {
            missionSelectionScreenController.ClickEvent_NextChapter();
        }

        public void PreviousChapter()
        {
            missionSelectionScreenController.ClickEvent_PreviousChapter();
        }

        #endregion

        #region GENERAL

        public string TranslateAndChangeCase(string stringCode)
        {
            // The short overload uses the FromDocument case mode.
            return TextController.instance.TranslateAndChangeCase(stringCode, TextController.ChangeCase.FromDocument);
        }

        public string TranslateAndChangeCase(string stringCode, TextController.ChangeCase textCase)
        {
            // Passes the caller's case mode through unchanged.
            return TextController.instance.TranslateAndChangeCase(stringCode, textCase);
        }

        #endregion
    }
}
