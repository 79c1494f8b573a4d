using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through player/ as the program does, each test with its own saved-data folder.
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    int exceptionsBeforeScene;

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dataPath);
        PlayerPrefs.DeleteAll(); // the last test's values are still in memory until the next start
    }

    // starts the program and runs until the first scene after SceneLoader is up
    protected void StartGame()
    {
        Action<string> watch = name => { if (name != "SceneLoader") exceptionsBeforeScene = Host.Exceptions.Count; };
        Host.SceneLoaded += watch;
        try
        {
            Player.Start();
            Assert.True(Host.RunUntil(() => Host.ActiveSceneName != "SceneLoader" && !FXLoadingAnimationController.instance.GetCalledLoadNextScene(), 600));
            Host.Run(10);
        }
        finally { Host.SceneLoaded -= watch; }
    }

    // no exception since the first scene after the boot scene loaded (the boot scene's MasterController takes the
    // mission branch and its StartMissions stops at the missing MenuSettingsController, as in the game)
    protected void AssertNoNewExceptions()
    {
        Assert.Empty(Host.Exceptions.GetRange(exceptionsBeforeScene, Host.Exceptions.Count - exceptionsBeforeScene).ConvertAll(e => e.GetType().Name + ": " + e.Message + e.StackTrace));
    }

    // a player who has reached the given stage starts the program (it ends in MissionSelect from stage 2)
    protected void StartGame(int stage)
    {
        PlayerPrefs.SetInt("PLR_currentStage", stage);
        PlayerPrefs.Save();
        StartGame();
    }

    // quits and starts the program again over the same saved data
    protected void Restart()
    {
        Host.ApplicationQuit();
        PlayerPrefs.Save();
        StartGame();
    }

    protected void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == name, 60));
        Host.Run(10);
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(true); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", null);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    // the object at "Root/child/..." in the loaded scenes, inactive ones too
    protected static GameObject At(string path)
    {
        string[] parts = path.Split('/', 2);
        Transform root = System.Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(true), t => t.parent == null && t.name == parts[0]);
        return (parts.Length == 1 ? root : root.Find(parts[1])).gameObject;
    }

    protected static void Click(string path) { At(path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); }

    // runs until the scene has been loaded (again) and its loading animation is over
    protected static void RunUntilLoaded(string name)
    {
        bool loaded = false;
        Action<string> watch = n => loaded |= n == name;
        Host.SceneLoaded += watch;
        try { Assert.True(Host.RunUntil(() => loaded && !FXLoadingAnimationController.instance.GetCalledLoadNextScene(), 900)); }
        finally { Host.SceneLoaded -= watch; }
        Host.Run(10);
    }
}
