using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DraveZo;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Premium-currency packs, the "+N" toast, tokens, ad rewards, the continue screen and the daily reward.
public class PacksTokensAdsDailyRewardTests : GameTest
{
    static InventoryController Inventory { get { return InventoryController.instance; } }
    static int Diamonds { get { return Inventory.GetPremiumCurrencyAmount(); } }
    static int Tokens { get { return Inventory.GetTokensQuantity(); } }
    static SaveDataOnJson Save { get { return SavedDataController.instance.saveDataOnJson; } }

    static new void Click(string path) { Click(At(path).GetComponent<Button>()); }
    static void Click(Button button) { button.onClick.Invoke(); Host.Run(5); }
    static string Text(Component c, string name) { return c.GetComponentsInChildren<Text>(true).First(t => t.name == name).text; }
    static Button ChildButton(Component c, string name) { return c.GetComponentsInChildren<Button>(true).First(b => b.name == name); }
    static void SetDate(string key, TimeSpan ago) { PlayerPrefs.SetString(key, DateTime.Now.Subtract(ago).ToBinary().ToString()); }

    static MenuReceivedEquippablePopUp YouGot { get { return MenuManager.instance.ReceivedEquippablePopUp; } }
    static string[] YouGotQuantities()
    {
        return YouGot.GetComponentsInChildren<EquippableUI>(true).Where(e => e.gameObject.activeSelf).Select(e => e.quantity.text).ToArray();
    }

    // MissionSelect: the play button of a mission
    static void Play() { Find<MissionSelectionScreenController>().ClickEvent_PlayButton("C1_A1_M1_D1"); Host.Run(5); }
    static void SetCurrency(CurrenciesDatabase.CurrencyType type, int quantity) { Save.currencies[(int)type].quantity = quantity; }

    [Fact]
    public void APremiumPackIsCreditedOnlyWhenTheStoreAnswersPaid()
    {
        StartGame(2);
        Click("Canvas/TopBar/Diamonds");
        Button pack550 = At("Canvas/Packs").GetComponentsInChildren<StoreButtonPackController>(true)[1].button;

        Click(pack550);
        Assert.Equal("currency_premium_pack_01", StandInStore.requested.Last());
        Assert.Equal(0, Diamonds);

        StandInStore.PayNextPurchase();
        Click(pack550);
        Assert.Equal(550, Diamonds);
        Assert.Equal(new[] { "550" }, YouGotQuantities());
        Assert.Equal("550", At("Canvas/TopBar/Diamonds/Text").GetComponent<Text>().text);

        Click(pack550);
        Restart();
        Assert.Equal(550, Diamonds);
        AssertNoNewExceptions();
    }

    // the pack methods of the old Menu hub and of the continue screen bought a pack nobody credited
    [Fact]
    public void EveryPackMethodCreditsItsOwnPackOnce()
    {
        StartGame(2);
        LoadScene("Menu");
        MenuGameController menu = Find<MenuGameController>();
        for (int n = 0; n < 6; n++)
        {
            int before = Diamonds;
            StandInStore.PayNextPurchase();
            typeof(MenuGameController).GetMethod("BuyCurrencyPremiumPack" + n).Invoke(menu, new object[] { false });
            Host.Run(5);
            Assert.Equal(before + StoreController.instance.GetCurrencyPremiumPackSize(n), Diamonds);
        }
        AssertNoNewExceptions();
    }

    [Fact]
    public void FreeDiamondsInTheMenuShowThePlusNToastAndCountTheDiamondsUp()
    {
        StartGame(2);
        LoadScene("Menu");
        Click("MenuUI/BarPanel/ButtonPremiumStore");
        Click("MenuUI/CurrencyPremiumScreen/ButtonFreeDiamonds");

        Assert.Equal(2, Diamonds);
        CurrencyPremiumPopUp toast = MasterController.instance.MenuPopUpController.GetCurrencyPremiumPopUp();
        Assert.True(toast.GetPopUpActive());
        Assert.Equal("+2", Text(toast, "Amount"));
        Text barDiamonds = At("MenuUI/BarPanel/PremiumCurrency/Quantity").GetComponent<Text>();
        Assert.Equal("0", barDiamonds.text);

        toast.GetComponentInChildren<MenuCurrencyPremiumEvents>(true).UpdateCurrency(); // the toast's animation event
        Host.RunSeconds(3.5f);
        Assert.Equal("2", barDiamonds.text);
        Assert.False(toast.GetPopUpActive());
        AssertNoNewExceptions();
    }

    [Fact]
    public void AMissionCostsATokenAndTokensComeBackByTheSavedDateWithTheTimeLeftShown()
    {
        StartGame(2);
        Play();
        Assert.Equal(4, Tokens);
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "C1_A1_M1_D1", 300));

        LoadScene("MissionSelect");
        SetCurrency(CurrenciesDatabase.CurrencyType.Token, 0);
        SetDate("CFG_lastTokenRecoverDate", TimeSpan.FromMinutes(5));
        Play();
        Assert.Equal("MissionSelect", Host.ActiveSceneName);
        MenuLevelTokensPopUp popUp = MasterController.instance.MenuLevelTokensPopUp;
        Assert.True(popUp.GetPopUpActive());
        Assert.Equal("0/5", Text(popUp, "tokensQuantityText"));
        Assert.Matches("^1[45]:[0-5][0-9]$", Text(popUp, "timeNumber"));

        SetDate("CFG_lastTokenRecoverDate", TimeSpan.FromMinutes(45));
        Host.RunSeconds(1.5f);
        Assert.Equal(2, Tokens);
        Assert.Equal("2/5", Text(popUp, "tokensQuantityText"));
        Assert.Matches("^(20:00|19:[0-5][0-9])$", Text(popUp, "timeNumber"));

        SetDate("CFG_lastTokenRecoverDate", TimeSpan.FromHours(10));
        Host.RunSeconds(1.5f);
        Assert.Equal(5, Tokens);
        Assert.Equal("00:00", Text(popUp, "timeNumber"));

        // the Menu's own check wakes when the token's 20 minutes from the saved date are up, the clock having moved on
        SetCurrency(CurrenciesDatabase.CurrencyType.Token, 4);
        SetDate("CFG_lastTokenRecoverDate", TimeSpan.FromMinutes(19.5));
        LoadScene("Menu");
        SetDate("CFG_lastTokenRecoverDate", TimeSpan.FromMinutes(20.5));
        Host.RunSeconds(40);
        Assert.Equal(5, Tokens);
        AssertNoNewExceptions();
    }

    [Fact]
    public void RefillingTokensWithDiamondsTakesTheCostOnce()
    {
        StartGame(2);
        SetCurrency(CurrenciesDatabase.CurrencyType.Token, 0);
        SetCurrency(CurrenciesDatabase.CurrencyType.Premium, 15);
        Play();
        MenuLevelTokensPopUp popUp = MasterController.instance.MenuLevelTokensPopUp;
        Assert.Equal("10", Text(popUp, "buyButtonText"));

        Click(ChildButton(popUp, "buyButton"));
        Assert.Equal(5, Diamonds);
        Assert.Equal(5, Tokens);
        Host.RunSeconds(1);
        Assert.False(popUp.GetPopUpActive());
        AssertNoNewExceptions();
    }

    // the refill took the tokens even when the diamonds could not be spent
    [Fact]
    public void TokensAreNotRefilledWithoutEnoughDiamonds()
    {
        StartGame(2);
        SetCurrency(CurrenciesDatabase.CurrencyType.Token, 0);
        SetCurrency(CurrenciesDatabase.CurrencyType.Premium, 9);
        Play();
        MenuLevelTokensPopUp popUp = MasterController.instance.MenuLevelTokensPopUp;
        Click(ChildButton(popUp, "buyButton"));
        Assert.Equal(new[] { 9, 0 }, new[] { Diamonds, Tokens });
        Assert.False(popUp.GetPopUpActive());
        Assert.True(At("Canvas/Packs").activeSelf);

        MenuManager.instance.RecoverAllTokensByCurrencyPremium();
        Assert.Equal(new[] { 9, 0 }, new[] { Diamonds, Tokens });
        AssertNoNewExceptions();
    }

    // endless tokens were paid for but never took effect
    [Fact]
    public void EndlessTokensStopTokensBeingSpentUntilTheyEnd()
    {
        StartGame(2);
        SetCurrency(CurrenciesDatabase.CurrencyType.Premium, 100);
        LoadScene("MenuLevel");
        Click("Canvas/TopBar/Tokens/ButtonEndlessTokens");
        Click("EndlessTokensPopUp/Content/Option3");
        Assert.Equal(100, Diamonds);
        Assert.True(Find<MenuLevelEndlessTokensPopUp>().GetStoreIsOpen());

        Click("EndlessTokensPopUp/Content/Option1");
        Assert.Equal(70, Diamonds);
        Host.RunSeconds(1);
        Assert.Matches("^00:59:[0-5][0-9]$", At("Canvas/TopBar/Tokens/TimeNumber").GetComponent<Text>().text);

        LoadScene("MissionSelect");
        Play();
        Assert.Equal(5, Tokens);

        LoadScene("MissionSelect");
        SetDate("CFG_EndlessTokensDate", TimeSpan.FromHours(2));
        Play();
        Assert.Equal(4, Tokens);
        AssertNoNewExceptions();
    }

    [Fact]
    public void AWatchedAdGrantsFreeDiamondsOrATokenShownInTheYouGotPopUp()
    {
        StartGame(2);
        Click("Canvas/AdAvailable");
        Assert.Equal(2, Diamonds);
        Assert.True(YouGot.GetPopUpActive());
        Assert.Equal(new[] { "2" }, YouGotQuantities());
        Click(ChildButton(YouGot, "buttonClose"));
        Assert.False(YouGot.GetPopUpActive());

        SetCurrency(CurrenciesDatabase.CurrencyType.Token, 0);
        Play();
        MenuLevelTokensPopUp popUp = MasterController.instance.MenuLevelTokensPopUp;
        Click(ChildButton(popUp, "adButton"));
        Assert.Equal(1, Tokens);
        Host.RunSeconds(1);
        Assert.False(popUp.GetPopUpActive());
        Assert.Equal(new[] { "1" }, YouGotQuantities());
        AssertNoNewExceptions();
    }

    [Fact]
    public void AWatchedAdGivesAnItemOfTheStore()
    {
        StartGame(2);
        Find<MissionSelectionScreenController>().ClickEvent_Store_Items();
        MenuManager.instance.SelectButton_Item(1);
        Host.Run(5);
        Click("Canvas/Store/BuyButtons/Ad");
        Assert.Equal(1, Save.items[1].quantity);
        Assert.Equal(new[] { "1" }, YouGotQuantities());
        Save.items[1].quantity = 10; // Adrenaline's limit
        Click("Canvas/Store/BuyButtons/Ad");
        Assert.Equal(10, Save.items[1].quantity);
        AssertNoNewExceptions();
    }

    // each reward added another OK listener, so OK ran once per reward shown so far
    [Fact]
    public void ASecondRewardInARowAdvancesThePopUpQueueOnce()
    {
        StartGame(2);
        int shown = 0;
        List<Action> queue = (List<Action>)typeof(MasterController).GetField("listEvents", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MasterController.instance);
        queue.AddRange(Enumerable.Repeat<Action>(() => shown++, 3)); // pop-ups waiting after the rewards

        Click("Canvas/AdAvailable");
        Click(ChildButton(YouGot, "buttonClose"));
        Click("Canvas/AdAvailable");
        Click(ChildButton(YouGot, "buttonClose"));
        Assert.Equal(2, shown);
        AssertNoNewExceptions();
    }

    static void Die()
    {
        GameController game = MasterController.instance.GameController;
        Assert.True(Host.RunUntil(() => { if (game.GetLives() > 0) game.LoseLife(); return MasterController.instance.UIController.GetContinueScreenActive(); }, 600));
    }

    [Fact]
    public void OnDeathTheContinueScreenOffersAnAdThatRevives()
    {
        StartGame();
        Die();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(At("CameraContinue/Continue/PanelAdrenalineShot/ButtonWatchVideo").GetComponent<Button>().interactable);

        Click("CameraContinue/Continue/PanelAdrenalineShot/ButtonWatchVideo");
        GameController game = MasterController.instance.GameController;
        Assert.False(MasterController.instance.UIController.GetContinueScreenActive());
        Host.RunSeconds(12);
        Assert.False(game.GetPlayerIsDead());
        Assert.True(game.GetLives() > 0);
        AssertNoNewExceptions();
    }

    [Fact]
    public void WithoutADiamondTheContinueScreenSellsDiamondsThenOneDiamondRevives()
    {
        StartGame();
        Die();
        Click("CameraContinue/Continue/PanelAdrenalineShot/ButtonUseDiamonds");
        Assert.True(At("CameraContinue/Continue/PanelPurchaseConfirmation").activeSelf);
        Host.RunSeconds(12);
        Assert.True(MasterController.instance.UIController.GetContinueScreenActive());

        Click("CameraContinue/Continue/PanelPurchaseConfirmation/ButtonPurchaseDiamonds");
        Assert.Equal(0, Diamonds);
        StandInStore.PayNextPurchase();
        Click("CameraContinue/Continue/PanelPurchaseConfirmation/ButtonPurchaseDiamonds");
        Assert.Equal(100, Diamonds);

        Click("CameraContinue/Continue/PanelPurchaseConfirmation/ButtonCancel");
        Click("CameraContinue/Continue/PanelAdrenalineShot/ButtonUseDiamonds");
        Assert.Equal(99, Diamonds);
        Assert.False(MasterController.instance.UIController.GetContinueScreenActive());
        Host.RunSeconds(12);
        Assert.False(MasterController.instance.GameController.GetPlayerIsDead());
        AssertNoNewExceptions();
    }

    [Fact]
    public void GivingUpOrLettingTheCountdownEndIsGameOver()
    {
        StartGame();
        Die();
        Click("CameraContinue/Continue/PanelAdrenalineShot/ButtonGiveUp");
        Assert.False(MasterController.instance.UIController.GetContinueScreenActive());
        Assert.True(MasterController.instance.GameController.GetPlayerIsDead());

        Restart();
        Die();
        Host.RunSeconds(11);
        Assert.False(MasterController.instance.UIController.GetContinueScreenActive());
        Assert.True(MasterController.instance.GameController.GetPlayerIsDead());
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheDailyRewardGivesItsDiamondsOnceADayAndMoreAfterAVideo()
    {
        SetDate("CFG_lastDailyRewardDate", TimeSpan.FromHours(25));
        StartGame(2);
        MenuDailyReward daily = MasterController.instance.MenuDailyReward;
        Assert.True(daily.GetPopUpActive());
        Assert.Equal(new[] { "2", "6" }, daily.GetComponentsInChildren<Text>(true).Where(t => t.name.StartsWith("amountTexts")).Select(t => t.text));
        Click(ChildButton(daily, "buttonGetItNow"));
        Assert.Equal(2, Diamonds);
        Assert.False(daily.GetPopUpActive());

        Restart();
        Assert.False(MasterController.instance.MenuDailyReward.GetPopUpActive());
        Assert.Equal(2, Diamonds);

        SetDate("CFG_lastDailyRewardDate", TimeSpan.FromHours(25));
        Restart();
        Click(ChildButton(MasterController.instance.MenuDailyReward, "buttonWatchVideo"));
        Assert.Equal(8, Diamonds);

        // in the old Menu the start-up queue goes on to the main screen once the reward is taken
        SetDate("CFG_lastDailyRewardDate", TimeSpan.FromHours(25));
        LoadScene("Menu");
        Transform menu = Find<MenuUIController>().transform;
        Assert.False(menu.Find("MainScreen").gameObject.activeSelf);
        Click(ChildButton(MasterController.instance.MenuPopUpController.GetMenuDailyReward(), "buttonGetItNow"));
        Assert.Equal(10, Diamonds);
        Assert.True(menu.Find("MainScreen/StatsScreen").gameObject.activeInHierarchy && At("ModelChar").activeSelf);
        AssertNoNewExceptions();
    }
}
