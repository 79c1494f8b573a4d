using System.Collections.Generic;
using System.Linq;
using DraveZo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Items in play, slow motion and combos, pause, game over and retry, mission complete, level-up
// pop-ups, music, and the post-boss and fly-by scenes. The mission camera's animation events (TimeControllerHeaders),
// the score board's and pop-ups' animation events, an enemy's shot (GameController.EnemyShot, what its shot timer
// calls) and a hit on an enemy's body part (CharacterBodyParts.Animate, what ShotController does with it) stand for
// the engine.
public class MissionOutcomeTests : GameTest
{
    const string KevlarVest = "kV3vR8sT2mQa", FastLoader = "fL8dR2wQ5zXc", XpPack = "xP7pK4cZ6vLr", CashPack = "cS8hP3kY1wEj",
        ExtraLife = "lF4eX9tR1yUb", Adrenaline = "eawEeVATxPA8", BoxOfAmmo = "bA5xO7mM3oNq", GuirlProtein = "fOOYH59zA0bI";

    static GameController Game { get { return MasterController.instance.GameController; } }
    static TimeControllerHeaders Camera { get { return MasterController.instance.TimeControllerHeaders; } }
    static InventoryController Inventory { get { return InventoryController.instance; } }
    static Transform SessionEnded { get { return MasterController.instance.UIController.transform.Find("SessionEnded/ButtonsSessionEnded"); } }

    static void WaitForScene(string name)
    {
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == name && !FXLoadingAnimationController.instance.GetCalledLoadNextScene(), 900));
        Host.Run(10);
    }

    // a returning player owns one of each item, equips them at MissionSelect and plays the mission
    void PlayMission(string mission, params string[] itemKeys)
    {
        StartGame(2);
        foreach (string key in itemKeys)
        {
            Inventory.GainItemQuantityOnInventory(Inventory.GetItem(key));
            Find<MissionSelectionScreenController>().ClickEvent_Inventory_Item_Add(Inventory.GetItem(key).index);
        }
        MenuManager.instance.PlayButton(mission);
        WaitForScene(mission);
        Camera.OpenTarges();
        Camera.AllowShooting();
    }

    static void EnemyShoots(int shots)
    {
        for (int i = 0; i < shots; i++) { Game.EnemyShot(null); Host.RunSeconds(0.3f); }
    }

    // the scene event spawns its enemies; each is hit on its gun hand, a disarm
    static void DisarmEnemiesOf(int sceneEvent)
    {
        Camera.DoEvent(sceneEvent);
        Host.RunSeconds(1f);
        foreach (HumanController enemy in Object.FindObjectsOfType<HumanController>().Where(h => h.humanType == HumanController.HumanType.Enemy && !h.GetHumanIsDead()))
            enemy.GetComponentsInChildren<CharacterBodyParts>(true).First(p => p.name == "hand_R").Animate();
    }

    // the camera's CompleteMission event, the score board's typing event, then its XP pop-up until the buttons show
    static void CompleteMission()
    {
        Camera.CompleteMission();
        Host.Run(2);
        Find<ScoreBoardController>().AnimateContentText();
        Assert.True(Host.RunUntil(() => SessionEnded.gameObject.activeInHierarchy, 900));
    }

    static int SavedQuantity(string key) { return Inventory.GetItemQuantityOnInventory(Inventory.GetItem(key)); }
    static string TextOf(Component root, string name) { return root.GetComponentsInChildren<Text>(true).First(t => t.name == name).text; }

    [Fact]
    public void EquippedItemsActAtTheirEventsAndTheVestBecomesItsDamagedCopy()
    {
        PlayMission("C1_A1_M2_D1", KevlarVest, FastLoader, CashPack, GuirlProtein, XpPack);
        Assert.Equal(3, Game.GetShields());
        Assert.Equal(3, Game.GetReloadImmediates());
        // both items of the start are spent, the one after the first spent included
        Assert.Equal((0, 0), (SavedQuantity(CashPack), SavedQuantity(GuirlProtein)));

        EnemyShoots(1);
        Assert.Equal(2, Game.GetShields());
        Assert.Equal(3, Game.GetLives());
        Assert.Equal(0, SavedQuantity(KevlarVest));
        SaveDataItems damaged = SavedDataController.instance.saveDataOnJson.items.Single(i => i.damaged);
        Assert.Equal(("Kevlar Vest (s 2)", 1), (damaged.name, damaged.quantity));

        CompleteMission();
        Assert.Equal(0, SavedQuantity(XpPack));
        Assert.Equal(2 * 45, Inventory.GetPlayerXP());
        AssertNoNewExceptions();
    }

    [Fact]
    public void LifeItemsActAtTheStartAndAtDeathAndAmmoNeedsASpecialWeapon()
    {
        PlayMission("C1_A2_M1_D1", ExtraLife, CashPack, Adrenaline, BoxOfAmmo);
        Assert.Equal(3 + 1, Game.GetLives());
        Assert.Equal(1, SavedQuantity(BoxOfAmmo));

        EnemyShoots(4);
        Host.RunSeconds(3f);
        Assert.Equal(3, Game.GetLives());
        Assert.False(Game.GetPlayerIsDead() || Game.GetGamePaused() || MasterController.instance.UIController.GetContinueScreenActive());
        Assert.Equal(1f, Time.timeScale);

        Camera.CompleteMission();
        Assert.Equal(2 * 125, Inventory.GetNormalCurrencyAmount());
        Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { ExtraLife, CashPack, Adrenaline, BoxOfAmmo }.Select(SavedQuantity));
        AssertNoNewExceptions();
    }

    [Fact]
    public void APickedUpXpBonusIsSavedBesidesTheMissionXpCreditedOnce()
    {
        StartGame();
        Camera.OpenTarges();
        Game.CollectXPBonus();
        Game.CollectCash();
        CompleteMission();
        Restart();

        Assert.Equal(100 + 40, Inventory.GetPlayerXP());
        Assert.Equal(150 + 100, Inventory.GetNormalCurrencyAmount());
    }

    [Fact]
    public void ADisarmSlowsTimeAndRaisesTheComboWithItsTextAndAnnouncer()
    {
        PlayMission("C1_A1_M2_D1");
        DisarmEnemiesOf(2);

        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(2f, Game.GetDisarmMultiplier());
        Assert.Equal(650 + 650 + 20, Game.GetScore());
        Transform combo = MasterController.instance.UIController.transform.Find("HUD/ComboText");
        Assert.Equal("DISARM COMBO", combo.GetComponent<Text>().text);
        Assert.Equal(new[] { "ANIMATE", "ANIMATE" }, combo.GetComponent<Animator>().triggerLog);
        Assert.Contains(SoundController.instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "ComboAnnouncer_1");

        Host.RunSeconds(1.6f);
        Assert.Equal(1f, Time.timeScale);
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheComboEndsWithALostLifeAndAPauseInSlowMotionResumesAtNormalSpeed()
    {
        PlayMission("C1_A1_M2_D1");
        DisarmEnemiesOf(0);
        Host.SetKey(KeyCode.Escape, true);
        Host.Run(1);
        Host.SetKey(KeyCode.Escape, false);
        Host.RunSeconds(3f);
        Assert.Equal(0f, Time.timeScale);

        Find<MenuSettingsController>().GameControllerUnPause();
        Host.RunSeconds(0.5f);
        Assert.Equal(1f, Time.timeScale);
        EnemyShoots(1);
        Assert.Equal(0f, Game.GetDisarmMultiplier());
        AssertNoNewExceptions();
    }

    [Fact]
    public void PauseStopsTimeAndOpensThePausePanelUntilResumed()
    {
        StartGame();
        Animator pausePanel = Find<MenuSettingsController>().transform.Find("PausePanel").GetComponent<Animator>();
        MasterController.instance.UIController.transform.Find("HUD/ButtonPause").GetComponent<Button>().onClick.Invoke();
        Host.RunSeconds(1f);
        Assert.True(Game.GetGamePaused());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("GOIN", pausePanel.triggerLog.Last());
        Assert.Equal(("Paused", "Paused"), (Snapshot("BGM_Mixer"), Snapshot("SFX_Mixer")));

        pausePanel.transform.Find("ConfigMainScreen/ButtonResume").GetComponent<Button>().onClick.Invoke();
        Host.RunSeconds(0.5f);
        Assert.False(Game.GetGamePaused());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("GOOUT", pausePanel.triggerLog.Last());
        Assert.Equal(("Default", "Unpaused"), (Snapshot("BGM_Mixer"), Snapshot("SFX_Mixer")));
        AssertNoNewExceptions();
    }

    static string Snapshot(string mixer) { return Resources.Load<UnityEngine.Audio.AudioMixer>("Sounds/" + mixer).currentSnapshot.name; }

    // a new player in the first mission, at the third of its four scene events, is shot down and doesn't continue
    static void LoseTheFirstMission()
    {
        Camera.OpenTarges();
        Camera.DoEvent(2);
        EnemyShoots(3);
        Assert.True(MasterController.instance.UIController.GetContinueScreenActive());
        Assert.True(Host.RunUntil(() => SessionEnded.gameObject.activeInHierarchy, 1500));
    }

    [Fact]
    public void GameOverTypesTheStatsOverTheSnapshotWithTheProgressAndProceedGoesBack()
    {
        StartGame();
        LoseTheFirstMission();
        Host.RunSeconds(2f);

        GameOverController gameOver = Find<GameOverController>();
        Assert.Equal("MISSION FAILED", TextOf(gameOver, "Title"));
        Assert.Equal(new[] { "Hits", "0", "Civilians", "0", "Accuracy", "0% (0/0)", "Score", "0" }, Enumerable.Range(0, 8).Select(i => TextOf(gameOver, "Text" + i)));
        Image snapshot = gameOver.transform.Find("GameOver/Background").GetComponent<Image>();
        Assert.True(snapshot.enabled && snapshot.sprite != null && snapshot.color.a == 1f);
        Assert.Equal(2f / 3f, Find<PlayerProgressBarController>().GetComponentsInChildren<Image>(true).First(i => i.name == "progressFill").fillAmount, 3);
        Assert.Equal("MasterOff", Snapshot("BGM_Mixer"));

        SessionEnded.Find("ButtonProceed").GetComponent<Button>().onClick.Invoke();
        WaitForScene("MissionSelect");
        Assert.Equal("MasterOn", Snapshot("BGM_Mixer"));
        AssertNoNewExceptions();
    }

    [Fact]
    public void RetryWithoutTokensOffersThemAndWithATokenReloadsTheMission()
    {
        StartGame();
        Inventory.SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token, 0);
        LoseTheFirstMission();
        Button retry = SessionEnded.Find("ButtonRetry").GetComponent<Button>();

        retry.onClick.Invoke();
        Host.RunSeconds(3f);
        Assert.True(Find<MenuLevelTokensPopUp>().transform.Find("MyChild").gameObject.activeSelf);
        Assert.Equal(1, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);

        Inventory.RecoverTokens(1);
        GameController lost = Game;
        retry.onClick.Invoke();
        Assert.True(Host.RunUntil(() => !lost, 300));
        WaitForScene("C1_A1_M1_D1");
        Assert.Equal(0, Inventory.GetTokensQuantity());
        Assert.Equal(2, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);
        Assert.Equal(3, Game.GetLives());
        AssertNoNewExceptions();
    }

    [Fact]
    public void MissionCompleteSavesTheResultGrantsTheRewardsAndProceedsToMissionSelect()
    {
        StartGame();
        SavedDataController.instance.saveDataOnJson.playerProgress[0].value = SavedDataController.instance.saveDataOnJson.playerProgress[1].value = 80;
        Camera.OpenTarges();
        DisarmEnemiesOf(2);
        CompleteMission();

        ScoreBoardController board = Find<ScoreBoardController>();
        Assert.Equal(new[] { "2", (1320).ToString("n0"), "100", "40" }, new[] { "Text1", "Text7", "Cash", "XP" }.Select(n => TextOf(board, n)));
        LevelXpPopUp xpBar = Find<LevelXpPopUp>();
        Assert.Equal(("2", "120", "250"), (TextOf(xpBar, "levelText"), TextOf(xpBar, "currentXpText"), TextOf(xpBar, "maxXpText")));
        Assert.Equal(2, Inventory.GetPremiumCurrencyAmount());

        SessionEnded.Find("ButtonProceed").GetComponent<Button>().onClick.Invoke();
        WaitForScene("MissionSelect");
        AssertNoNewExceptions();
        Restart();
        Assert.Equal("MissionSelect", Host.ActiveSceneName);
        SaveDataMissionProgress saved = PlayerLevelController.instance.GetMissionsSave("C1_A1_M1_D1");
        Assert.Equal((1, 1320, 1), (saved.stars, saved.score, saved.timesPlayed));
        Assert.Equal((100, 120), (Inventory.GetNormalCurrencyAmount(), Inventory.GetPlayerXP()));
        // the level reached on the board is not presented and rewarded again by the old Menu
        LoadScene("Menu");
        Host.RunSeconds(2f);
        Assert.False(Find<MenuXpPopUp>() && Find<MenuXpPopUp>().GetMyChildActive());
        Assert.Equal(2, Inventory.GetPremiumCurrencyAmount());
        AssertNoNewExceptions();
    }

    [Fact]
    public void AWorseReplayKeepsTheBestResultWhichCountsInTheAccumulatedHighScore()
    {
        StartGame(2);
        SaveDataMissionProgress best = PlayerLevelController.instance.GetMissionsSave("C2_A1_M1_D1");
        best.stars = 3;
        best.score = 5000;
        MenuManager.instance.PlayButton("C2_A1_M1_D1");
        WaitForScene("C2_A1_M1_D1");
        Camera.OpenTarges();
        Camera.CompleteMission();

        Assert.Equal((3, 5000, 1), (best.stars, best.score, best.timesPlayed));
        Assert.Contains(Host.Logs, l => l.Contains("score 5000 not posted to PLACEHOLDER_leaderboard_accumulated_highscore"));
        AssertNoNewExceptions();
    }

    [Fact]
    public void ANewLevelShowsTheMenuPopUpWithItsRewardsGrantedOnce()
    {
        StartGame(2);
        SavedDataController.instance.saveDataOnJson.playerProgress[0].value = 120;
        Inventory.SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token, 1);
        LoadScene("Menu");
        MenuXpPopUp popUp = Find<MenuXpPopUp>();
        MenuXpPopUpHeaders window = popUp.GetComponentInChildren<MenuXpPopUpHeaders>(true);
        Assert.True(Host.RunUntil(() => popUp.GetMyChildActive(), 60));

        window.SetTrueAllowFillBar();
        Animator level = window.transform.Find("Level").GetComponent<Animator>();
        Assert.True(Host.RunUntil(() => level.triggerLog.Contains("ANIMATE"), 900));
        window.CallNewLevelAchievedAnimation();
        Assert.True(Host.RunUntil(() => popUp.GetPopUpActive(), 900));
        Assert.Equal(("2", "+ 5"), (TextOf(window, "LevelText"), TextOf(window.transform.Find("Item0"), "Text")));
        Assert.Equal((5, 5), (Inventory.GetPremiumCurrencyAmount(), Inventory.GetTokensQuantity()));

        window.transform.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
        Assert.False(popUp.GetMyChildActive());
        LoadScene("Menu");
        Host.RunSeconds(2f);
        Assert.False(Find<MenuXpPopUp>() && Find<MenuXpPopUp>().GetMyChildActive());
        Assert.Equal(5, Inventory.GetPremiumCurrencyAmount());
        AssertNoNewExceptions();
    }

    [Fact]
    public void XpGainedWithinALevelFillsTheMenuPopUpBarWithoutRewards()
    {
        StartGame(2);
        SavedDataController.instance.saveDataOnJson.playerProgress[0].value = 40;
        LoadScene("Menu");
        MenuXpPopUp popUp = Find<MenuXpPopUp>();
        Assert.True(Host.RunUntil(() => popUp.GetMyChildActive(), 60));
        popUp.GetComponentInChildren<MenuXpPopUpHeaders>(true).SetTrueAllowFillBar();
        Assert.True(Host.RunUntil(() => popUp.GetPopUpActive(), 900));

        Assert.Equal("40", TextOf(popUp.transform.Find("Window/BarNewXp"), "Value"));
        Assert.Equal((0, 40), (Inventory.GetPremiumCurrencyAmount(), SavedDataController.instance.saveDataOnJson.playerProgress[1].value));
        AssertNoNewExceptions();
    }

    static List<AudioSource> MusicChannels { get { return SoundController.instance.GetComponents<AudioSource>().Take(3).ToList(); } }

    [Fact]
    public void EachScenesMusicStartsCrossFadesAndPlaysAtTheVolumeSet()
    {
        StartGame(2);
        Assert.Equal("BGM_MissionSelect_Boards", SoundController.instance.GetBGMAudioSource().clip.name);
        Assert.True(SoundController.instance.GetBGMAudioSource().isPlaying);
        GameObject.Find("Canvas/TopBar/Settings").GetComponent<Button>().onClick.Invoke();
        GameObject.Find("Canvas/Settings/Music/Slider").GetComponent<Slider>().value = 0.5f;

        Object.FindObjectsOfType<ActPhotoController>(true).OrderBy(p => p.name).First().button.onClick.Invoke();
        Host.RunSeconds(10f);
        Assert.Equal(("BGM_MissionSelect_Missions", 0.5f), (MusicChannels.Single(c => c.isPlaying).clip.name, MusicChannels[2].volume));

        MenuManager.instance.PlayButton("C1_A1_M2_D1");
        WaitForScene("C1_A1_M2_D1");
        Assert.Equal("BGM_Intro", MusicChannels.Single(c => c.isPlaying).clip.name);
        Host.RunSeconds(2f);
        Assert.Equal(("BGM_Loop", 0.5f), (MusicChannels.Single(c => c.isPlaying).clip.name, MusicChannels[1].volume));
        LoadScene("Menu");
        Assert.Equal("BGM_Menu", MusicChannels.Single(c => c.isPlaying).clip.name);
        LoadScene("MenuLevel");
        Assert.Equal("BGM_MenuLevel", MusicChannels.Single(c => c.isPlaying).clip.name);
        AssertNoNewExceptions();
    }

    [Fact]
    public void ThePostBossAndFlyByScenesTypeTheirThanksAndProceedToTheMenu()
    {
        StartGame();
        LoadScene("C1_A6_M1_D1");
        Camera.OpenTarges();
        CompleteMission();
        SessionEnded.Find("ButtonProceed").GetComponent<Button>().onClick.Invoke();
        WaitForScene("C1_A6_PostBoss");
        StoreScreenshotHeaders thanks = Find<StoreScreenshotHeaders>();
        thanks.WriteTypingText();
        Host.RunSeconds(2f);
        Assert.Equal("Thanks for playing Grand Shooter!", TextOf(thanks, "Header"));
        Assert.Equal("BGM_Thanks", SoundController.instance.GetBGMAudioSource().clip.name);
        thanks.transform.Find("ButtonRate").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "market://details?id=com.Belvivex.GrandShooter" }, Host.OpenedUrls);
        thanks.transform.Find("ButtonProceed").GetComponent<Button>().onClick.Invoke();
        WaitForScene("Menu");

        LoadScene("C1_A2_M1_D1");
        Camera.LoadFlyByScene();
        WaitForScene("Flyby_Beach");
        Find<StoreScreenshotHeaders>().transform.Find("ButtonProceed").GetComponent<Button>().onClick.Invoke();
        WaitForScene("Menu");
        AssertNoNewExceptions();
    }

    [Fact]
    public void ACutsceneSkinChangeShowsTheSkinItNames()
    {
        StartGame();
        Camera.ChangePlayerSkin(1);
        Transform player = GameObject.Find("Player").transform;
        Assert.Equal((false, true), (player.Find("Skin0").gameObject.activeSelf, player.Find("Skin1").gameObject.activeSelf));
        AssertNoNewExceptions();
    }
}
