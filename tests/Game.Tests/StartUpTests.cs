using System;
using System.Linq;
using DraveZo;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The boot scene, the start-up pop-ups, the intro, loading between scenes, the device settings at
// launch, the error window and the languages.
public class StartUpTests : GameTest
{
    [Fact]
    public void NewPlayerIsSentToTheFirstMissionWhichStarts()
    {
        StartGame();

        Assert.Equal("C1_A1_M1_D1", Host.ActiveSceneName);
        Assert.Equal("C1_A1_M1_D1", PlayerLevelController.instance.GetCurrentScene());
        GameController game = MasterController.instance.GameController;
        Assert.Equal(PlayerLevelController.instance.GetCurrentMissionLives(), game.GetLives());
        Assert.Equal(MasterController.instance.EnemyPooler.pooledAmount, Find<EnemyPooler>().GetComponentsInChildren<HumanController>(true).Length);
        Assert.Equal(1, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);
        Assert.True(SoundController.instance && GunsController.instance && TextController.instance && StoreController.instance
            && InventoryController.instance && TutorialsController.instance && UserConfigController.instance && AnalyticsController.instance
            && SavedDataController.instance && IconGenerator.instance && AdsController.instance && DevDebugger.instance);
        AssertNoNewExceptions();
    }

    [Fact]
    public void PlayerPastTheFirstStageStartsAtMissionSelectWithOneControllerOfEachKind()
    {
        StartGame(2);

        Assert.Equal("MissionSelect", Host.ActiveSceneName);
        Assert.NotNull(MenuManager.instance);
        Assert.NotNull(Find<MissionSelectionScreenController>());
        Assert.Single(Object.FindObjectsOfType<SoundController>());
        Assert.Single(Object.FindObjectsOfType<InventoryController>());
        AssertNoNewExceptions();
    }

    // the daily reward comes before the weapon-buy notice, which comes before rate-us, one a MissionSelect start
    [Fact]
    public void DailyRewardOpensFirstThenTheWeaponBuyNoticeThenRateUsOnTheNextStarts()
    {
        StartGame(2);
        InventoryController.instance.SetCurrencyQuantity(0, 2000);
        PlayerPrefs.SetString("CFG_lastDailyRewardDate", DateTime.Now.AddDays(-1).ToBinary().ToString());
        Restart();

        MenuDailyReward daily = MasterController.instance.MenuDailyReward;
        Assert.True(daily.GetPopUpActive());
        Assert.DoesNotContain(SavedDataController.instance.saveDataOnJson.guns, g => g.presented && !g.bought);
        int premium = InventoryController.instance.GetPremiumCurrencyAmount();
        Press(daily.transform, "buttonGetItNow");
        Assert.False(daily.GetPopUpActive());
        Assert.Equal(premium + MenuManager.instance.GetFreeDailyCurrencyPremiumQuantity(), InventoryController.instance.GetPremiumCurrencyAmount());

        Restart();
        Assert.False(MasterController.instance.MenuDailyReward.GetPopUpActive());
        WeaponBuyNotification notice = MasterController.instance.WeaponBuyNotification;
        Assert.True(notice.GetPopUpActive());
        SaveDataGuns shown = Assert.Single(SavedDataController.instance.saveDataOnJson.guns, g => g.presented && !g.bought);
        Assert.True(GunsController.instance.GetWeapon(shown.index).weaponPriceNormal <= 2000);
        Press(notice.transform, "buttonClose");
        Assert.False(notice.GetPopUpActive());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        SavedDataController.instance.saveDataOnJson.missions.Take(15).ToList().ForEach(m => m.timesPlayed = 1);
        Load(FXLoadingAnimationController.instance.LoadMainMenu, "MissionSelect");
        Assert.False(MasterController.instance.WeaponBuyNotification.GetPopUpActive());
        Assert.True(MasterController.instance.RatePopUp.transform.Find("MyChild").gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("CFG_RatePopUp"));

        Load(FXLoadingAnimationController.instance.LoadMainMenu, "MissionSelect");
        Assert.False(MasterController.instance.RatePopUp.transform.Find("MyChild").gameObject.activeSelf);
        AssertNoNewExceptions();
    }

    // the intro, with its typed, translated "play" label
    [Fact]
    public void IntroLogoEventsPlayTheShotAndSoundsAndATapAfterSkipIsAllowedLoadsMissionSelect()
    {
        StartGame(2);
        LoadScene("Intro");
        AnimLogoGS logo = Find<AnimLogoGS>();
        int vibrations = Handheld.vibrations;

        logo.SFX_PlayEscudoChegando();
        logo.AbrirAsas();
        logo.SFX_PlayAsaAbrindo();
        logo.Atirar();
        logo.SFX_PlayTiro();
        logo.VibrarCelular();
        logo.BGM_PlayBGM();
        logo.ShowTouchToPlayText();

        AudioSource[] sources = SoundController.instance.GetComponents<AudioSource>();
        foreach (string clip in new[] { "EscudoChegando", "AsaAbrindo", "Tiro" })
            Assert.Contains(sources, s => s.isPlaying && s.clip && s.clip.name == clip);
        Assert.True(SoundController.instance.GetBGMAudioSource().isPlaying);
        Assert.Equal("BGM_Logo", SoundController.instance.GetBGMAudioSource().clip.name);
        Assert.Contains("OPEN", logo.transform.Find("Wings").GetComponent<Animator>().triggerLog);
        Assert.True(logo.transform.Find("FXIntro/BulletHole").gameObject.activeSelf);
        Assert.True(logo.transform.Find("FXIntro/MuzzleFlash").gameObject.activeSelf);
        Assert.Equal(vibrations + 1, Handheld.vibrations);

        Host.Run(15);
        Assert.False(logo.transform.Find("FXIntro/MuzzleFlash").gameObject.activeSelf);
        Assert.Equal("PLAY", GameObject.Find("Canvas").transform.Find("TouchToPlay").GetComponent<Text>().text);

        Tap();
        Host.Run(45);
        Assert.Equal("Intro", Host.ActiveSceneName);
        logo.EnableSkipScene();
        Tap();
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "MissionSelect", 90));
        AssertNoNewExceptions();
    }

    // loading runs in unscaled time (a paused mission), fades the music and ignores a second call while loading
    [Fact]
    public void EachLoadCallEndsInTheSceneItNamesEvenFromAPausedMission()
    {
        StartGame();
        FXLoadingAnimationController loading = FXLoadingAnimationController.instance;
        AudioSource bgm = SoundController.instance.GetBGMAudioSource();
        Assert.True(bgm.volume > 0f);
        Time.timeScale = 0f;

        Load(() => { loading.LoadFlyByScene(); loading.LoadMenu(); }, "Flyby_Desert");
        Assert.Equal(0f, bgm.volume);
        Load(loading.LoadMainMenu, "MissionSelect");
        Load(() => loading.LoadNextScene("C1_A2_M1_D1"), "C1_A2_M1_D1");
        Load(loading.LoadFlyByScene, "Flyby_Beach");
        Load(loading.LoadPostBossScene, "C1_A6_PostBoss");
        Load(loading.LoadMenu, "MissionSelect");
        AssertNoNewExceptions();
    }

    // what the settings panel changed is applied by UserConfigController when the program starts again
    [Fact]
    public void VideoAndVibrationSettingsChosenInTheSettingsPanelAreAppliedAtTheNextLaunch()
    {
        StartGame(2);
        Press(Canvas(), "TopBar/Settings");
        Press(Canvas(), "Settings/Resolution/Next");
        Press(Canvas(), "Settings/FrameRate/Next");
        Press(Canvas(), "Settings/Vsync/Button");
        Press(Canvas(), "Settings/Vibrate/Button");

        Restart();

        Assert.Equal(new Vector2(1280 / 3, 720 / 3), new Vector2(Screen.width, Screen.height));
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(1, UserConfigController.instance.GetVibrate());
        AssertNoNewExceptions();
    }

    // the first run takes the device's language (Spanish is 5 in the list of names too); a build
    // newer than the one the device last ran is an update, once; a later start keeps the chosen language
    [Fact]
    public void FirstRunTakesTheSystemLanguageAndANewerBuildIsDetectedAsAnUpdate()
    {
        Host.SetSystemLanguage(SystemLanguage.Spanish);
        try
        {
            StartGame(2);
            Assert.True(UserConfigController.instance.GetFirstTime());
            Assert.Equal(5, MenuManager.instance.GetCurrentLanguageIndex());
            Assert.Equal("ESPAÑOL", MenuManager.instance.GetLanguageName(5));
            Assert.Equal("Ajustes", TextController.instance.TranslateAndChangeCase("titleSettings"));

            float version = UserConfigController.instance.GetLastGameVersion();
            PlayerPrefs.SetFloat("CFG_DeviceGameVersion", version - 0.5f);
            Host.SetSystemLanguage(SystemLanguage.French);
            Restart();
            Assert.False(UserConfigController.instance.GetFirstTime());
            Assert.True(UserConfigController.instance.GetGameUpdated(), version + " " + PlayerPrefs.GetFloat("CFG_DeviceGameVersion") + " " + UserConfigController.instance.GetLastGameVersion());
            Assert.Equal(version, PlayerPrefs.GetFloat("CFG_DeviceGameVersion"));
            Assert.Equal(5, MenuManager.instance.GetCurrentLanguageIndex());

            Restart();
            Assert.False(UserConfigController.instance.GetGameUpdated());
            AssertNoNewExceptions();
        }
        finally { Host.SetSystemLanguage(SystemLanguage.English); }
    }

    [Fact]
    public void ErrorMessageShowsItsTextOverAFrozenScreenAndItsCloseButtonBringsTheSoundBack()
    {
        StartGame(2);
        ErrorMessageController error = ErrorMessageController.instance;
        AudioMixer mixer = Resources.Load<AudioMixer>("Sounds/Main_Mixer");
        Camera camera = Camera.main;

        error.ErrorMessageShow("Purchasing has failed");
        Host.Run(2);
        Assert.True(error.GetIsActive());
        Assert.Contains(error.GetComponentsInChildren<Text>(), t => t.text == "Purchasing has failed");
        Assert.False(camera.enabled);
        Assert.Equal("MasterOff", mixer.currentSnapshot.name);

        error.GetComponentInChildren<Button>().onClick.Invoke();
        Assert.False(error.GetIsActive());
        Assert.True(camera.enabled);
        Assert.Equal("MasterOn", mixer.currentSnapshot.name);
        AssertNoNewExceptions();
    }

    // the names in the list; CFG_Language kept through PlayerPrefsEncrypted and read plain
    [Fact]
    public void EachLanguageChosenInTheSettingsShowsItsOwnColumnAndIsKeptAfterARestart()
    {
        string[] names = { "ENGLISH", "PORTUGUÊS BR", "中文(简体)", "中文(繁體)", "ROMÂNESC", "ESPAÑOL", "العربية", "FRANÇAIS", "DEUTSCH" };
        string[] settings = { "SETTINGS", "CONFIGURAÇÕES", "设置", "設定", "SETĂRI", "AJUSTES", "الإعدادات", "PARAMÈTRES", "EINSTELLUNGEN" };
        string[] upgrades = { "UPGRADES", "MELHORIAS", "升级", "升級", "ÎMBUNĂTĂȚIRI", "MEJORAS", "الترقيات", "AMÉLIORATIONS", "VERBESSERUNGEN" };
        StartGame(2);

        for (int language = 1; language < 9; language++)
        {
            Press(Canvas(), "TopBar/Settings");
            Press(Canvas(), "Settings/Language/Next");
            Assert.Equal(names[language], Canvas().Find("Settings/Language/Value").GetComponent<Text>().text);
            Transform oldCanvas = Canvas();
            Press(oldCanvas, "Settings/Language/Apply");
            Assert.True(Host.RunUntil(() => GameObject.Find("Canvas") && Canvas() != oldCanvas && !FXLoadingAnimationController.instance.GetCalledLoadNextScene(), 120));
            Host.Run(10);

            Press(Canvas(), "TopBar/Settings");
            Assert.Equal(settings[language], Canvas().Find("Settings/Title").GetComponent<Text>().text);
            MenuManager.instance.OpenStoreWeapons();
            Host.Run(2);
            Text upgrade = Canvas().Find("Store/WeaponStats/Upgrade/UpgradeButton/Text").GetComponent<Text>();
            Assert.Equal(upgrades[language], upgrade.text);
            Assert.Equal(language == 6, LanguagesController.rightAlignment);
            Assert.Equal(language == 6 ? TextAnchor.UpperRight : TextAnchor.UpperLeft, upgrade.alignment);
        }

        Restart();
        Assert.Equal(8, PlayerPrefs.GetInt("CFG_Language"));
        LoadScene("Intro");
        Find<AnimLogoGS>().ShowTouchToPlayText();
        Host.Run(45);
        Assert.Equal("SPIELEN", GameObject.Find("Canvas").transform.Find("TouchToPlay").GetComponent<Text>().text);
        AssertNoNewExceptions();
    }

    static Transform Canvas() { return GameObject.Find("Canvas").transform; }

    static void Press(Transform root, string path) { root.Find(path).GetComponent<Button>().onClick.Invoke(); }

    static void Tap()
    {
        Host.SetMouseButton(0, true);
        Host.Run(1);
        Host.SetMouseButton(0, false);
    }

    static void Load(Action load, string scene)
    {
        load();
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == scene && !FXLoadingAnimationController.instance.GetCalledLoadNextScene(), 120));
        Host.Run(10);
    }
}
