using System.IO;
using System.Reflection;
using DraveZo;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// The settings and pause panels, restart / main menu / quit, deleting all saved data.
public class SettingsTests : GameTest
{
    const string Pause = "MenuSettingsController/PausePanel/";

    static float Mixer(string parameter)
    {
        AudioMixer mixer = (AudioMixer)typeof(SoundController).GetField("Main_Mixer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundController.instance);
        Assert.True(mixer.GetFloat(parameter, out float decibels));
        return decibels;
    }

    static string Text(string path) { return At(path).GetComponent<Text>().text; }

    static Button PopUpButton(Component popUp, string name) { return System.Array.Find(popUp.GetComponentsInChildren<Button>(true), b => b.name == name); }

    void PauseMission()
    {
        Click("UIController/HUD/ButtonPause");
        Host.Run(15);
        Assert.True(MasterController.instance.GameController.GetGamePaused());
    }

    [Fact]
    public void MainMenuSettingsApplyAtOnceAndAreKeptAfterARestart()
    {
        StartGame(2);
        Click("Canvas/TopBar/Settings");
        Assert.True(At("Canvas/Settings").activeInHierarchy);
        Assert.Equal(Resources.Load<CreditsDatabase>("Databases/CreditsDatabase").credits, Text("Canvas/Settings/Credits/Text"));

        Click("Canvas/Settings/Resolution/Next");
        Click("Canvas/Settings/FrameRate/Next");
        Click("Canvas/Settings/Vsync/Button");
        Click("Canvas/Settings/Vibrate/Button");
        At("Canvas/Settings/Music/Slider").GetComponent<Slider>().value = 0.5f;
        At("Canvas/Settings/SoundFX/Slider").GetComponent<Slider>().value = 0.25f;
        Assert.Equal(1, Handheld.vibrations);
        Assert.Equal("LOW", Text("Canvas/Settings/Resolution/Value"));
        AssertNoNewExceptions();

        void AssertApplied()
        {
            Assert.Equal(PlayerPrefs.GetInt("CFG_ScreenHeight") / 3, Screen.height);
            Assert.Equal(PlayerPrefs.GetInt("CFG_ScreenWidth") / 3, Screen.width);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(1, UserConfigController.instance.GetVibrate());
            Assert.Equal(20 * Mathf.Log10(0.5f), Mixer("bgmVolume"), 3);
            Assert.Equal(20 * Mathf.Log10(0.25f), Mixer("sfxVolume"), 3);
        }
        AssertApplied();
        Restart();
        AssertApplied();
    }

    [Fact]
    public void PausePanelOpensEachScreenFromItsButtonAndAppliesItsSettings()
    {
        StartGame();
        PauseMission();
        Assert.Equal(0f, Time.timeScale);
        foreach ((string button, string screen) in new[] { ("ButtonAudio", "ConfigAudioScreen"), ("ButtonVideo", "ConfigVideoScreen"),
            ("ButtonOptions", "ConfigGameOptionsScreen"), ("ButtonRestart", "ConfigRestartScreen"), ("ButtonMainMenu", "ConfigMainMenuScreen"), ("ButtonQuit", "ConfigQuitScreen") })
        {
            Click(Pause + "ConfigMainScreen/" + button);
            Assert.True(At(Pause + screen).activeSelf, screen);
            Assert.False(At(Pause + "ConfigMainScreen").activeSelf);
            Click(Pause + "ButtonBack");
            Assert.False(At(Pause + screen).activeSelf);
            Assert.True(At(Pause + "ConfigMainScreen").activeSelf);
        }

        Click(Pause + "ConfigMainScreen/ButtonVideo");
        Click(Pause + "ConfigVideoScreen/ButtonResolution");
        Click(Pause + "ConfigVideoScreen/ButtonFrameRate");
        Click(Pause + "ConfigVideoScreen/ButtonVsync");
        Assert.Equal(PlayerPrefs.GetInt("CFG_ScreenHeight") / 3, Screen.height);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Click(Pause + "ButtonBack");
        Click(Pause + "ConfigMainScreen/ButtonAudio");
        At(Pause + "ConfigAudioScreen/MusicSlider").GetComponent<Slider>().value = 0.5f;
        At(Pause + "ConfigAudioScreen/FxSlider").GetComponent<Slider>().value = 5;
        Assert.Equal(20 * Mathf.Log10(0.5f), Mixer("bgmVolume"), 3);
        Assert.Equal(20 * Mathf.Log10(0.5f), Mixer("sfxVolume"), 3);
        Click(Pause + "ButtonBack");
        Click(Pause + "ConfigMainScreen/ButtonOptions");
        Click(Pause + "ConfigGameOptionsScreen/ButtonVibrate");
        Assert.Equal(1, UserConfigController.instance.GetVibrate());

        Click(Pause + "ButtonBack");
        Click(Pause + "ConfigMainScreen/ButtonResume");
        Host.Run(15);
        Assert.False(MasterController.instance.GameController.GetGamePaused());
        Assert.Equal(1f, Time.timeScale);

        Host.SetKey(KeyCode.Escape, true);
        Host.Run(15);
        Host.SetKey(KeyCode.Escape, false);
        Assert.True(MasterController.instance.GameController.GetGamePaused());
        AssertNoNewExceptions();
    }

    [Fact]
    public void RestartSpendsATokenMainMenuGoesToMissionSelectAndQuitQuits()
    {
        StartGame();
        int tokens = InventoryController.instance.GetTokensQuantity();
        int played = PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed;
        PauseMission();
        Click(Pause + "ConfigMainScreen/ButtonQuit");
        Click(Pause + "ConfigQuitScreen/ButtonNo");
        Assert.False(Host.QuitRequested);
        Click(Pause + "ConfigMainScreen/ButtonRestart");
        Assert.Equal(tokens.ToString(), Text(Pause + "ConfigRestartScreen/TokenQuantity"));
        Click(Pause + "ConfigRestartScreen/ButtonRestart");
        RunUntilLoaded("C1_A1_M1_D1");
        Assert.Equal(tokens - 1, InventoryController.instance.GetTokensQuantity());
        Assert.Equal(played + 1, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);
        Assert.Equal(1f, Time.timeScale);

        PauseMission();
        Click(Pause + "ConfigMainScreen/ButtonMainMenu");
        Click(Pause + "ConfigMainMenuScreen/ButtonYes");
        RunUntilLoaded("MissionSelect");
        Assert.Equal(tokens - 1, InventoryController.instance.GetTokensQuantity());

        Click("Canvas/TopBar/Settings");
        Click("Canvas/Settings/Quit");
        Assert.False(Host.QuitRequested);
        PopUpButton(MenuManager.instance.ConfirmationPopUp, "buttonYes").onClick.Invoke();
        Assert.True(Host.QuitRequested);
        AssertNoNewExceptions();
    }

    [Fact]
    public void RestartWithoutATokenOffersTokensInsteadOfReloading()
    {
        StartGame();
        InventoryController.instance.SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token, 0);
        int played = PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed;
        PauseMission();
        Click(Pause + "ConfigMainScreen/ButtonRestart");
        Click(Pause + "ConfigRestartScreen/ButtonRestart");
        Host.RunSeconds(5);

        Assert.True(Find<MenuLevelTokensPopUp>().transform.Find("MyChild").gameObject.activeSelf);
        Assert.Equal(played, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);
        Assert.True(MasterController.instance.GameController.GetGamePaused());
        Assert.Equal(0, InventoryController.instance.GetTokensQuantity());
        AssertNoNewExceptions();
    }

    [Fact]
    public void DeletingTheDataOnceConfirmedStartsOverAsANewPlayer()
    {
        StartGame(2);
        InventoryController.instance.SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Normal, 5000);
        SavedDataController.instance.SaveGameData();
        string saveFile = Path.Combine(Application.persistentDataPath, "SaveData.json");
        Click("Canvas/TopBar/Settings");
        Click("Canvas/Settings/Delete");
        PopUpButton(MenuManager.instance.ConfirmationPopUp, "buttonNo").onClick.Invoke();
        Host.Run(5);
        Assert.Equal("MissionSelect", Host.ActiveSceneName);
        Assert.True(File.Exists(saveFile));

        Click("Canvas/Settings/Delete");
        PopUpButton(MenuManager.instance.ConfirmationPopUp, "buttonYes").onClick.Invoke();
        RunUntilLoaded("C1_A1_M1_D1");
        Assert.False(File.Exists(saveFile));
        Assert.False(PlayerPrefs.HasKey("PLR_currentStage"));
        Assert.Equal(0, InventoryController.instance.GetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Normal));

        Restart();
        Assert.Equal("C1_A1_M1_D1", Host.ActiveSceneName);
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheOldMenuSettingsShowTheCreditsAndDeletingTheDataAlsoStartsOver()
    {
        StartGame(2);
        LoadScene("Menu");
        const string Settings = "MenuSettingsController/PanelSettings/";
        Click("MenuUI/BarPanel/ButtonSettings");
        Click(Settings + "ConfigMainScreen/ButtonCredits");
        Assert.True(At(Settings + "ConfigCreditsScreen").activeSelf);
        Assert.Equal(Resources.Load<CreditsDatabase>("Databases/CreditsDatabase").credits, Text(Settings + "ConfigCreditsScreen/Text"));
        Click(Settings + "ConfigMainScreen/ButtonOptions");
        Click(Settings + "ConfigOptionsScreen/ButtonDeleteData");
        Assert.True(At(Settings + "ConfigDeleteDataScreen").activeSelf);
        Click(Settings + "ConfigDeleteDataScreen/ButtonDelete");
        RunUntilLoaded("C1_A1_M1_D1");

        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "SaveData.json")));
        Assert.False(PlayerPrefs.HasKey("PLR_currentStage"));
        Assert.Single(Object.FindObjectsOfType<InventoryController>());
        Assert.Single(Object.FindObjectsOfType<SoundController>());
    }
}
