using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh world with its own save folder and the host's scene builders.
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir;

    protected GameTest()
    {
        SaveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveDir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", SaveDir);
        EngineHost.Reset();
        Scenes.Register();
        // The saves are read once a process: a new save folder is read again, as a new start would.
        PlayerProgress.LoadPlayerProgress();
        PlayerProgress.LoadAchievements();
        PlayerProgress.LoadGameProgress();
        PlayerProgress.LoadMusicians();
        PlayerProgress.LoadCosts();
        PlayerProgress.LoadFactors();
        PlayerProgress.LoadContracts();
        PlayerProgress.LoadWheelOfFortune();
        Unlock.cachedWaves = null;
    }

    protected static void Load(string scene, float seconds = 0.1f)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Run(seconds);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
