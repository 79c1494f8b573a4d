using System.IO;
using System.Linq;
using DraveZo;
using UnityEngine;
using Xunit;

// The saved data: a new save built from the catalogues, changed through InventoryController, kept over a restart.
public class SaveDataTests : GameTest
{
    [Fact]
    public void NewSaveIsBuiltFromTheCataloguesAndChangesSurviveARestart()
    {
        StartGame();
        SaveDataOnJson save = SavedDataController.instance.saveDataOnJson;
        Assert.Equal(GunsController.instance.weaponInventory.Count, save.guns.Count);
        Assert.Equal(Resources.Load<ItemsDatabase>("ItemsDatabase").items.Count, save.items.Count);
        Assert.Equal(4, save.currencies.Count);
        Assert.Equal(2, save.playerProgress.Count);
        Assert.Contains(save.missions, m => m.name == "C1_A1_M1_D1");

        InventoryController.instance.GainCurrency(CurrenciesDatabase.CurrencyType.Normal, 250);
        Assert.False(InventoryController.instance.SpendCurrency(CurrenciesDatabase.CurrencyType.Normal, 251));
        Assert.True(InventoryController.instance.SpendCurrency(CurrenciesDatabase.CurrencyType.Normal, 50));
        Restart();

        Assert.Equal(200, InventoryController.instance.GetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Normal));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SaveData.json")));
    }

    // every prefab that MasterController and the pop-up getters load carries the component the code takes from it
    [Fact]
    public void PrefabsLoadWithTheirComponents()
    {
        StartGame();
        (string, System.Type)[] prefabs =
        {
            ("SavedDataController", typeof(SavedDataController)), ("IconGenerator", typeof(IconGenerator)), ("SoundController", typeof(SoundController)),
            ("GunsController", typeof(GunsController)), ("AdsController", typeof(AdsController)), ("InternetController", typeof(InternetController)),
            ("TextController", typeof(TextController)), ("StoreController", typeof(StoreController)), ("PlayerLevelController", typeof(PlayerLevelController)),
            ("LoadingAnimation", typeof(FXLoadingAnimationController)), ("TutorialsController", typeof(TutorialsController)),
            ("InventoryController", typeof(InventoryController)), ("ErrorMessageController", typeof(ErrorMessageController)),
            ("AnalyticsController", typeof(AnalyticsController)), ("PushNotificator", typeof(PushNotificator)), ("UserConfigController", typeof(UserConfigController)),
            ("DevDebuggerCanvas", typeof(DevDebugger)), ("EventSystem", typeof(UnityEngine.EventSystems.EventSystem)), ("MenuManager", typeof(MenuManager)),
            ("TokensPopUpPanel", typeof(MenuLevelTokensPopUp)), ("DailyRewardPopUp", typeof(MenuDailyReward)), ("AdjustWeightPopUp", typeof(AdjustWeightPopUp)),
            ("WeaponBuyNotificationPopUp", typeof(WeaponBuyNotification)), ("RatePopUp", typeof(RatePopUp)), ("ConfirmationPopUp", typeof(ConfirmationPopUp)),
            ("ItemConfirmationPopUp", typeof(ItemConfirmationPopUp)), ("ReceivedEquippablePopUp", typeof(MenuReceivedEquippablePopUp)),
            ("WeaponBoughtPanel", typeof(MenuProductBoughtPanel)), ("LevelXpPopUp", typeof(LevelXpPopUp)), ("SureShotIdleController", typeof(SureShotIdleController)),
        };
        foreach ((string path, System.Type component) in prefabs)
            Assert.True(((GameObject)Resources.Load(path, typeof(GameObject))).GetComponent(component) != null, path);
    }
}
