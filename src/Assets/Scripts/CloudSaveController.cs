using System;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using DraveZo;

/// <summary>
/// Google Play Games services: login, cloud save, leaderboards and achievements.
/// Nothing loads it from Resources: the first use of CloudSaveController.instance creates it,
/// and it stays for the whole session.
/// With no signed-in player nothing is posted, and the log says so.
/// </summary>
public class CloudSaveController : MonoBehaviour
{
    #region Variables
    private static CloudSaveController _instance;
    public static CloudSaveController instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject cloudSaveObject = new GameObject("CloudSaveController");
                _instance = cloudSaveObject.AddComponent<CloudSaveController>();
            }
            return _instance;
        }
    }

    private const string logPrefix = "[CloudSaveController]: ";

    // PlayerPrefs
    private const string menuLoginAskedKey = "CFG_MenuLoginAsked";
    private const string cloudSaveLoginKey = "CFG_CloudSaveLogin";

    // saved game on Google Play Games
    private const string savedGameFileName = "GrandShooterSave";
    private const string savedGameUITitle = "Grand Shooter";
    private const uint savedGameUIMaxDisplayed = 4;

    // leaderboards: the acts of the scene names C{c}_A{a}_M{m}_D{d}, in order
    private static readonly string[] leaderboardActs = new string[] { "middle_east", "beach", "cabin", "docks", "boat", "boss" };
    private static readonly string[] leaderboardDifficulties = new string[] { "normal", "hard", "insane" };
    private static readonly Regex sceneNamePattern = new Regex(@"^C(\d+)_A(\d+)_M(\d+)_D(\d+)");

    // incremental achievements: the progress is counted on the device
    private const string levelsPlayedKey = "ACH_levelsPlayed";
    private const string fastLoadersKey = "ACH_fastLoaders";
    private const string adrenalineKey = "ACH_adrenaline";
    private const string enemiesKilledKey = "ACH_enemiesKilled";
    private const string brokenObjectsKey = "ACH_brokenObjects";
    private const string bulletsShotKey = "ACH_bulletsShot";

    private const int levelsPlayedTarget = 100;
    private const int fastLoadersTarget = 50;
    private const int adrenalineTarget = 10;
    private const int enemiesKilledTarget1 = 100;
    private const int enemiesKilledTarget2 = 1000;
    private const int enemiesKilledTarget3 = 5000;
    private const int brokenObjectsTarget = 100;
    private const int bulletsShotTarget = 10000;

    private bool initialized;
    #endregion Variables

    #region LifeSpan
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }
    #endregion LifeSpan

    #region Login
    public void InitializeGooglePlayGames()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;

        Debug.Log(logPrefix + "Google Play Games started.");

        // signs in again the player who was signed in on the last session
        if (PlayerPrefs.GetInt(cloudSaveLoginKey, 0) == 1)
        {
            CloudSaveLogin();
        }
    }

    private bool GetUserIsLoggedIn()
    {
        return Social.localUser.authenticated;
    }

    public void CloudSaveLogin()
    {
        Authenticate(false);
    }

    public void CloudSaveLoginFromMenu()
    {
        Authenticate(true);
    }

    private void Authenticate(bool fromMenu)
    {
        if (GetUserIsLoggedIn())
        {
            LoginSuccessful(fromMenu);
            return;
        }

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(cloudSaveLoginKey, 1);
                Debug.Log(logPrefix + "signed in as " + Social.localUser.userName + ".");
                LoginSuccessful(fromMenu);
            }
            else
            {
                PlayerPrefs.SetInt(cloudSaveLoginKey, 0);
                Debug.Log(logPrefix + "sign-in failed, the player is not signed in.");
            }
        });
    }

    private void LoginSuccessful(bool fromMenu)
    {
        if (MenuManager.instance && MenuManager.instance.MenuIsOpen())
        {
            MenuManager.instance.CheckLoggedIn();
        }

        if (fromMenu)
        {
            MenuLoginButton menuLoginButton = FindObjectOfType<MenuLoginButton>();
            if (menuLoginButton)
            {
                menuLoginButton.UpdateLoginButton();
            }
        }
    }

    public void CloudSaveLogOut()
    {
        PlayerPrefs.SetInt(cloudSaveLoginKey, 0);

        if (GetUserIsLoggedIn())
        {
            PlayGamesPlatform.Instance.SignOut();
            Debug.Log(logPrefix + "signed out.");
        }
        else
        {
            Debug.Log(logPrefix + "no player signed in, nothing to sign out.");
        }
    }

    /// <summary> True once the menu has asked the player to sign in </summary>
    public bool GetMenuLoginAsked()
    {
        return PlayerPrefs.GetInt(menuLoginAskedKey, 0) == 1;
    }

    public void SetMenuLoginAsked(bool newState)
    {
        PlayerPrefs.SetInt(menuLoginAskedKey, newState ? 1 : 0);
    }
    #endregion Login

    #region Cloud Save
    /// <summary> Writes the saved data of the device to the player's saved game </summary>
    public void SaveToCloud()
    {
        if (!GetUserIsLoggedIn())
        {
            Debug.Log(logPrefix + "no player signed in, the game was not saved to the cloud.");
            return;
        }

        if (!SavedDataController.instance)
        {
            Debug.Log(logPrefix + "no saved data to send to the cloud.");
            return;
        }

        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(savedGameFileName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpenedToWrite);
    }

    private void SavedGameOpenedToWrite(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            Debug.Log(logPrefix + "could not open the saved game (" + status + "), the game was not saved to the cloud.");
            return;
        }

        byte[] data = Encoding.UTF8.GetBytes(JsonUtility.ToJson(SavedDataController.instance.saveDataOnJson));
        SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedDescription("Saved on " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"))
            .Build();

        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(metadata, update, data, SavedGameWritten);
    }

    private void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log(logPrefix + "game saved to the cloud.");
        }
        else
        {
            Debug.Log(logPrefix + "the game was not saved to the cloud (" + status + ").");
        }
    }

    /// <summary> Opens the saved games screen, where the player can save a new game or load one </summary>
    public void ShowUI()
    {
        ShowSavedGamesUI(true);
    }

    /// <summary> Opens the saved games screen to choose the saved game to load </summary>
    public void new_ShowSelectUI()
    {
        ShowSavedGamesUI(false);
    }

    public void ShowLoadUI()
    {
        new_ShowSelectUI();
    }

    private void ShowSavedGamesUI(bool allowCreateAndDelete)
    {
        if (!GetUserIsLoggedIn())
        {
            Debug.Log(logPrefix + "no player signed in, no saved games to show.");
            return;
        }

        PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI(savedGameUITitle, savedGameUIMaxDisplayed, allowCreateAndDelete, allowCreateAndDelete, SavedGameSelected);
    }

    private void SavedGameSelected(SelectUIStatus status, ISavedGameMetadata metadata)
    {
        if (status != SelectUIStatus.SavedGameSelected)
        {
            Debug.Log(logPrefix + "no saved game selected (" + status + ").");
            return;
        }

        // the "new saved game" entry has no file yet
        if (metadata == null || string.IsNullOrEmpty(metadata.Filename))
        {
            SaveToCloud();
            return;
        }

        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(metadata.Filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpenedToRead);
    }

    private void SavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            Debug.Log(logPrefix + "could not open the saved game (" + status + ").");
            return;
        }

        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(metadata, SavedGameRead);
    }

    private void SavedGameRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status != SavedGameRequestStatus.Success || data == null || data.Length == 0)
        {
            Debug.Log(logPrefix + "no saved data was loaded from the cloud (" + status + ").");
            return;
        }

        if (!SavedDataController.instance)
        {
            return;
        }

        JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(data), SavedDataController.instance.saveDataOnJson);
        SavedDataController.instance.SaveGameData();
        Debug.Log(logPrefix + "saved data loaded from the cloud.");

        // restarts the controllers on the loaded data
        if (MasterController.instance)
        {
            MasterController.instance.ResetAllDontDestroyGameObjects();
        }
        SceneManager.LoadScene("MissionSelect");
    }
    #endregion Cloud Save

    #region Leaderboards
    /// <summary> Returns the leaderboard of a mission scene (C1_A2_M3_D1: act 2, second side mission, normal), or an empty string </summary>
    public string GetLeaderboardID(string sceneName)
    {
        if (string.IsNullOrEmpty(sceneName))
        {
            return string.Empty;
        }

        Match match = sceneNamePattern.Match(sceneName);
        if (!match.Success)
        {
            return string.Empty;
        }

        int act = int.Parse(match.Groups[2].Value);
        int mission = int.Parse(match.Groups[3].Value);
        int difficulty = int.Parse(match.Groups[4].Value);

        if (act < 1 || act > leaderboardActs.Length || mission < 1)
        {
            return string.Empty;
        }

        string actName = "leaderboard_" + leaderboardActs[act - 1] + "__";
        string[] missionNames;
        if (mission == 1)
        {
            missionNames = new string[] { "main" };
        }
        else
        {
            missionNames = new string[] { "side_mission_" + (mission - 1), "side_" + (mission - 1) };
        }

        string difficultyName = (difficulty >= 1 && difficulty <= leaderboardDifficulties.Length) ? "_" + leaderboardDifficulties[difficulty - 1] : string.Empty;

        string id;
        for (int i = 0; i < missionNames.Length; i++)
        {
            id = GetGrandShooterProjectID(actName + missionNames[i] + difficultyName);
            if (!string.IsNullOrEmpty(id))
            {
                return id;
            }
        }

        // the leaderboards of the missions with no board per difficulty
        for (int i = 0; i < missionNames.Length; i++)
        {
            id = GetGrandShooterProjectID(actName + missionNames[i]);
            if (!string.IsNullOrEmpty(id))
            {
                return id;
            }
        }

        return string.Empty;
    }

    private string GetGrandShooterProjectID(string constantName)
    {
        FieldInfo field = typeof(GrandShooterProject).GetField(constantName, BindingFlags.Public | BindingFlags.Static);
        if (field == null)
        {
            return string.Empty;
        }
        return (string)field.GetValue(null);
    }

    public void PostScore(int score, string sceneName)
    {
        string leaderboardID = GetLeaderboardID(sceneName);

        if (string.IsNullOrEmpty(leaderboardID))
        {
            Debug.Log(logPrefix + "the scene " + sceneName + " has no leaderboard, score not posted.");
            return;
        }

        ReportScore(score, leaderboardID);
    }

    public void PostAccumulatedHighScore(int accumulatedHighScore)
    {
        ReportScore(accumulatedHighScore, GrandShooterProject.leaderboard_accumulated_highscore);
    }

    private void ReportScore(long score, string leaderboardID)
    {
        if (!GetUserIsLoggedIn())
        {
            Debug.Log(logPrefix + "no player signed in, score " + score + " not posted to " + leaderboardID + ".");
            return;
        }

        Social.ReportScore(score, leaderboardID, (bool success) =>
        {
            Debug.Log(logPrefix + (success ? "score " + score + " posted to " : "could not post score " + score + " to ") + leaderboardID + ".");
        });
    }
    #endregion Leaderboards

    #region Achievements
    public void Achievements_IncrementLevels()
    {
        IncrementAchievement(levelsPlayedKey, 1, GrandShooterProject.achievement_addicted, levelsPlayedTarget);
    }

    public void Achievements_50fastLoaders()
    {
        IncrementAchievement(fastLoadersKey, 1, GrandShooterProject.achievement_lock_n_load, fastLoadersTarget);
    }

    public void Achievements_KevlarUsage()
    {
        UnlockAchievement(GrandShooterProject.achievement_iron_chest);
    }

    public void Achievements_BeKilledByDad()
    {
        UnlockAchievement(GrandShooterProject.achievement_family_comes_first);
    }

    public void Achievements_IncrementAdrenaline()
    {
        IncrementAchievement(adrenalineKey, 1, GrandShooterProject.achievement_stay_frosty, adrenalineTarget);
    }

    public void Achievements_IncrementEnemyKill()
    {
        int enemiesKilled = IncrementCounter(enemiesKilledKey, 1);

        if (!GetUserIsLoggedIn())
        {
            Debug.Log(logPrefix + "no player signed in, enemy kill achievements (" + enemiesKilled + " kills) not posted.");
            return;
        }

        ReportProgress(GrandShooterProject.achievement_vigilante, GetProgress(enemiesKilled, enemiesKilledTarget1));
        ReportProgress(GrandShooterProject.achievement_onslaught, GetProgress(enemiesKilled, enemiesKilledTarget2));
        ReportProgress(GrandShooterProject.achievement_such_violence, GetProgress(enemiesKilled, enemiesKilledTarget3));
    }

    public void Achievements_IncrementBreakObject()
    {
        IncrementAchievement(brokenObjectsKey, 1, GrandShooterProject.achievement_collateral_damage, brokenObjectsTarget);
    }

    public void Achievements_ShotgunBlastKill()
    {
        UnlockAchievement(GrandShooterProject.achievement_what_a_blast);
    }

    public void Achievements_WeaponBurstKill()
    {
        UnlockAchievement(GrandShooterProject.achievement_spray_and_pray);
    }

    public void Achievements_WeaponPiercingKill()
    {
        UnlockAchievement(GrandShooterProject.achievement_two_birds_with_one_stone);
    }

    public void Achievements_AirCondKill()
    {
        UnlockAchievement(GrandShooterProject.achievement_toasty);
    }

    public void Achievements_DontGetShot()
    {
        UnlockAchievement(GrandShooterProject.achievement_untouchable);
    }

    public void Achievements_HeadshotEnemies()
    {
        UnlockAchievement(GrandShooterProject.achievement_headbanger);
    }

    /// <summary> Adds the shots of a mission to the shots of every mission </summary>
    public void Achievements_10000bullets(int shots)
    {
        if (shots <= 0)
        {
            return;
        }
        IncrementAchievement(bulletsShotKey, shots, GrandShooterProject.achievement_joan_miculek, bulletsShotTarget);
    }

    public void Achievements_FinishWithoutReloading()
    {
        UnlockAchievement(GrandShooterProject.achievement_hollywood_magazines);
    }

    public void Achievements_Act5MainWeaponOnly()
    {
        UnlockAchievement(GrandShooterProject.achievement_its_dangerous_to_go_alone);
    }

    public void Achievements_BuyWeapon()
    {
        UnlockAchievement(GrandShooterProject.achievement_spendable);
    }

    public void Achievements_BuyAllWeapons()
    {
        UnlockAchievement(GrandShooterProject.achievement_lady_of_war);
    }

    private int IncrementCounter(string counterKey, int steps)
    {
        int counter = PlayerPrefs.GetInt(counterKey, 0) + steps;
        PlayerPrefs.SetInt(counterKey, counter);
        return counter;
    }

    private double GetProgress(int counter, int target)
    {
        return Math.Min(100.0, counter * 100.0 / target);
    }

    private void IncrementAchievement(string counterKey, int steps, string achievementID, int target)
    {
        ReportProgress(achievementID, GetProgress(IncrementCounter(counterKey, steps), target));
    }

    private void UnlockAchievement(string achievementID)
    {
        ReportProgress(achievementID, 100.0);
    }

    private void ReportProgress(string achievementID, double progress)
    {
        if (!GetUserIsLoggedIn())
        {
            Debug.Log(logPrefix + "no player signed in, achievement " + achievementID + " (" + progress.ToString("0.#") + "%) not posted.");
            return;
        }

        Social.ReportProgress(achievementID, progress, (bool success) =>
        {
            if (!success)
            {
                Debug.Log(logPrefix + "could not post achievement " + achievementID + ".");
            }
        });
    }
    #endregion Achievements
}
