using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using DraveZo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Against the stand-ins: Google Play login, leaderboards, achievements and saved games (never signed
// in), analytics (through the other tests), local notifications, rating the game.
public class SocialTests : GameTest
{
    const string Pause = "MenuSettingsController/PausePanel/";
    const string MenuSettings = "MenuSettingsController/PanelSettings/";
    const string NotSignedIn = "[CloudSaveController]: no player signed in, ";

    [Fact]
    public void LoginIsRefusedSoTheLoginButtonsStayLoggedOut()
    {
        PlayerPrefs.SetInt("CFG_CloudSaveLogin", 1);
        StartGame(2);
        Assert.Equal(0, PlayerPrefs.GetInt("CFG_CloudSaveLogin"));
        Click("Canvas/TopBar/Social/Login");
        Assert.True(At("Canvas/TopBar/Social/Login").activeSelf);
        Assert.False(At("Canvas/TopBar/Social/Status").activeSelf);
        Assert.Null(MenuManager.instance.GetUserName());
        Click("Canvas/TopBar/Settings");
        Assert.False(At("Canvas/Settings/Logout").GetComponent<Button>().interactable);

        LoadScene("Menu");
        Assert.Equal(1, PlayerPrefs.GetInt("CFG_MenuLoginAsked"));
        Click("MenuUI/BarPanel/ButtonLogin");
        Assert.Equal("LOGIN", At("MenuUI/BarPanel/ButtonLogin/UserName").GetComponent<Text>().text);
        Assert.True(At("MenuUI/BarPanel/ButtonLogin").GetComponent<Button>().interactable);
        Click("MenuUI/BarPanel/ButtonSettings");
        Click(MenuSettings + "ConfigMainScreen/ButtonSaveScreen");
        Click(MenuSettings + "ConfigSaveScreen/ButtonLogOut");
        Assert.Contains(NotSignedIn + "nothing to sign out.", Host.Logs);
        Assert.Equal(0, PlayerPrefs.GetInt("CFG_CloudSaveLogin"));
        AssertNoNewExceptions();
    }

    [Fact]
    public void MissionScoresAreNotPostedAndTheBoardStaysHiddenWhileSignedOut()
    {
        StartGame();
        PlayerLevelController.instance.GetMissionsSave("C1_A2_M1_D1").score = 700;
        MasterController.instance.TimeController.CompleteMission();
        Host.Run(30);

        int score = MasterController.instance.GameController.GetScore();
        string board = CloudSaveController.instance.GetLeaderboardID("C1_A1_M1_D1");
        Assert.NotEmpty(board);
        Assert.Contains(NotSignedIn + "score " + score + " not posted to " + board + ".", Host.Logs);
        Assert.Contains(NotSignedIn + "score " + (700 + score) + " not posted to " + GrandShooterProject.leaderboard_accumulated_highscore + ".", Host.Logs);
        Assert.True(At("ScoreBoardController/PanelGeneral").activeInHierarchy);
        Assert.False(At("ScoreBoardController/Leaderboard").activeSelf);
        AssertNoNewExceptions();
    }

    [Fact]
    public void AchievementsAreCountedOnTheDeviceButNotReportedWhileSignedOut()
    {
        StartGame();
        Assert.Equal(1, PlayerPrefs.GetInt("ACH_levelsPlayed"));
        Assert.Contains(NotSignedIn + "achievement " + GrandShooterProject.achievement_addicted + " (1%) not posted.", Host.Logs);
        Restart();
        Assert.Equal(2, PlayerPrefs.GetInt("ACH_levelsPlayed"));
        Assert.Contains(NotSignedIn + "achievement " + GrandShooterProject.achievement_addicted + " (2%) not posted.", Host.Logs);

        MasterController.instance.TimeController.CompleteMission();
        Host.Run(30);
        Find<ScoreBoardController>().AnimateContentText();
        Host.Run(10);
        Assert.Contains(NotSignedIn + "achievement " + GrandShooterProject.achievement_untouchable + " (100%) not posted.", Host.Logs);
        Assert.DoesNotContain(Host.Logs, line => line.Contains("could not post"));
        AssertNoNewExceptions();
    }

    [Fact]
    public void CloudSaveAndLoadSayTheyNeedASignedInPlayerAndLeaveTheSaveAlone()
    {
        StartGame(2);
        LoadScene("Menu");
        string saveFile = Path.Combine(Application.persistentDataPath, "SaveData.json");
        string save = File.ReadAllText(saveFile);
        Click("MenuUI/BarPanel/ButtonSettings");
        Click(MenuSettings + "ConfigMainScreen/ButtonSaveScreen");
        foreach (string button in new[] { "ButtonSave", "ButtonLoad", "ButtonLoadFromCloud", "ButtonCloudUI" })
            Click(MenuSettings + "ConfigSaveScreen/" + button);
        Host.Run(10);

        Assert.Single(Host.Logs, NotSignedIn + "the game was not saved to the cloud.");
        Assert.Equal(3, Host.Logs.Count(line => line == NotSignedIn + "no saved games to show."));
        Assert.Equal(save, File.ReadAllText(saveFile));
        Assert.Equal("Menu", Host.ActiveSceneName);
        AssertNoNewExceptions();
    }

    static ScheduledNotification Scheduled(int id) { return NotificationManager.Scheduled.SingleOrDefault(n => n.id == id); }

    static int[] DailyRewardReminders()
    {
        return new[] { 1, 3, 7, 15, 30 }.Select(day => PlayerPrefs.GetInt("CFG_notificationID_dailyReward_day" + day)).ToArray();
    }

    [Fact]
    public void RemindersAreScheduledForTheDailyRewardAndTheTokensAndRenewedWithTheReward()
    {
        StartGame();
        int[] reminders = DailyRewardReminders();
        Assert.Equal(new[] { 1.0, 3, 7, 15, 30 }, reminders.Select(id => Scheduled(id).delay.TotalDays));

        Click("UIController/HUD/ButtonPause");
        Host.Run(15);
        Click(Pause + "ConfigMainScreen/ButtonRestart");
        Click(Pause + "ConfigRestartScreen/ButtonRestart");
        RunUntilLoaded("C1_A1_M1_D1");
        Host.ApplicationPause(true);
        int tokensReminder = PlayerPrefs.GetInt("CFG_notificationID_tokenRecovery");
        Assert.InRange(Scheduled(tokensReminder).delay.TotalSeconds, 1, InventoryController.timeToRecoverOneToken);
        Host.ApplicationPause(false);
        Assert.Null(Scheduled(tokensReminder));

        PlayerPrefs.SetString("CFG_lastDailyRewardDate", DateTime.Now.AddDays(-1).AddMinutes(-1).ToBinary().ToString());
        Click("UIController/HUD/ButtonPause");
        Host.Run(15);
        Click(Pause + "ConfigMainScreen/ButtonMainMenu");
        Click(Pause + "ConfigMainMenuScreen/ButtonYes");
        RunUntilLoaded("MissionSelect");
        Assert.All(reminders, id => Assert.Null(Scheduled(id)));
        Assert.Equal(new[] { 1.0, 3, 7, 15, 30 }, DailyRewardReminders().Select(id => Scheduled(id).delay.TotalDays));
        AssertNoNewExceptions();
    }

    [Fact]
    public void RatePopUpOpensTheStorePageOnceThePlayerHasPlayedEnoughOnline()
    {
        StartGame(2);
        foreach (SaveDataMissionProgress mission in SavedDataController.instance.saveDataOnJson.missions.Take(15))
            mission.timesPlayed = 1;
        LoadScene("MissionSelect");
        Assert.Null(Find<RatePopUp>());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        LoadScene("MissionSelect");
        RatePopUp rate = Find<RatePopUp>();
        Assert.True(rate.transform.Find("MyChild").gameObject.activeSelf);
        Array.Find(rate.GetComponentsInChildren<Button>(true), b => b.name == "buttonRate").onClick.Invoke();
        Assert.StartsWith("market://details?id=", Assert.Single(Host.OpenedUrls));
        Assert.False(rate.transform.Find("MyChild").gameObject.activeSelf);

        LoadScene("MissionSelect");
        Assert.Null(Find<RatePopUp>());

        LoadScene("MenuLevel");
        Click("Canvas/ButtonRate");
        Find<MenuLevelRatePopUp>().OpenPopUp();
        Click("RatePopUp/Content/ButtonRate");
        Assert.Equal(Enumerable.Repeat("market://details?id=com.Belvivex.GrandShooter", 2), Host.OpenedUrls.Skip(1));
        Click("RatePopUp/Content/ButtonClose");
        Assert.Equal(new[] { "GOOUT", "RESET", "GOOUT" }, Find<MenuLevelRatePopUp>().GetComponent<Animator>().triggerLog.TakeLast(3));
        AssertNoNewExceptions();
    }
}
