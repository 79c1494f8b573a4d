/*
 * Menu-scene controller that turns key presses and UI button events into calls on the game's
 * singleton controllers. Update maps Escape to the first action that applies (skip the tutorial,
 * close pop-ups, go back from settings, or open settings), and maps F2 to the quit confirmation.
 * The store flow shares the fields productIndex and productType across separate button callbacks.
 * WeaponStoreActiveProduct records the selection, then PurchaseNormalSettings or
 * PurchasePremiumSettings stores the currency on StoreController and opens a pop-up, and
 * BuyProduct reads that currency back to pick a purchase call. Upgrades, skins and rewarded ads
 * reuse the same productIndex, which stays 0 and WeaponType until a selection is made.
 */
using UnityEngine;
using System;

using UnityEngine.SceneManagement;
using DraveZo;

public class MenuGameController : MonoBehaviour
{
    public enum ProductType
    {
        WeaponType,
        ItemType
    }

    [SerializeField] private MenuLoginButton menuLoginButton;

    [SerializeField] private string packKey;

    /// <summary>
    /// Index shared by weapon lookups, gun save entries and inventory items, so it must be valid
    /// for whichever of those the calling button uses.
    /// </summary>
    private int productIndex;

    private ProductType productType;

    public int getProductIndex { get => productIndex; }

    private void Update()
    {
        // The branches form a priority chain, so one Escape press performs at most one action; a
        // true result from ClosePopUps stops the chain before the settings checks.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (TutorialsController.instance.GetShowingTutorial())
            {
                TutorialsController.instance.SkipButtonAction();
            }
            else if (MasterController.instance.MenuPopUpController.ClosePopUps())
            {
                DebugOnEditor.Log("Closing PopUps");
            }
            else if (MasterController.instance.MenuButtonBack.GetSettingsPanelOpen())
            {
                MasterController.instance.MenuButtonBack.Action();
            }
            else
            {
                MasterController.instance.MenuUIController.ShowSettingsMainPanel();
            }
        }

        // Shows the main settings panel first, then asks the settings controller for the quit
        // screen.
        if (Input.GetKeyDown(KeyCode.F2))
        {
            MasterController.instance.MenuUIController.ShowSettingsMainPanel();
            MasterController.instance.MenuSettingsController.ShowConfigQuitScreen();
        }
    }

    /// <summary>
    /// These three methods forward to the serialized login button, which must be assigned in the
    /// inspector or they throw.
    /// </summary>
    public void UpdateLoginButton()
    {
        menuLoginButton.UpdateLoginButton();
    }

    public void UpdateLoginButtonName(string newName)
    {
        menuLoginButton.UpdateLoginButtonName(newName);
    }

    public void UpdateLoginButtonPicture(Texture newProfilePicture)
    {
        menuLoginButton.UpdateLoginButtonPicture(newProfilePicture);
    }

    /// <summary>
    /// Only the index is forwarded to StoreController, and it goes through SetWeaponIndex even when
    /// the product is an item.
    /// </summary>
    public void WeaponStoreActiveProduct(int index, ProductType newProductType)
    {
        productIndex = index;
        productType = newProductType;

        StoreController.instance.SetWeaponIndex(productIndex);
    }

    public void WeaponStoreButtonFreeCurrencyPremium()
    {
        MasterController.instance.MenuUIController.ShowCurrencyPremiumStoreScreen();
    }

    /// <summary>
    /// The currency is stored on StoreController rather than here, because BuyProduct reads it back
    /// from there after the pop-up is confirmed.
    /// </summary>
    public void PurchaseNormalSettings()
    {
        StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Normal);
        switch (productType)
        {
            case ProductType.WeaponType:
                MasterController.instance.MenuUIController.PopUpPurchaseWeapon(true, productIndex);

                break;
            case ProductType.ItemType:
                MasterController.instance.MenuUIController.PopUpPurchaseItem(true, productIndex);
                break;

        }
    }

    /// <summary>
    /// Same as PurchaseNormalSettings except for the currency that BuyProduct will later use.
    /// </summary>
    public void PurchasePremiumSettings()
    {
        StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Premium);
        switch (productType)
        {
            case ProductType.WeaponType:
                MasterController.instance.MenuUIController.PopUpPurchaseWeapon(true, productIndex);

                break;
            case ProductType.ItemType:
                MasterController.instance.MenuUIController.PopUpPurchaseItem(true, productIndex);
                break;

        }
    }

    /// <summary>
    /// Passes the inventory item at productIndex whatever productType holds.
    /// </summary>
    public void BuyProductWithAds()
    {
        AdsController.instance.ShowRewardedAd(InventoryController.instance.GetItem(productIndex));
    }

    /// <summary>
    /// Dispatches on product kind, then on the currency last set by PurchaseNormalSettings or
    /// PurchasePremiumSettings. A success shows the matching success UI. A premium failure opens
    /// the premium currency store, while a normal failure changes no UI.
    /// </summary>
    public void BuyProduct()
    {
        switch (productType)
        {
            case ProductType.WeaponType:

                switch (StoreController.instance.GetCurrencyType())
                {
                    case StoreController.CurrencyType.Normal:

                        if (StoreController.instance.BuyWeaponWithNormalCurrency(productIndex))
                        {
                            MasterController.instance.MenuUIController.WeaponPurchaseSuccessful(productIndex);
                        }
                        else
                        {
                        }
                        break;
                    case StoreController.CurrencyType.Premium:

                        if (StoreController.instance.BuyWeaponWithPremiumCurrency(productIndex))
                        {
                            MasterController.instance.MenuUIController.WeaponPurchaseSuccessful(productIndex);
                        }
                        else
                        {
                            MasterController.instance.MenuUIController.ShowCurrencyPremiumStoreScreen();
                        }
                        break;
                }
                break;
            case ProductType.ItemType:

                switch (StoreController.instance.GetCurrencyType())
                {
                    case StoreController.CurrencyType.Normal:

                        if (StoreController.instance.BuyItemWithNormalCurrency(productIndex))
                        {
                            MasterController.instance.MenuUIController.ItemPurchaseSuccessful(productIndex);
                        }
                        else
                        {
                        }
                        break;
                    case StoreController.CurrencyType.Premium:

                        if (StoreController.instance.BuyItemWithPremiumCurrency(productIndex))
                        {
                            MasterController.instance.MenuUIController.ItemPurchaseSuccessful(productIndex);
                        }
                        else
                        {
                            MasterController.instance.MenuUIController.ShowCurrencyPremiumStoreScreen();
                        }
                        break;
                }
                break;

        }
    }

    /// <summary>
    /// Upgrades the selected weapon by one level with normal currency and returns true only when
    /// the level was bought and saved. Example: with 4 upgrade entries and currentUpgrade 2, 3 &gt;
    /// 2 holds, so the price comes from entry 3. At currentUpgrade 3 the check fails and false is
    /// returned without spending.
    /// </summary>
    public bool ButtonWeaponUpgradeNormal()
    {
        if ((GunsController.instance.GetWeapon(productIndex).WeaponUpgrades.Count - 1) > SavedDataController.instance.saveDataOnJson.guns[productIndex].currentUpgrade)
        {
            int upgradePrice = GunsController.instance.GetWeapon(productIndex).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[productIndex].currentUpgrade + 1].priceNormal;

            // The level is raised and saved only after the spend succeeds, so a failed spend
            // leaves both the currency and the save data untouched.
            if (InventoryController.instance.SpendCurrencyNormal(upgradePrice))
            {
                SavedDataController.instance.saveDataOnJson.guns[productIndex].currentUpgrade++;
                SavedDataController.instance.SaveGameData();

                // Refreshes the shown currencies and weapon info so the new level and balance
                // appear without reopening the menu.
                MasterController.instance.MenuUIController.UpdateCurrenciesAfterSpent();
                MasterController.instance.MenuUIController.SetMenuInfoWeapon(productIndex);
                return true;
            }
            else
            {

            }
        }
        else
        {

        }
        return false;
    }

    /// <summary>
    /// Premium twin of ButtonWeaponUpgradeNormal; it reads pricePremium and spends premium
    /// currency, and its guard and save order are the same.
    /// </summary>
    public bool ButtonWeaponUpgradePremium()
    {
        if ((GunsController.instance.GetWeapon(productIndex).WeaponUpgrades.Count - 1) > SavedDataController.instance.saveDataOnJson.guns[productIndex].currentUpgrade)
        {
            int upgradePrice = GunsController.instance.GetWeapon(productIndex).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[productIndex].currentUpgrade + 1].pricePremium;

            if (InventoryController.instance.SpendCurrencyPremium(upgradePrice))
            {
                SavedDataController.instance.saveDataOnJson.guns[productIndex].currentUpgrade++;
                SavedDataController.instance.SaveGameData();

                MasterController.instance.MenuUIController.UpdateCurrenciesAfterSpent();
                MasterController.instance.MenuUIController.SetMenuInfoWeapon(productIndex);
                return true;
            }
            else
            {

            }
        }
        else
        {

        }
        return false;
    }

    /// <summary>
    /// Buys the skin the menu UI currently shows for the selected weapon, charged in the currency
    /// last stored on StoreController. On a successful spend it records the skin as bought, equips
    /// it and saves.
    /// </summary>
    public void BuySkin()
    {
        SaveDataOnJson saveData = SavedDataController.instance.saveDataOnJson;

        // If the currency type matches neither case, no branch runs and nothing is charged or
        // saved.
        int price = 0;

        switch (StoreController.instance.GetCurrencyType())
        {
            case StoreController.CurrencyType.Normal:
                price = GunsController.instance.GetWeapon(productIndex).Skins[MasterController.instance.MenuUIController.currentSkinIndex].priceNormal;

                if (InventoryController.instance.SpendCurrencyNormal(price))
                {
                    saveData.guns[productIndex].skinsBought.Add(MasterController.instance.MenuUIController.currentSkinIndex);
                    saveData.guns[productIndex].currentSkin = MasterController.instance.MenuUIController.currentSkinIndex;
                    SavedDataController.instance.SaveGameData();
                }

                break;

            case StoreController.CurrencyType.Premium:
                price = GunsController.instance.GetWeapon(productIndex).Skins[MasterController.instance.MenuUIController.currentSkinIndex].pricePremium;

                if (InventoryController.instance.SpendCurrencyPremium(price))
                {
                    saveData.guns[productIndex].skinsBought.Add(MasterController.instance.MenuUIController.currentSkinIndex);
                    saveData.guns[productIndex].currentSkin = MasterController.instance.MenuUIController.currentSkinIndex;
                    SavedDataController.instance.SaveGameData();
                }

                break;
        }
    }

    /// <summary>
    /// Overload that always plays the grow or shrink sound.
    /// </summary>
    public void SetBigHead(bool newState)
    {
        SetBigHead(newState, false);
    }

    /// <summary>
    /// The mode is changed even when muted; mute only suppresses the sound, which is grow for true
    /// and shrink for false.
    /// </summary>
    public void SetBigHead(bool newState, bool mute)
    {
        InventoryController.instance.SetBigHeadMode(newState);

        if (!mute)
        {
            if (newState)
            {
                SoundController.instance.playBigHeadGrow();
            }
            else
            {
                SoundController.instance.playBigHeadShrink();
            }
        }
    }

    /// <summary>
    /// Reads the state back from InventoryController; this class keeps no copy of it.
    /// </summary>
    public bool GetBigHead()
    {
        return InventoryController.instance.GetBigHeadMode();
    }

    /// <summary>
    /// Each premium pack has its own forwarding method that takes only the special-sale flag, and
    /// StoreController does the purchase.
    /// </summary>
    public void BuyCurrencyPremiumPack0(bool newIsSpecialSale)
    {
        StoreController.instance.BuyCurrencyPremiumPack0(newIsSpecialSale);
    }

    public void BuyCurrencyPremiumPack1(bool newIsSpecialSale)
    {
        StoreController.instance.BuyCurrencyPremiumPack1(newIsSpecialSale);
    }

    public void BuyCurrencyPremiumPack2(bool newIsSpecialSale)
    {
        StoreController.instance.BuyCurrencyPremiumPack2(newIsSpecialSale);
    }

    public void BuyCurrencyPremiumPack3(bool newIsSpecialSale)
    {
        StoreController.instance.BuyCurrencyPremiumPack3(newIsSpecialSale);
    }

    public void BuyCurrencyPremiumPack4(bool newIsSpecialSale)
    {
        StoreController.instance.BuyCurrencyPremiumPack4(newIsSpecialSale);
    }

    public void BuyCurrencyPremiumPack5(bool newIsSpecialSale)
    {
        StoreController.instance.BuyCurrencyPremiumPack5(newIsSpecialSale);
    }
}
