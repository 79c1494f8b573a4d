using System.Linq;
using DraveZo;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The weapon and item store, buying weapons and the bought cinematic, upgrades, skins, items,
// equipping, the weight limit, the weapon-buy notice, the special sale and the big-head mod.
public class StoreTests : GameTest
{
    const int Revolver = 0, SawedOff = 1, Model8 = 2, TasCompact = 3, ThunderHawk = 6, MA01 = 10;
    const int Adrenaline = 1, Kevlar = 2;
    const string GuirlProtein = "fOOYH59zA0bI";

    static SaveDataOnJson Save { get { return SavedDataController.instance.saveDataOnJson; } }
    static int Cash { get { return InventoryController.instance.GetNormalCurrencyAmount(); } }
    static GameObject Get(string path) { GameObject g = GameObject.Find(path); Assert.NotNull(g); return g; }
    static Button Button(string path) { return Get(path).GetComponent<Button>(); }
    static string Text(string path) { return Get(path).GetComponent<Text>().text; }
    static new void Click(string path) { Button(path).onClick.Invoke(); Host.Run(2); }
    static void Click(Component root, string path) { root.transform.Find(path).GetComponent<Button>().onClick.Invoke(); Host.Run(2); }

    // the Yes of the confirmation pop-up the player was asked
    static void Yes(Component popUp)
    {
        Assert.True(popUp.transform.Find("MyChild").gameObject.activeSelf);
        Click(popUp, "buttonYes");
    }

    static void GiveCash(int cash) { InventoryController.instance.GainCurrency(0, cash); }

    // precondition: the player owns these weapons
    static void Own(params int[] weapons)
    {
        foreach (int w in weapons) Save.guns[w].bought = true;
        SavedDataController.instance.SaveGameData();
    }

    // the Store button of mission select, then the store button of a weapon (or, with items, of an item)
    static void OpenStore(string prefabName, bool items = false)
    {
        if (GameObject.Find("Canvas/Store") == null) Click("Canvas/StoreButtons/Store");
        if (items && GameObject.Find("Canvas/StoreButtons/StoreItems") != null) Click("Canvas/StoreButtons/StoreItems");
        Host.Run(30);
        Transform container = Get("Canvas/Store/ScrollView/Container").transform;
        for (int i = 0; i < container.childCount; i++)
        {
            StoreButtonController storeButton = container.GetChild(i).GetComponent<StoreButtonController>();
            if (storeButton.prefabName == prefabName) { storeButton.button.onClick.Invoke(); Host.Run(2); return; }
        }
        Assert.Fail("no store button for " + prefabName);
    }

    static string WeaponPrefab(int weapon) { return GunsController.instance.GetWeapon(weapon).prefabName; }

    // the first act's photo, one of its missions and Select: the equipment panel
    static void OpenEquipment(int mission = 0)
    {
        Get("ChapterBoards/Board C1/Photos/Photo A1").GetComponent<ActPhotoController>().button.onClick.Invoke();
        Host.Run(5);
        Get("Canvas/MainScrollView/MainScroll/Panels/MissionSelectPanel/Viewport/Content").transform.GetChild(mission)
            .GetComponent<MissionButtonController>().button.onClick.Invoke();
        Click("Canvas/BottomBar/Select");
    }

    static string Panels(string path) { return "Canvas/MainScrollView/MainScroll/Panels/" + path; }

    static bool AvatarHolds(string slot, int weapon)
    {
        Transform model = Get("Equipments3D/Avatar/" + slot).transform.Find(WeaponPrefab(weapon));
        return model != null && model.gameObject.activeSelf;
    }

    [Fact]
    public void TheWeaponStoreShowsEachWeaponWithItsStatsAndTierRequirements()
    {
        StartGame(2);

        OpenStore(WeaponPrefab(TasCompact));
        Assert.Equal(GunsController.instance.GetTotalInventoryLength(), Get("Canvas/Store/ScrollView/Container").transform.childCount);
        Assert.StartsWith("1/2 ", Text("Canvas/Store/TierStats/Weapons/Name"));
        Assert.False(Button("Canvas/Store/BuyButtons/NormalCurrency").interactable);

        OpenStore(WeaponPrefab(Model8));
        Assert.Equal("Model 8 Special", Get("Equipments3D/WeaponName").GetComponent<TextMesh>().text);
        Assert.Equal("1.5", Text("Canvas/Store/WeaponStats/Weight/Value"));
        Assert.Equal("1,500", Text("Canvas/Store/BuyButtons/NormalCurrency/Text"));
        Assert.Null(GameObject.Find("Canvas/Store/TierStats"));
        AssertNoNewExceptions();
    }

    [Fact]
    public void BuyingAWeaponTakesItsPriceOnceEquipsItAndOpensTheGunCase()
    {
        StartGame(2);
        GiveCash(2000);
        GameObject canvas = Get("Canvas");

        OpenStore(WeaponPrefab(Model8));
        Click("Canvas/Store/BuyButtons/NormalCurrency");
        Yes(MenuManager.instance.ConfirmationPopUp);

        Assert.Equal(500, Cash);
        Assert.True(Save.guns[Model8].bought);
        Assert.Equal(Model8, PlayerPrefs.GetInt("PLR_mainWeaponIndex"));
        MenuProductBoughtPanel gunCase = MenuManager.instance.WeaponBoughtPanel;
        Assert.True(gunCase.GetPopUpActive());
        Assert.False(canvas.activeSelf);

        // the case's animation shows the padlocks; the player shoots both and the weapon comes out
        gunCase.ShowButtons();
        Click(gunCase, "MyChild/PadlockLeft");
        Assert.Empty(gunCase.GetComponentsInChildren<MenuWeaponMaterial>());
        Click(gunCase, "MyChild/PadlockRight");
        Assert.Single(gunCase.GetComponentsInChildren<MenuWeaponMaterial>());
        Click(gunCase, "MyChild/ButtonClose");
        Assert.True(canvas.activeSelf);
        Assert.False(gunCase);

        AssertNoNewExceptions();
        Restart();
        Assert.True(Save.guns[Model8].bought);
        Assert.Equal(Model8, MenuManager.instance.GetMainWeaponIndex());
        Assert.Equal(500, Cash);

        // the old Menu's store: the case closes back onto the hub, and a second purchase opens it again
        GiveCash(50000);
        LoadScene("Menu");
        foreach (string weapon in new[] { "Tas Compact", "Sawed-Off Shotgun" })
        {
            Click("MenuUI/MainScreen/Tabs/TabWeapons");
            Click(Object.FindObjectsOfType<MenuWeaponSelected>(true).First(w => w.GetComponentInChildren<Text>(true).text == weapon), "");
            Click("MenuUI/MainScreen/StoreWeapons/Store/InfoWeapons/InfoPanel/ButtonsAction/ButtonsBuy/ButtonBuyNormal");
            Host.Run(30);
            Click("MenuUI/MainScreen/StoreWeapons/Store/InfoWeapons/ConfirmationPanel/ButtonConfirm");
            Host.RunSeconds(2.5f); // the "bought" pop-up closes itself
            gunCase = Find<MenuProductBoughtPanel>();
            Assert.True(gunCase.GetPopUpActive() && !At("MenuUI/BarPanel").activeSelf);
            Click(gunCase, "MyChild/ButtonClose");
            Assert.True(!gunCase.GetPopUpActive() && At("MenuUI/BarPanel").activeSelf && At("MenuUI/MainScreen/StatsScreen").activeInHierarchy);
        }
        Assert.True(Save.guns[TasCompact].bought && Save.guns[SawedOff].bought);
        AssertNoNewExceptions();
    }

    [Fact]
    public void WithoutEnoughCurrencyTheStoreRefusesAndNothingChanges()
    {
        StartGame(2);
        GiveCash(1000);

        OpenStore(WeaponPrefab(Model8));
        Assert.False(Button("Canvas/Store/BuyButtons/NormalCurrency").interactable);
        Assert.False(Button("Canvas/Store/BuyButtons/PremiumCurrency").interactable);
        // and a purchase confirmed anyway is refused
        Click("Canvas/Store/BuyButtons/NormalCurrency");
        Yes(MenuManager.instance.ConfirmationPopUp);
        Assert.False(Save.guns[Model8].bought);
        Assert.Equal(Revolver, PlayerPrefs.GetInt("PLR_mainWeaponIndex"));
        Assert.Null(Find<MenuProductBoughtPanel>());

        OpenStore("KevlarVest_ItemPrefab", true);
        Assert.False(Button("Canvas/Store/BuyButtons/NormalCurrency").interactable);
        Click("Canvas/Store/BuyButtons/NormalCurrency");
        Yes(MenuManager.instance.ItemConfirmationPopUp);
        Assert.Equal(0, Save.items[Kevlar].quantity);

        Assert.Equal(1000, Cash);
        AssertNoNewExceptions();
    }

    [Fact]
    public void AnUpgradeRaisesTheWeaponOneLevelForItsPrice()
    {
        StartGame(2);
        GiveCash(600);

        OpenStore(WeaponPrefab(Revolver));
        Click("Canvas/Store/WeaponStats/Upgrade/UpgradeButton");
        Assert.Equal("500", Text("Canvas/Store/WeaponStats/Upgrade/BuyUpgrade/NormalCurrency/Text"));
        Click("Canvas/Store/WeaponStats/Upgrade/BuyUpgrade/NormalCurrency");
        Yes(MenuManager.instance.ConfirmationPopUp);

        Assert.Equal(1, Save.guns[Revolver].currentUpgrade);
        Assert.Equal(100, Cash);
        Assert.EndsWith(" 2", Text("Canvas/Store/WeaponStats/Upgrade/Level"));
        Assert.Equal("1.75", Text("Canvas/Store/WeaponStats/Weight/Value"));

        AssertNoNewExceptions();
        Restart();
        Assert.Equal(1, Save.guns[Revolver].currentUpgrade);
        AssertNoNewExceptions();
    }

    [Fact]
    public void ABoughtSkinIsAppliedWithItsIconAndCanBeChangedBack()
    {
        StartGame(2);
        GiveCash(1000);

        OpenStore(WeaponPrefab(Revolver));
        Click("Canvas/Store/SkinChange/NextSkin");
        Assert.Equal("Black", Get("Equipments3D/SkinName").GetComponent<TextMesh>().text);
        Click("Canvas/Store/BuySkin/NormalCurrency");
        Yes(MenuManager.instance.ConfirmationPopUp);
        Host.Run(30);

        Assert.Equal(0, Cash);
        Assert.Equal(1, Save.guns[Revolver].currentSkin);
        Assert.Contains(1, Save.guns[Revolver].skinsBought);
        Assert.EndsWith("_Skin1_Icon", MenuManager.instance.GetWeaponIcon(Revolver).name);

        Click("Canvas/Store/SkinChange/PreviousSkin");
        Click("Canvas/Store/ApplySkin");
        Host.Run(30);
        Assert.Equal(0, Save.guns[Revolver].currentSkin);
        Assert.EndsWith("_Skin0_Icon", MenuManager.instance.GetWeaponIcon(Revolver).name);

        AssertNoNewExceptions();
        Restart();
        Assert.Equal(0, Save.guns[Revolver].currentSkin);
        Assert.Contains(1, Save.guns[Revolver].skinsBought);
        AssertNoNewExceptions();
    }

    [Fact]
    public void BuyingNItemsAddsNAndTakesNTimesThePrice()
    {
        StartGame(2);
        GiveCash(10000);

        OpenStore("KevlarVest_ItemPrefab", true);
        Click("Canvas/Store/BuyButtons/NormalCurrency");
        ItemConfirmationPopUp quantity = MenuManager.instance.ItemConfirmationPopUp;
        Click(quantity, "buttonAdd");
        Click(quantity, "buttonAdd");
        Assert.Equal("3", quantity.transform.Find("quantityText").GetComponent<Text>().text);
        Yes(quantity);

        Assert.Equal(3, Save.items[Kevlar].quantity);
        Assert.Equal(1000, Cash);
        Assert.Equal("3", Text("Canvas/Store/ItemStats/OnInventory/Value"));

        AssertNoNewExceptions();
        Restart();
        Assert.Equal(3, Save.items[Kevlar].quantity);
        Assert.Equal(1000, Cash);
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheEquippedWeaponsAreSavedAndTheAvatarAndItemsShowTheLoadout()
    {
        StartGame(2);
        Own(SawedOff);
        InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.GetItem(Kevlar), 1);

        OpenEquipment();
        Click(Panels("EquipmentPanel/Weapons/SpecialWeapon"));
        Get(Panels("InventorySelectPanel/Viewport/Content")).GetComponentInChildren<InventoryButtonController>().button.onClick.Invoke();
        Assert.Equal(SawedOff, PlayerPrefs.GetInt("PLR_specialWeaponIndex"));
        Assert.True(AvatarHolds("HandSlot", Revolver) && AvatarHolds("BackpackSlot", SawedOff));
        Click(Panels("EquipmentPanel/Weapons/Swap"));
        Assert.True(AvatarHolds("HandSlot", SawedOff) && AvatarHolds("HolsterSlot", Revolver));

        Click(Panels("EquipmentPanel/Items"));
        Get(Panels("InventorySelectPanel/Viewport/Content")).GetComponentsInChildren<InventoryItemButtonController>()[Kevlar - 1].addButton.onClick.Invoke();
        Assert.Equal(new[] { InventoryController.instance.GetItem(Kevlar).key }, InventoryController.instance.equippedItems);
        Assert.Equal("× 3", Text(Panels("EquipmentPanel/Stats/Shields/Text")));

        AssertNoNewExceptions();
        Restart();
        Assert.Equal(SawedOff, MenuManager.instance.GetSpecialWeaponIndex());
        Assert.True(MenuManager.instance.GetStartWithSpecialWeapon());

        // unequipping deletes the key that the equipping wrote (the same key, written and deleted)
        OpenEquipment();
        Click(Panels("EquipmentPanel/Weapons/SpecialWeapon"));
        Click(Panels("InventorySelectPanel/Viewport/Content/Unequip"));
        Assert.False(PlayerPrefs.HasKey("PLR_specialWeaponIndex"));
        Assert.True(AvatarHolds("HandSlot", Revolver) && !AvatarHolds("BackpackSlot", SawedOff));
        AssertNoNewExceptions();
    }

    [Fact]
    public void AMissionsOwnSpecialWeaponShowsTheAmmoOfItsCurrentUpgrade()
    {
        StartGame(2);
        Own(SawedOff);
        Save.guns[SawedOff].currentUpgrade = 2;
        PlayerPrefs.SetInt("PLR_currentMissionStage_C1_A1", 11);

        // C1_A1_M4_D3 hands the player the Sawed-Off Shotgun (with its ammo at its current upgrade, not upgrade 0)
        OpenEquipment(11);
        WeaponUpgrades upgrade = GunsController.instance.GetWeapon(SawedOff).WeaponUpgrades[2];
        Assert.Equal("× " + (upgrade.clips + 1) * upgrade.clipSize, Text(Panels("EquipmentPanel/Stats/Bullets/Text")));
        Assert.False(Button(Panels("EquipmentPanel/Weapons/SpecialWeapon")).interactable);
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheOldMenuEquipmentPopUpShowsEachWeaponsOwnUpgradeAndFillsTheItemSlots()
    {
        StartGame(2);
        Own(Model8);
        Save.guns[Model8].currentUpgrade = 1;
        InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.GetItem(Kevlar), 1);
        LoadScene("Menu");

        // the stats of Model 8 are its own (upgrade 1), not those of the weapon at its sorted place
        Click("MenuUI/MainScreen/StatsScreen/Inventory/WeaponsBG/MainWeaponButton");
        EquipmentContainer model8 = UnityEngine.Object.FindObjectsOfType<EquipmentContainer>().First(c => c.gameObject.activeInHierarchy && c.GetGunsControllerInventoryIndex() == Model8);
        WeaponUpgrades upgrade = GunsController.instance.GetWeapon(Model8).WeaponUpgrades[1];
        Assert.Equal(upgrade.reloadTime.ToString(), model8.transform.Find("WeaponInfo/ReloadValue").GetComponent<Text>().text);
        Assert.NotEqual(GunsController.instance.GetWeapon(Model8).WeaponUpgrades[0].reloadTime, upgrade.reloadTime);
        MasterController.instance.MenuUIController.HideEquipmentPopUp();

        Click("MenuUI/MainScreen/StatsScreen/Inventory/ItemsBG/Slot0");
        UnityEngine.Object.FindObjectsOfType<EquipmentContainer>().First(c => c.gameObject.activeInHierarchy && c.GetEquippableItemIndex() == Kevlar)
            .GetComponent<Button>().onClick.Invoke();
        Assert.Equal(InventoryController.instance.GetItem(Kevlar).key, PlayerPrefs.GetString("PLR_Slot_0"));

        AssertNoNewExceptions();
        Restart();
        Assert.Equal(InventoryController.instance.GetItem(Kevlar), InventoryController.instance.GetItemEquippedOnSlot(0));
        AssertNoNewExceptions();
    }

    [Fact]
    public void AnOverweightLoadoutOffersKeepMainKeepSpecialOrGuirlProteinEachUnderTheLimit()
    {
        StartGame(2);
        Own(ThunderHawk, SawedOff, MA01);
        AdjustWeightPopUp popUp = MasterController.instance.AdjustWeightPopUp;
        OpenEquipment();
        int tokens = MenuManager.instance.GetTokensAmount();

        // the player has equipped more than the limit and presses Play
        System.Action overweightPlay = () =>
        {
            MenuManager.instance.SetMainWeapon(ThunderHawk);
            MenuManager.instance.SetSpecialWeapon(MA01);
            Assert.True(MenuManager.instance.GetWeightOfEquipped() > MenuManager.instance.GetMaxWeight());
            Click("Canvas/BottomBar/Play/PlayButton");
            Assert.True(popUp.GetPopUpActive());
        };

        overweightPlay();
        Click(popUp, "Window/KeepMainWeapon/Apply");
        Assert.Equal(new[] { ThunderHawk, SawedOff }, new[] { MenuManager.instance.GetMainWeaponIndex(), MenuManager.instance.GetSpecialWeaponIndex() });
        Assert.True(MenuManager.instance.GetWeightOfEquipped() <= MenuManager.instance.GetMaxWeight());

        overweightPlay();
        Click(popUp, "Window/KeepSpecialWeapon/Apply");
        Assert.Equal(new[] { Revolver, MA01 }, new[] { MenuManager.instance.GetMainWeaponIndex(), MenuManager.instance.GetSpecialWeaponIndex() });
        Assert.True(MenuManager.instance.GetWeightOfEquipped() <= MenuManager.instance.GetMaxWeight());

        // without Guirl Protein its button opens the item store on it; with one it is equipped and the weight limit skipped
        overweightPlay();
        Click(popUp, "Window/GuirlProtein/Apply");
        Assert.Equal("Guirl Protein", Get("Equipments3D/ItemName").GetComponent<TextMesh>().text);
        InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.GetItem(GuirlProtein), 1);
        Click("Canvas/Back");
        OpenEquipment();
        overweightPlay();
        Click(popUp, "Window/GuirlProtein/Apply");
        Assert.Contains(GuirlProtein, InventoryController.instance.equippedItems);
        Assert.Equal(tokens, MenuManager.instance.GetTokensAmount());
        Click("Canvas/BottomBar/Play/PlayButton");
        Assert.False(popUp.GetPopUpActive());
        Assert.Equal(tokens - 1, MenuManager.instance.GetTokensAmount());
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheWeaponBuyNoticeOffersAnAffordableWeaponOnceAndBuysIt()
    {
        StartGame(2);
        GiveCash(1500);
        Restart();

        WeaponBuyNotification notice = Find<WeaponBuyNotification>();
        Assert.True(notice.GetPopUpActive());
        Assert.Equal("Model 8 Special", notice.transform.Find("weaponNameText").GetComponent<Text>().text);
        Click(notice, "buttonBuy");
        Yes(MenuManager.instance.ConfirmationPopUp);
        Assert.True(Save.guns[Model8].bought);
        Assert.Equal(0, Cash);
        Assert.True(MenuManager.instance.WeaponBoughtPanel.GetPopUpActive());

        GiveCash(1500);
        AssertNoNewExceptions();
        Restart();
        Assert.True(Save.guns[Model8].bought && Save.guns[Model8].presented);
        Assert.False(Find<WeaponBuyNotification>() && Find<WeaponBuyNotification>().GetPopUpActive());
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheSpecialSaleChargesItsDiscountedPriceOnce()
    {
        StartGame(2);
        PlayerPrefs.SetInt("PLR_timesPlayed", 5);
        PlayerPrefs.SetInt("PLR_timesPlayedTemp", 5);
        foreach (string tutorial in new[] { "MainMenu", "BuySpecialWeapon", "BuyAdrenaline", "BigHead", "Congratulations" })
            PlayerPrefs.SetInt("TUT_presented" + tutorial, 1);
        InventoryController.instance.GainCurrency(1, 5);
        LoadScene("Menu");
        Host.RunSeconds(1);

        // 3 Adrenalines at 10 diamonds each, half price: 15 in all, not 15 for each
        MenuSpecialSalePopUp sale = Find<MenuSpecialSalePopUp>();
        Assert.True(sale.GetPopUpActive());
        Assert.Equal("15", sale.transform.Find("MainWindow/ButtonBuy/Quantity").GetComponent<Text>().text);
        Assert.Equal("ADRENALINE", sale.transform.Find("MainWindow/ElementName").GetComponent<Text>().text);

        // not enough diamonds: the sale's pack window; a paid pack shows "+N", then the bar's count, then the sale again
        Click(sale, "MainWindow/ButtonBuy");
        Assert.False(sale.GetPopUpActive());
        StandInStore.PayNextPurchase();
        Click(sale.transform.Find("CurrencyStoreWindow/ScrollRect/Content").GetChild(0), "");
        int pack = StoreController.instance.GetCurrencyPremiumPackSize(0);
        CurrencyPremiumPopUp toast = MasterController.instance.MenuPopUpController.GetCurrencyPremiumPopUp();
        Assert.Equal("+" + pack, toast.transform.Find("Window/Amount").GetComponent<Text>().text);
        toast.GetComponentInChildren<MenuCurrencyPremiumEvents>(true).UpdateCurrency();
        Host.RunSeconds(3);
        Assert.Equal((5 + pack).ToString("n0"), Text("MenuUI/BarPanel/PremiumCurrency/Quantity"));
        Assert.True(sale.GetPopUpActive());
        Click(sale, "MainWindow/ButtonBuy");
        Assert.Equal(pack - 10, InventoryController.instance.GetPremiumCurrencyAmount());
        Assert.Equal(3, Save.items[Adrenaline].quantity);

        AssertNoNewExceptions();
        Restart();
        LoadScene("Menu");
        Host.RunSeconds(1);
        Assert.False(Find<MenuSpecialSalePopUp>() && Find<MenuSpecialSalePopUp>().GetPopUpActive());
        Assert.Equal(pack - 10, InventoryController.instance.GetPremiumCurrencyAmount());
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheBigHeadModOnceUnlockedIsKeptAndApplied()
    {
        StartGame(6);
        LoadScene("Menu");
        Assert.Null(GameObject.Find("MenuUI/MainScreen/Tabs/TabMods"));

        PlayerPrefs.SetInt("PLR_currentStage", 7);
        AssertNoNewExceptions();
        Restart();
        LoadScene("Menu");
        Click("MenuUI/MainScreen/Tabs/TabMods");
        Toggle toggle = Get("MenuUI/MainScreen/ModsScreen/BigHead/BigHeadToggle").GetComponent<Toggle>();
        Assert.True(toggle.interactable);
        toggle.isOn = true;
        Assert.Equal(1.75f, Get("ModelChar/CharDrag/Joan/Head").transform.localScale.x);

        AssertNoNewExceptions();
        Restart();
        Assert.True(InventoryController.instance.GetBigHeadMode());
        LoadScene("Menu");
        Assert.Equal(1.75f, Get("ModelChar/CharDrag/Joan/Head").transform.localScale.x);
        Click("MenuUI/MainScreen/Tabs/TabMods");
        Assert.True(Get("MenuUI/MainScreen/ModsScreen/BigHead/BigHeadToggle").GetComponent<Toggle>().isOn);
        AssertNoNewExceptions();
    }
}
