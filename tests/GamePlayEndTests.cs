/*
 * Drives whole levels of the GamePlay scene from outside and checks what happens at their end and
 * around them: wins and their rewards, the pause menu, the first level's tutorial, band
 * experience, the keyboard cheats and sharing. Each test first passes through the menu scene with
 * Play, which sets the unlocked level and the picked level's waves in Data before GamePlay loads,
 * then moves the engine host on by frames or seconds. Kill, KillWave and WinLevel take the place
 * of the player's shots and finish each death by hand. Printed captures console output so a test
 * can read the ad lines or exceptions the game printed. Saves are read back through PlayerProgress
 * to check what a win stored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// GamePlay's end and side jobs: winning a level (J32), the pause menu (J33), the first level's tutorial (J34),
// band experience (J35), the keyboard cheats (J36) and sharing (J37).
public class GamePlayEndTests : GameTest
{
    // The menu's first start writes the saves; the map hands the picked level and its waves to Data.
    static void Play(int level, int maxUnlocked, float seconds = 5f)
    {
        // MainMenu loads first, and the values below are set after it, so its first start cannot
        // replace them.
        Load("MainMenu");
        SavedGameProgress.instance.maxUnlockedLevel = maxUnlocked;
        // Every level's waves are built once and indexed by level number, so Data.Waves becomes
        // the very list the cache holds, as the map would hand it over; J33 later checks that
        // identity with Assert.Same for level 3.
        Unlock.cachedWaves = Enumerable.Range(0, GameSetting.NUMBER_OF_LEVELS).Select(Scenes.LevelWaves).ToArray();
        Data.instance.CurrentPlayedLevel = level;
        Data.instance.Waves = Unlock.cachedWaves[level];
        // The loaded scene then runs for `seconds`, 5 by default, which is past the countdown in
        // these tests; a test passing 0 or 0.1 stays at the level's start.
        Load("GamePlay", seconds);
    }

    // A hit that kills; the death animation then ends, as the engine's state machine ends it.
    static void Kill(GameObject enemy)
    {
        // A 1000-point hit is far above the health these tests see (4 for a bunny, 6 for a clown),
        // so a single hit kills.
        enemy.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1000);
        var animator = enemy.GetComponent<Animator>();
        // Only an enemy whose hit set the "die" trigger gets its death state ended here; resetting
        // the trigger first keeps a later frame from still finding it set.
        if (animator.IsTriggerSet("die"))
        {
            animator.ResetTrigger("die");
            animator.ExitState<EnemyDie>();
        }
    }

    static void KillWave()
    {
        // ToList copies the active list before the loop, so a kill that changes EnemiesManager's
        // list cannot break the foreach, which throws on a changed list. Inactive or already dead
        // entries are skipped, so each enemy is hit once.
        foreach (var enemy in EnemiesManager.instance.ActiveEnemies.ToList())
            if (enemy.activeInHierarchy && enemy.GetComponent<EnemyCore>().IsAlive()) Kill(enemy);
    }

    // Kills each wave as it comes until the level is won (or a minute has passed).
    static void WinLevel()
    {
        var game = GameSetting.referenceGameManager;
        // The loop stops as soon as the game's death count reaches the level's enemy total, or
        // after 120 rounds; each round kills what is active, then runs half a second so the next
        // wave can spawn.
        for (int i = 0; i < 120 && game.CountEnemyDie < EnemiesManager.instance.AllEnemiesCount; i++)
        {
            KillWave();
            EngineHost.Run(0.5f);
        }
    }

    // What the game prints (the engine stand-in prints the exceptions thrown in messages) while it acts.
    static string Printed(System.Action act)
    {
        // Console.Out is swapped for a StringWriter while act runs and put back in finally, so an
        // assertion that fails inside act still leaves later output going to the real console.
        var output = System.Console.Out;
        var printed = new System.IO.StringWriter();
        System.Console.SetOut(printed);
        try { act(); }
        finally { System.Console.SetOut(output); }
        return printed.ToString();
    }

    /// <summary>
    /// Reads the Text component held in owner's named field through the host's reflection helper
    /// and returns its text.
    /// </summary>
    static string Text(Component owner, string field) => EngineHost.Get<Text>(owner, field).text;

    // J11 at a win: the interstitial GameUIManager requested at the level's start is shown, the win panel
    // follows, and the next level drops it for a new one.
    [Fact]
    public void J11_AWinShowsTheInterstitialRequestedAtTheStart_TheNextLevelRequestsANewOne()
    {
        // Everything from level 1's start to level 2's load runs inside Printed, so the ad lines
        // of both levels are captured in the order they were printed.
        string printed = Printed(() =>
        {
            Play(1, 1);
            WinLevel();
            EngineHost.Run(1f);
            Assert.Equal("1", Text(Object.FindObjectOfType<GameUIManager>(), "levelClearedNumber"));
            Object.FindObjectOfType<GameUIController>().LoadNextLevel();
            EngineHost.Run(1f);
        });

        // From each ad line the fifth space-separated word, with any trailing semicolon dropped,
        // is taken as the ad event. The expected order is: requested at level 1's start, shown and
        // destroyed at the win, requested again when level 2 starts.
        var ads = printed.Split('\n').Where(l => l.StartsWith("Ads stand-in: interstitial"))
            .Select(l => l.Split(' ')[4].TrimEnd(';')).ToArray();
        Assert.Equal(new[] { "requested", "shown", "destroyed", "requested" }, ads);
    }

    /// <summary>
    /// Level 1 is played to a win with only level 1 unlocked and the accuracy set before the kills,
    /// then the saves are loaded back and checked.
    /// </summary>
    [Fact]
    public void J32_WinningALevelSavesStarsPaysDiamondBonusMoneyByAccuracyAndExperienceAndUnlocksTheNext()
    {
        Play(1, 1);
        AccuracyManager.instance.NotesFired = 8; // the four kills hit: 50 %

        WinLevel();
        var labels = Object.FindObjectOfType<LevelClearedFillLabels>();
        Assert.Equal("", Text(labels, "textMoneyAmount")); // the win panel counts up, the kills first
        // Seven more seconds let the panel's count-up finish, although timeScale already reads 0
        // after the win.
        EngineHost.Run(7f);

        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("ENEMY KILLED: 4", Text(labels, "textEnemyKilled"));
        Assert.Equal("ACCURACY: 50%", Text(labels, "textAccuracy"));
        Assert.Equal("MONEY EARNED: 25", Text(labels, "textMoneyAmount")); // 20 from enemies, times 1.25
        Assert.Equal("EXPERIENCE GAINED: 45", Text(labels, "textExpAmount"));
        // The asserts read the progress loaded back from the saves rather than what the level held
        // in memory, so they prove the win was written out.
        PlayerProgress.LoadGameProgress();
        PlayerProgress.LoadPlayerProgress();
        Assert.Equal(3, SavedGameProgress.instance.starsUnlockedOnLevels[1]);
        // Winning level 1 with maxUnlocked at 1 raises it to 2, which unlocks the next level.
        Assert.Equal(2, SavedGameProgress.instance.maxUnlockedLevel);
        Assert.Equal(1, SavedPlayerVariables.instance.earnedDiamonds);
        Assert.Equal(2500 + 25 + 100, SavedPlayerVariables.instance.earnedMoney); // with the first three stars' bonus
        // The 25 golden records held before gain 2 for this first three-star win; the replay test
        // below shows the same 25 with no gain.
        Assert.Equal(25 + 2, SavedPlayerVariables.instance.earnedGoldenRecords);
        Assert.Equal(45, SavedPlayerVariables.instance.bandExperience);
    }

    /// <summary>
    /// The same level again, with five levels unlocked and three stars already held on it.
    /// </summary>
    [Fact]
    public void J32_ReplayingAThreeStarLevelPaysNoBonusAgainUnlocksNothingAndGivesReplayExperience()
    {
        Play(1, 5);
        SavedGameProgress.instance.starsUnlockedOnLevels[1] = 3;

        WinLevel();

        Assert.Equal(3, SavedGameProgress.instance.starsUnlockedOnLevels[1]);
        // maxUnlocked stays at 5 because the won level 1 is already below it.
        Assert.Equal(5, SavedGameProgress.instance.maxUnlockedLevel);
        Assert.Equal(25, SavedPlayerVariables.instance.earnedGoldenRecords);
        // Money gains only the 20 from the kills, without the 100 paid for a level's first three
        // stars.
        Assert.Equal(2500 + 20, SavedPlayerVariables.instance.earnedMoney);
        Assert.Equal(5, SavedPlayerVariables.instance.bandExperience); // (10 + 5) * 1.1 / 3, to 5
    }

    /// <summary>
    /// Level 3 is won with the stage at 20 of 30 health, then level 4, which already holds 2 stars,
    /// is won with the stage at 9.
    /// </summary>
    [Fact]
    public void J32_ADamagedStageWinsFewerStarsAndTheLevelKeepsItsBest()
    {
        Play(3, 3);
        SavedGameProgress.instance.starsUnlockedOnLevels[4] = 2;
        GameSetting.referenceStage.HealthActual = 20; // of 30

        WinLevel();

        Assert.Equal(2, SavedGameProgress.instance.starsUnlockedOnLevels[3]);
        // This two-star win pays no golden records: they stay at 25, unlike the +2 of the first
        // three-star win tested above.
        Assert.Equal(25, SavedPlayerVariables.instance.earnedGoldenRecords);

        // The next level is loaded from the win panel's controller, and five seconds pass so its
        // countdown is over before the second win.
        Object.FindObjectOfType<GameUIController>().LoadNextLevel();
        EngineHost.Run(5f);
        GameSetting.referenceStage.HealthActual = 9;
        WinLevel();

        // After the second, more damaged win, level 4 still holds the 2 stars stored before it.
        Assert.Equal(2, SavedGameProgress.instance.starsUnlockedOnLevels[4]);
        // maxUnlocked goes from 3 to 5 over the two wins, one step for each.
        Assert.Equal(5, SavedGameProgress.instance.maxUnlockedLevel);
    }

    /// <summary>
    /// Level 14 is the last of the first 15 levels, the block the area test in GamePlayTests takes
    /// as one area; its win still unlocks level 15 but leaves the next-level button on the win
    /// panel disabled.
    /// </summary>
    [Fact]
    public void J32_TheLastLevelOfAMapSendsTheWinnerBackToTheMap()
    {
        Play(14, 14);

        WinLevel();

        // The button is read from the game manager's private field, the one the win panel shows.
        var next = EngineHost.Get<Button>(GameSetting.referenceGameManager, "goToNextLevelButton");
        Assert.False(next.interactable);
        Assert.Equal(15, SavedGameProgress.instance.maxUnlockedLevel);
    }

    [Fact]
    public void J33_PauseStopsAndResumeRestartsTimeSoundSwitchIsSavedNextRestartAndMapLoadTheirSceneAndLevel()
    {
        Play(2, 2);
        var ui = Object.FindObjectOfType<GameUIController>();
        var pauseTable = ui.tablePause.GetComponent<CanvasGroup>();

        // The pause is asked for first, and one second runs before TimePlayed is read, so the
        // panel has finished showing.
        ui.Pause();
        EngineHost.Run(1f);
        // TimePlayed must not move during the next second of pause, while timeScale stays 0 and
        // the pause panel is fully visible.
        float played = GameSetting.referenceGameManager.TimePlayed;
        EngineHost.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, pauseTable.alpha);
        Assert.Equal(played, GameSetting.referenceGameManager.TimePlayed);

        // Switching the sound off drops the slider to 0 and puts the off sprite on the switch; the
        // NotSame check makes sure the two sprites differ, so the sprite check can tell the states
        // apart.
        ui.SwitchSound();
        Assert.Equal(0f, EngineHost.Get<Slider>(ui, "sound").value);
        Assert.Same(EngineHost.Get<Sprite>(ui, "soundOffSprite"), EngineHost.Get<Image>(ui, "soundSwitchImage").sprite);
        Assert.NotSame(EngineHost.Get<Sprite>(ui, "soundOnSprite"), EngineHost.Get<Sprite>(ui, "soundOffSprite"));
        ui.Resume();
        EngineHost.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, pauseTable.alpha);

        // Next level from the pause menu reloads GamePlay for level 3 with the cached waves, shows
        // "3" as the level number and brings timeScale back to 1.
        ui.LoadNextLevel();
        EngineHost.Run(5f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Data.instance.CurrentPlayedLevel);
        Assert.Same(Unlock.cachedWaves[3], Data.instance.Waves);
        ui = Object.FindObjectOfType<GameUIController>();
        Assert.Equal("3", Text(ui, "lvlNumber"));
        Assert.Equal(1f, Time.timeScale);

        // Restart is pressed from a paused state and reloads the same level 3.
        ui.Pause();
        ui.RestartGame();
        EngineHost.Run(0.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal("3", Text(Object.FindObjectOfType<GameUIController>(), "lvlNumber"));

        // Going back to the map also leaves timeScale at 1 rather than the paused 0.
        Object.FindObjectOfType<GameUIController>().LoadMapScene();
        EngineHost.Run(0.1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);

        // The 0 read back here comes from the sound switch used before the level changes, so the
        // setting outlived both reloads and the host's restart.
        EngineHost.Reset(); // a new start reads the sound setting back
        Assert.Equal(0f, PlayerPrefs.GetFloat("sfx"));
    }

    [Fact]
    public void J33_TheSoundSliderSetsAndSavesTheEffectsVolume()
    {
        Play(2, 2);
        var ui = Object.FindObjectOfType<GameUIController>();

        // Writing the slider value alone is enough for SoundManager's effects volume to read 0.4
        // and for the "sfx" key to hold 0.4 after a host reset.
        EngineHost.Get<Slider>(ui, "sound").value = 0.4f;

        Assert.Equal(0.4f, SoundManager.instance.volumeSFX);
        EngineHost.Reset();
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("sfx"));
    }

    [Fact]
    public void J33_NoPauseWhileTimeStandsStillForTheCountdown()
    {
        // One second in, the countdown still holds timeScale at 0; the pause asked for then is
        // refused, so time reaches 1 when the countdown ends and the pause panel stays hidden.
        Play(2, 2, 1f);
        var ui = Object.FindObjectOfType<GameUIController>();

        ui.Pause();
        EngineHost.Run(5f);

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, ui.tablePause.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void J33_AfterTheLastLevelThereIsNoNextOne()
    {
        // On level 59 the next-level button is disabled from the start, and calling LoadNextLevel
        // anyway leaves the played level at 59.
        Play(59, 59);
        var ui = Object.FindObjectOfType<GameUIController>();
        Assert.False(EngineHost.Get<Button>(ui, "nextLevelButton").interactable);

        ui.LoadNextLevel();
        EngineHost.Run(0.1f);
        Assert.Equal(59, Data.instance.CurrentPlayedLevel);
    }

    [Fact]
    public void J34_TheTutorialStepsRunInOrderAndEndInTheNormalGame()
    {
        // Level 0 runs for 0 seconds before the loop, so the tutorial is watched from its first
        // frame.
        Play(0, 0, 0);
        var tutorial = Object.FindObjectOfType<TutorialManager>();
        var text = EngineHost.Get<Text>(tutorial, "textField");
        // The single NachosSkill in the UI manager's private skills list, tapped by the loop when
        // the tutorial says it is ready.
        var nachos = EngineHost.Get<List<Skill>>(Object.FindObjectOfType<GameUIManager>(), "skills").OfType<NachosSkill>().Single();
        var shown = new List<string>();
        string last = "";
        bool nachosUsed = false, escaped = false;
        // A step counts as shown when the text field goes from non-empty to empty; last keeps the
        // text seen on the frame before the clear, so the full message is recorded. The loop stops
        // after ten steps.
        for (int frame = 0; frame < 4000 && shown.Count < 10; frame++) // at most 80 s
        {
            EngineHost.Frame();
            if (text.text == "" && last != "") shown.Add(last);
            last = text.text;
            // The player shoots the lady once she walks in, and taps the skill once told it is ready.
            var lady = EnemiesManager.instance.ActiveEnemies.FirstOrDefault(e => e.activeInHierarchy && e.GetComponent<TutorialEnemy>() != null);
            // The lady is only acted on while time runs and she is alive. The first such frame
            // presses Escape instead of shooting; a later frame kills her.
            if (lady != null && Time.timeScale > 0 && lady.GetComponent<EnemyCore>().IsAlive())
            {
                if (escaped) Kill(lady);
                else Input.PressKey(KeyCode.Escape); // a mistake: the tutorial does not pause
                escaped = true;
            }
            // The skill is tapped once, only after its ready message shows and its button is
            // active.
            if (!nachosUsed && text.text.StartsWith("Skill is ready") && nachos.gameObject.activeInHierarchy)
            {
                nachos.ActivateSkill();
                nachosUsed = true;
            }
        }

        var steps = new[] { "Welcome to", "To shoot,", "Defeat this crazy lady", "Good job!", "This is your skill panel", "To use the skill",
            "But remember", "Skill is ready", "Great!", "You are ready to rock out" };
        // Exactly ten messages were shown, and Zip pairs each with its step, which it must begin
        // with, in order.
        Assert.Equal(steps.Length, shown.Count);
        Assert.All(shown.Zip(steps), step => Assert.StartsWith(step.Second, step.First));
        // After the tutorial the game runs normally: time at 1, the pause panel hidden, the pause
        // button not interactable and an enemy other than the tutorial's active.
        EngineHost.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Object.FindObjectOfType<GameUIController>().tablePause.GetComponent<CanvasGroup>().alpha);
        Assert.False(EngineHost.Get<Button>(GameSetting.referenceGameManager, "pauseButton").interactable);
        Assert.Contains(EnemiesManager.instance.ActiveEnemies, e => e.activeInHierarchy && e.GetComponent<TutorialEnemy>() == null);
    }

    [Fact]
    public void J34_OutsideTheFirstLevelTheTutorialStaysAway()
    {
        // Level 1 runs for only 0.1 s; no TutorialManager exists, and five more seconds bring time
        // to 1 with nothing holding it at 0.
        Play(1, 1, 0.1f);

        Assert.Null(Object.FindObjectOfType<TutorialManager>());
        EngineHost.Run(5f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J35_BandExperienceReaching1000RaisesTheBandLevelAndPaysAPrize()
    {
        Play(1, 1, 0.1f);
        var player = SavedPlayerVariables.instance;
        player.bandExperience = 990;
        // Wealth prices a golden record at 100 and a diamond at 10000, so each prize gives its own
        // difference: 25 money adds 25, three records add 300, one diamond adds 10000.
        float wealth = player.earnedMoney + player.earnedGoldenRecords * 100 + player.earnedDiamonds * 10000;

        // The call goes to the level's BandExperienceAgent directly, without a win or a loss.
        Object.FindObjectOfType<BandExperienceAgent>().SetBandExp(150); // as a lost level gives

        PlayerProgress.LoadPlayerProgress();
        player = SavedPlayerVariables.instance;
        // Passing 1000 raises the band level from 0 to 1 and shows the level-up image on the
        // level-cleared panel.
        Assert.Equal(1, player.bandLevel);
        Assert.Equal(40, player.bandExperience);
        // One of the prizes: 25 money, 3 golden records or a diamond.
        Assert.Contains(player.earnedMoney + player.earnedGoldenRecords * 100 + player.earnedDiamonds * 10000 - wealth, new[] { 25f, 300f, 10000f });
        Assert.True(EngineHost.Get<Image>(Object.FindObjectOfType<BandExperienceAgent>(), "bandLevelIncrementInfoLevelCleared").gameObject.activeSelf);
    }

    [Fact]
    public void J35_ExperienceUnder1000KeepsTheBandLevel()
    {
        Play(1, 1, 0.1f);
        SavedPlayerVariables.instance.bandExperience = 900;

        Object.FindObjectOfType<BandExperienceAgent>().SetBandExp(150);

        // From 900 the experience reads 950 without reaching 1000: the band level stays 0, money
        // stays at 2500 because no prize was paid, and the level-up image stays hidden.
        Assert.Equal(0, SavedPlayerVariables.instance.bandLevel);
        Assert.Equal(950, SavedPlayerVariables.instance.bandExperience);
        Assert.Equal(2500, SavedPlayerVariables.instance.earnedMoney);
        Assert.False(EngineHost.Get<Image>(Object.FindObjectOfType<BandExperienceAgent>(), "bandLevelIncrementInfoLevelCleared").gameObject.activeSelf);
    }

    [Fact]
    public void J36_EachCheatKeyDoesItsChange()
    {
        // The drummer and the NACHOS slot are saved from the menu, then the skills container
        // reloads so the level that follows sees both.
        Load("MainMenu");
        SavedUnlockedMusicians.instance.drummerIsUnlocked = true; // hired and equipped on the map
        PlayerProgress.SaveMusicians();
        SavedFactors.instance.slots[0] = "NACHOS";
        PlayerProgress.SaveFactors();
        SkillsContainer.instance.Load();
        Play(2, 2);
        var band = Object.FindObjectsOfType<PlayerController>();
        var drummer = Object.FindObjectOfType<DrummerController>();
        var cooldown = Object.FindObjectOfType<NachosSkill>().transform.Find("Cooldown").gameObject;
        // Nachos starts the level cooling down, so the cooldown cheat has something to clear.
        Assert.True(cooldown.activeSelf);

        // B sets every band member's attackSpeed to 5; pressed again at the end, it sets them back
        // to 2.
        Input.PressKey(KeyCode.B);
        EngineHost.Frame();
        Assert.All(band, musician => Assert.Equal(5f, EngineHost.Get<float>(musician, "attackSpeed")));
        // D and C are pressed in the same frame: the drummer's attack speed reads 5 after it, and
        // the nachos cooldown is gone one frame later.
        Input.PressKey(KeyCode.D);
        Input.PressKey(KeyCode.C);
        EngineHost.Frame();
        Assert.Equal(5f, EngineHost.Get<float>(drummer, "attackSpeed"));
        EngineHost.Frame();
        Assert.False(cooldown.activeSelf);
        // The first T starts the tramp event; the second sets the tramp's trigger to walk to the
        // end point.
        Input.PressKey(KeyCode.T);
        EngineHost.Frame();
        Assert.True(Object.FindObjectOfType<GameEventTrampController>().IsGoingOn);
        Input.PressKey(KeyCode.T);
        EngineHost.Frame();
        Assert.True(Object.FindObjectOfType<EnemyTrampAI>().GetComponent<Animator>().IsTriggerSet("goingtoendpoint"));
        // A scroll delta of 2 raises timeScale from 1 to 1.2, checked to three decimals, and the
        // middle mouse button sets it back to 1.
        Input.SetScrollDelta(new Vector2(0, 2));
        EngineHost.Frame();
        Assert.Equal(1.2f, Time.timeScale, 3);
        Input.SetMouseButton(2, true);
        EngineHost.Frame();
        Assert.Equal(1f, Time.timeScale);
        Input.PressKey(KeyCode.B);
        EngineHost.Frame();
        Assert.All(band, musician => Assert.Equal(2f, EngineHost.Get<float>(musician, "attackSpeed")));
    }

    [Fact]
    public void J36_TheDrummerKeyWithoutAHiredDrummerDoesNothing()
    {
        // Level 2 without a hired drummer: D must neither print a cheat line nor throw an
        // exception, which the host would print.
        Play(2, 2);

        string printed = Printed(() =>
        {
            Input.PressKey(KeyCode.D);
            EngineHost.Frame();
        });

        Assert.Null(Object.FindObjectOfType<DrummerController>());
        Assert.DoesNotContain("Cheats:", printed);
        Assert.DoesNotContain("Exception", printed);
    }

    [Fact]
    public void J37_ShareOpensTheShareAddressWithTheKillsAndTheUnlockedLevel()
    {
        Play(2, 2);
        // KillWave kills the two enemies active at level 2's start; the share text reports them
        // together with unlocked level 2.
        KillWave();

        // The share call runs straight on the UI manager, without a button press.
        Object.FindObjectOfType<GameUIManager>().FacebookShare();

        // The opened address must begin with the feed dialog path and its app_id parameter, and
        // carry the kills and the level with its words joined by '+'.
        Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=", EngineHost.LastOpenedUrl);
        Assert.Contains("killed+2+and+unlocked+2", EngineHost.LastOpenedUrl);
    }
}
