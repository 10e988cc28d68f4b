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
        NewStart();
    }

    // A new start of the game on the current save folder: a fresh world, and the saves read again, as
    // the save classes read them once a process.
    protected static void NewStart()
    {
        EngineHost.Reset();
        Scenes.Register();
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
