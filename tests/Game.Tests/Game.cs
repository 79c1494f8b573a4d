using System;
using System.IO;
using UnityEngine;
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
        Player.Start();
    }

    // quits and starts the game again over the same saved data
    protected void Restart() { Host.ApplicationQuit(); PlayerPrefs.Save(); Player.Start(); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", null);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
