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

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dataPath);
    }

    // starts the program and runs until the first scene after SceneLoader is up
    protected void StartGame()
    {
        Player.Start();
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName != "SceneLoader" && !FXLoadingAnimationController.instance.GetCalledLoadNextScene(), 600));
        Host.Run(10);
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
}
