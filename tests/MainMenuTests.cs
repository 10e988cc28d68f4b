/*
 * Drives the MainMenu scene the way a player and a device would, then checks both the live game
 * objects and what was written to the save folder. Press finds a wired button that can be touched,
 * runs every handler on it and advances one frame; Open, Key and Drag build on the same frame
 * stepping, and Saved reads a save file back from disk. All console output is captured into a log,
 * which the tests search for printed lines such as ad steps, "FIRST SAVE" or exception text.
 * Dispose puts back the console and the web proxy before the base class clears the world and
 * deletes the save folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Contracts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WheelOfFortune;
using Xunit;

// The MainMenu jobs (J1-J11), each run from its start in the scene the host builds.
public class MainMenuTests : GameTest, IDisposable
{
    /// <summary>
    /// Kept so Dispose can put the real console back. Field initializers run before the base
    /// constructor, so this is the console as it was before the test started.
    /// </summary>
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// Holds everything the game prints while the test runs. NoExceptions, J1's "FIRST SAVE" count
    /// and AdSteps all read it.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so a proxy set by Network does not stay in place for the next test.
    /// </summary>
    readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
    /// <summary>
    /// Stays null unless Network was called, which is why Dispose uses ?. on it.
    /// </summary>
    TcpListener internet;

    /// <summary>
    /// The base constructor runs first, so output printed by its NewStart is not in the log. The
    /// seed makes the draws taken through UnityEngine.Random the same on every run.
    /// </summary>
    public MainMenuTests()
    {
        Console.SetOut(log);
        UnityEngine.Random.InitState(7);
    }

    /// <summary>
    /// xUnit disposes through the interface, so this runs in place of the base Dispose and then
    /// calls it at the end. The base call comes last, after the console, proxy and listener have
    /// been restored.
    /// </summary>
    void IDisposable.Dispose()
    {
        Console.SetOut(console);
        WebRequest.DefaultWebProxy = proxy;
        internet?.Stop();
        Dispose();
    }

    #region How a player and the device act

    // A touch on the button wired to that handler, as the host presses it: refused while the button
    // is hidden, not interactable or blocked; otherwise every handler of the button runs.
    static bool Press(string handler, string buttonName = null)
    {
        // A button matches when its own name or its target's name equals buttonName. Only
        // pressable matches count, so a hidden or blocked button is skipped in favour of another
        // one wired to the same handler.
        var wired = Scenes.ButtonsFor(handler)
            .Where(w => buttonName == null || w.button.name == buttonName || w.target.name == buttonName)
            .FirstOrDefault(w => Scenes.Pressable(w.button));
        // With no pressable match, the default entry has a null button. Nothing runs and no frame
        // passes.
        if (wired.button == null) return false;
        // Every handler on the chosen button runs, not just the matched one. The wiring is copied
        // first, so a handler that changes it cannot break the loop.
        foreach (var w in Scenes.OnButton(wired.button).ToList())
        {
            // A wire with no delegate names its handler as "Class.Method". Only the text after the
            // last dot is kept, for example "MainMenuUIManager.SaveBandName" becomes
            // "SaveBandName", and the public parameterless method of that name is called on the
            // target.
            if (w.call != null) w.call();
            else w.target.GetType().GetMethod(w.handler.Substring(w.handler.LastIndexOf('.') + 1), Type.EmptyTypes).Invoke(w.target, null);
        }
        // One frame after the press lets Update and coroutines react before the caller asserts.
        EngineHost.Frame();
        return true;
    }

    static bool Open(string panel)
    {
        // A panel is opened through the button named like it, for example "ContractsPanel" becomes
        // "ContractsButton", and that button's SetActive wiring is pressed.
        return Press("GameObject.SetActive", panel.Replace("Panel", "Button"));
    }

    static GameObject Find(string name)
    {
        // Tests also look up panels they expect to be hidden and read activeSelf on them, so this
        // lookup has to return inactive objects too.
        return Scenes.FindAny(name);
    }

    static void Key(KeyCode key)
    {
        // The frame after the press is what lets scripts read the key in their Update.
        Input.PressKey(key);
        EngineHost.Frame();
    }

    static void TypeBandName(string name)
    {
        // Writes the Text directly. SaveBandName is then pressed separately to take the value.
        Find("BandNameInput").GetComponent<Text>().text = name;
    }

    // The game started again, as a new process: the saves and PlayerPrefs are read from the files.
    void Restart()
    {
        // The save folder and its files are kept; only the world and the values held in memory are
        // rebuilt.
        NewStart();
        Load("MainMenu");
    }

    static T Saved<T>(string file)
    {
        // Reads the file again instead of using the live instance, so asserts see what was
        // actually written.
        return SaveLoadManager.LoadFromFile<T>(file);
    }

    // The device's network, through its proxy setting on this machine: online when a loopback server
    // answers every page, offline when nothing listens there.
    void Network(bool online)
    {
        // Port 0 lets the system pick a free port, which is read back on the next line.
        internet = new TcpListener(IPAddress.Loopback, 0);
        internet.Start();
        int port = ((IPEndPoint)internet.LocalEndpoint).Port;
        // When online, the accept loop runs on the thread pool. When offline, the port is closed
        // straight away, so connections through the proxy are refused.
        if (online) Task.Run(() => AnswerPages(internet));
        else internet.Stop();
        // The proxy is set in both cases, so web requests that use the default proxy all go to
        // this loopback port.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    /// <summary>
    /// Serves one client at a time, forever. Every request, whatever its path, gets the same page.
    /// </summary>
    static async Task AnswerPages(TcpListener listener)
    {
        while (true)
        {
            using (var client = await listener.AcceptTcpClientAsync())
            {
                var stream = client.GetStream();
                // Waits for at least one byte of the request, up to 8192, and ignores its content.
                // A client that closes without sending anything does not throw here.
                await stream.ReadAtLeastAsync(new byte[8192], 1, false);
                const string body = "<html>online</html>";
                // body.Length is also its byte count because the body is ASCII. "Connection:
                // close" matches the client being disposed right after the write.
                var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                await stream.WriteAsync(answer, 0, answer.Length);
            }
        }
    }

    // The menu's first contract goal made "pop 5 bubbles", none popped yet.
    static Goal PopFiveBubblesGoal()
    {
        // Changes the manager's own first goal and returns that same goal, so callers can watch
        // its fullfilled count. The contracts file is not rewritten here.
        var goal = ContractsManager.instance.currentGoals[0];
        goal.type = GoalType.PopBubbles;
        goal.amount = 5;
        goal.fullfilled = 0;
        return goal;
    }

    void NoExceptions()
    {
        // Only exceptions that were printed to the console are caught by this check.
        Assert.DoesNotContain("Exception:", log.ToString());
    }

    #endregion

    #region One test a job

    [Fact]
    public void J1_FirstStartWritesDefaultsAndOpensBandNamePanel_SecondStartLoadsThem()
    {
        // The save folder starts empty, so this load is a first start and writes every default
        // file.
        Load("MainMenu");

        Assert.True(Find("BandNamePanel").activeSelf);
        var player = Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME);
        Assert.Equal(2500f, player.earnedMoney);
        Assert.Equal(25, player.earnedGoldenRecords);
        Assert.True(Saved<SavedUnlockedMusicians>(PlayerProgress.MUSICIANS_FILE_NAME).guitarisIsUnlocked);
        var costs = Saved<SavedCosts>(PlayerProgress.COSTS_FILE_NAME);
        Assert.Equal(1000, costs.attackDamageCurrentcost);
        Assert.Equal(500, costs.stageHelathCurrentCost);
        var factors = Saved<SavedFactors>(PlayerProgress.FACTORS_FILE_NAME);
        Assert.Equal(1.5f, factors.criticalChance);
        Assert.Equal(30f, factors.sceneHealth);
        Assert.Equal(60, Saved<SavedGameProgress>(PlayerProgress.GAME_PROGRESS_FILE_NAME).starsUnlockedOnLevels.Count);
        Assert.True(Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).AreInitialized());

        TypeBandName("The Rockers");
        Press("MainMenuUIManager.SaveBandName");
        MoneyManager.AddMoney(300);
        Restart();

        // The 2500 default plus the 300 added before the restart gives 2800, showing that money
        // was saved and read back.
        Assert.Equal(2800f, SavedPlayerVariables.instance.earnedMoney);
        Assert.False(Find("BandNamePanel").activeSelf);
        // "FIRST SAVE" must be printed exactly once across both starts, so the second start must
        // not write the defaults again.
        Assert.Single(log.ToString().Split('\n'), line => line.Trim() == "FIRST SAVE");
        NoExceptions();
    }

    [Fact]
    public void J2_BandNameIsKeptAndClosesThePanel_EmptyNameIsNotTaken()
    {
        Load("MainMenu");

        // With no name typed, the press is taken but nothing is stored and the panel stays open.
        Press("MainMenuUIManager.SaveBandName");
        Assert.Equal("", PlayerPrefs.GetString("BAND_NAME"));
        Assert.True(Find("BandNamePanel").activeSelf);

        TypeBandName("The Rockers");
        Assert.True(Press("MainMenuUIManager.SaveBandName"));
        Assert.Equal("The Rockers", PlayerPrefs.GetString("BAND_NAME"));
        Assert.False(Find("BandNamePanel").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void J3_SoundToggleFlipsVolumeSettingAndSprite_AndIsKeptAtTheNextStart()
    {
        Load("MainMenu");
        var button = Find("SoundButton").GetComponent<Image>();
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("SoundOn", button.sprite.name);

        // The "sound" pref works the other way round from the volume: 1 while muted, 0 while sound
        // is on.
        Press("MenuController.ToggleMasterVolume");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal("SoundOff", button.sprite.name);

        // After the restart, both the volume and the sprite come from the saved pref.
        Restart();
        button = Find("SoundButton").GetComponent<Image>();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundOff", button.sprite.name);

        Press("MenuController.ToggleMasterVolume");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal("SoundOn", button.sprite.name);
        NoExceptions();
    }

    [Fact]
    public void J4_PlayFadesToBlackRequestsBannerAndLoadsMap()
    {
        Load("MainMenu");
        var black = Find("TransitionBlackBackground").GetComponent<Image>();

        Press("MenuController.LoadMapScene");
        // After 0.1 s the black overlay is partly opaque and blocks touches, but the scene has not
        // changed yet.
        EngineHost.Run(0.1f);
        Assert.True(black.color.a > 0);
        Assert.True(black.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // One more second is enough for the fade to finish and for Map to become the active scene.
        EngineHost.Run(1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Contains("banner YOUR_BANNER_AD_UNIT_ID (320x50, Bottom) requested", log.ToString());
        NoExceptions();
    }

    [Fact]
    public void J5_EscapeClosesPanelsThenTwiceQuits_QuitButtonQuits()
    {
        Load("MainMenu");
        Press("MenuController.QuitGame");
        Assert.True(EngineHost.QuitRequested);

        // The restart resets the quit flag, which the assert after the first Escape relies on.
        Restart();
        Open("DailyRewardPanel");
        Open("ContractsPanel");
        // A single Escape closes both open panels at once and does not count as a first press
        // toward quitting.
        Key(KeyCode.Escape);
        Assert.False(Find("DailyRewardPanel").activeSelf);
        Assert.False(Find("ContractsPanel").activeSelf);
        Assert.False(EngineHost.QuitRequested);

        // Together with EscapeTwiceTooSlowlyDoesNotQuit: a 0.3 s gap between two Escapes still
        // quits, while a 0.6 s gap does not.
        Key(KeyCode.Escape);
        EngineHost.Run(0.3f);
        Assert.False(EngineHost.QuitRequested);
        Key(KeyCode.Escape);
        Assert.True(EngineHost.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void J6_DailyRewardPaysTodaysPrizeStoresNextDay_SecondClaimRefused_NoBonusOffline()
    {
        // With the proxy port closed, the game sees no internet, so watching the ad adds no bonus.
        Network(online: false);
        Load("MainMenu");
        Open("DailyRewardPanel");

        Assert.True(Press("DailyRewards.AdIsWatched"));
        // The bonus button stays interactable because no ad was shown offline; compare
        // AdBonusDoublesTheDailyRewardWhenOnline.
        Assert.True(Find("AdBonusButton").GetComponent<Button>().interactable);
        Assert.True(Press("DailyRewards.ReceiveReward"));
        // Skipping the reward animation and running 10 s lets the showing finish, so
        // ReceiveRewardPanel is hidden before the asserts.
        Press("DailyRewards.SpeedUpRewardShowing");
        EngineHost.Run(10f);

        // The day-one prize is 100, so the 2500 default becomes 2600.
        Assert.Equal(2600f, Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME).earnedMoney);
        var achievements = Saved<SavedAchievements>(PlayerProgress.ACHIEVEMENTS_FILE_NAME);
        Assert.Equal(1, achievements.dailyRewardsCurrentDay);
        Assert.Equal(DateTime.Today, achievements.lastDailyRewardReceivedDate);
        Assert.False(Find("ReceiveRewardPanel").activeSelf);
        Assert.False(Press("DailyRewards.ReceiveReward"));

        Restart();
        Open("DailyRewardPanel");
        // Even after a restart the claim is refused, because the stored date is today.
        Assert.False(Press("DailyRewards.ReceiveReward"));
        Assert.Equal(2600f, SavedPlayerVariables.instance.earnedMoney);
        NoExceptions();
    }

    [Fact]
    public void J7_WheelSpinStopsOnASidePaysItAndSaysWhenToTryAgain()
    {
        Load("MainMenu");
        Open("WheelOfFortunePanel");
        var wheel = Find("Wheel").GetComponent<WheelOfFortuneGraphics>();

        // RandomSpin starts the wheel; 10 s of frames is enough for it to stop and pay.
        Assert.True(Press("WheelOfFortunePanel.RandomSpin"));
        Assert.True(wheel.IsSpinning);
        EngineHost.Run(10f);

        Assert.False(wheel.IsSpinning);
        var save = Saved<SavedWheelOfFortune>(PlayerProgress.WHEEL_OF_FORTUNE_FILE_NAME);
        Assert.True(save.isClaimed);
        // The paid side is looked up from the saved index, so the assert holds whichever side the
        // seeded spin lands on.
        var prize = wheel.GetRewardStruct(save.lastRewardIndex);
        var player = Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME);
        // Any prize that is not money is counted here as golden records.
        if (prize.type == ImageRewardType.Type.Money) Assert.Equal(2500f + prize.amount, player.earnedMoney);
        else Assert.Equal(25 + prize.amount, player.earnedGoldenRecords);
        // The cooldown text is built from the saved dueHour.
        Assert.Equal("Try again today at " + save.dueHour + ":00", Find("CooldownText").GetComponent<Text>().text);
        Assert.False(Press("WheelOfFortunePanel.RandomSpin"));
        NoExceptions();
    }

    [Fact]
    public void J8_ContractGoalsGeneratedAndSaved_PlayFulfilsThem_RewardPaidOnce()
    {
        Load("MainMenu");
        var goals = ContractsManager.instance.currentGoals;
        Assert.NotEmpty(goals);
        Assert.Equal(goals.Select(g => g.type), Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).savedGoals.Select(g => g.type));
        // Known rewards replace the generated ones, so the panel texts and the payout can be
        // checked exactly.
        ContractsManager.instance.currentRewards = new[] { new Reward(RewardType.Money, 500), new Reward(RewardType.GoldenRecords, 5), new Reward(RewardType.Experience, 250) };

        foreach (var goal in goals)
            for (int i = 0; i < goal.amount; i++) ContractsManager.instance.IncrementGoal(goal.type);
        // The half-second run gives the game time to save and to fade in the pop-up.
        EngineHost.Run(0.5f);
        Assert.True(Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).areFullfilled);
        Assert.All(Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).savedGoals, g => Assert.True(g.IsFullfilled()));
        Assert.True(Find("ContractsPopUp").GetComponent<CanvasGroup>().alpha > 0);

        Open("ContractsPanel");
        Assert.Equal("500 $", Find("text_moneyReward").GetComponent<Text>().text);
        Assert.True(Find("text_goldenRecordsReward").GetComponent<Text>().enabled);
        Assert.Equal("x 5", Find("text_goldenRecordsReward").GetComponent<Text>().text);
        Assert.Equal("250", Find("text_experienceReward").GetComponent<Text>().text);
        // The second claim is refused because the rewards are already marked as claimed.
        Assert.True(Press("ContractsPanel.GetContractReward"));
        Assert.False(Press("ContractsPanel.GetContractReward"));

        var player = Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME);
        // 2500 + 500 = 3000 money and 25 + 5 = 30 golden records.
        Assert.Equal(3000f, player.earnedMoney);
        Assert.Equal(30, player.earnedGoldenRecords);
        Assert.Equal(85f, player.bandExperience);
        Assert.True(Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).areRewardsClaimed);
        Assert.True(Find("ContractCompletedPanel").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void J8_ContractOpenedInTheEveningFailsOnceMidnightHasPassed()
    {
        Load("MainMenu");
        Open("ContractsPanel");
        // Sets the private due hour through reflection.
        EngineHost.SetField(Find("ContractsPanel").GetComponent<ContractsPanel>(), "thisSessionDueHour", 24); // opened at 16h or later
        // Day % 28 + 1 never equals the current day: the 5th gives 6, and the 28th through the
        // 31st give 1 to 4.
        ContractsManager.instance.savedDay = DateTime.Now.Day % 28 + 1; // the game still running the next day
        // After 4.1 s of frames the panel shows that the contract failed and the saved contract is
        // cleared.
        EngineHost.Run(4.1f);

        Assert.True(Find("ContractFailedPanel").activeSelf);
        Assert.False(Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).AreInitialized());
        NoExceptions();
    }

    [Fact]
    public void J9_AchievementCounterSavesShowsPopUp_ClaimPaysPrizeAndRaisesTier()
    {
        Load("MainMenu");
        // Each kill is counted and then checked, as a finished fight would do, so the tier-one
        // target of 10 is reached on the last pass.
        for (int i = 0; i < 10; i++)
        {
            Achievements.IncreaseKilledEnemiesCount();
            AchievementsManager.CheckKilledEnemiesAchievement();
        }
        Assert.Equal(10, Saved<SavedAchievements>(PlayerProgress.ACHIEVEMENTS_FILE_NAME).killedEnemies);
        Assert.True(Find("AchievementPopUp").activeSelf);
        Assert.Equal("Killed enemies", Find("AchievementTitle").GetComponent<Text>().text);
        // The pop-up hides within 4.1 s of frames.
        EngineHost.Run(4.1f);
        Assert.False(Find("AchievementPopUp").activeSelf);

        Open("AchievementPanel");
        var before = SavedPlayerVariables.instance;
        // Copied before the press because they are compared with the file afterwards.
        float money = before.earnedMoney;
        int records = before.earnedGoldenRecords, diamonds = before.earnedDiamonds;
        Assert.True(Press("AchievementsManager.ClaimKilledEnemiesAchievement"));

        var player = Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME);
        // The claim pays one of three prizes (100 money, 5 golden records or 1 diamond), so any
        // one of them passes.
        Assert.True(player.earnedMoney == money + 100 || player.earnedGoldenRecords == records + 5 || player.earnedDiamonds == diamonds + 1);
        Assert.Equal(1, Saved<SavedAchievements>(PlayerProgress.ACHIEVEMENTS_FILE_NAME).killedEnemiesLevel);
        EngineHost.Run(5f);
        // After the claim, the progress text counts toward the next target, 10 of 100.
        Assert.Equal("10/100", Find(Achievement.KILLED_ENEMIES_ACHIEVEMENT_NAME).transform.Find("ProgressText").GetComponent<Text>().text);
        Assert.False(Press("AchievementsManager.ClaimKilledEnemiesAchievement"));
        NoExceptions();
    }

    [Fact]
    public void J9_UniqueLevelsPopUpSaysHowManyLevelsWereWon()
    {
        Load("MainMenu");
        // A highest unlocked level of 6 is reported as 5 won levels in the pop-up text.
        SavedGameProgress.instance.maxUnlockedLevel = 6;
        AchievementsManager.CheckFinishUniqueLevelsAchievement();
        EngineHost.Frame();

        Assert.True(Find("AchievementPopUp").activeSelf);
        Assert.Equal("You won 5 levels! Take the prize.", Find("AchievementDescription").GetComponent<Text>().text);
        NoExceptions();
    }

    [Fact]
    public void J10_PoppedBubbleCountsInPrefsCounterTextAndContractGoal()
    {
        Load("MainMenu");
        var goal = PopFiveBubblesGoal();

        var bubble = NextBubble();
        var start = bubble.transform.position;
        // The bubble must have moved after 0.2 s, which shows it is flying.
        EngineHost.Run(0.2f);
        Assert.NotEqual(start, bubble.transform.position);

        Assert.True(Press("FlyingNoteController.PopBubble"));
        // Five seconds lets the pop count in the prefs, the counter text and the contract goal all
        // update.
        EngineHost.Run(5f);

        Assert.Equal(1, PlayerPrefs.GetInt("PoppedBubbles"));
        Assert.Equal("X1", Find("PoppedBubblesCounter").GetComponent<Text>().text);
        Assert.Equal(1, goal.fullfilled);
        NoExceptions();
    }

    // The first note in a bubble to set off from the spawn point.
    static GameObject NextBubble()
    {
        // Steps up to 300 frames and returns the first bubble that appears; if none appears, the
        // test fails with an exception.
        for (int i = 0; i < 300; i++)
        {
            EngineHost.Frame();
            var bubble = UnityEngine.Object.FindObjectOfType<BubblePopMinigame>();
            if (bubble != null) return bubble.gameObject;
        }
        throw new Exception("no bubble flew");
    }

    // What the ad stand-in was asked since the last call, one step a line.
    int adStepsSeen;
    string[] AdSteps()
    {
        string printed = log.ToString();
        // Drops the 14-character prefix and everything from the first ';' on, leaving steps like
        // "interstitial ... shown".
        var steps = printed.Substring(adStepsSeen).Split('\n').Where(l => l.StartsWith("Ads stand-in: "))
            .Select(l => l.Substring(14).Split(';')[0]).ToArray();
        adStepsSeen = printed.Length;
        return steps;
    }

    [Fact]
    public void J11_MoreGamesShowsAnInterstitialThenRequestsTheNext_TheMapsRewardVideoPaysNothing_TheGameGoesOn()
    {
        const string video = "reward video YOUR_REWARD_VIDEO_AD_UNIT_ID", interstitial = "interstitial YOUR_INTERSTITIAL_AD_UNIT_ID";
        Load("MainMenu");
        // Discards the ad steps printed while the menu loaded.
        AdSteps();
        Assert.True(Press("MenuController.MoreGames"));
        // An interstitial is shown and destroyed, and a new one is requested straight away.
        Assert.Equal(new[] { video + " requested", interstitial + " requested",
            interstitial + " shown", interstitial + " destroyed", interstitial + " requested" }, AdSteps());

        Assert.True(Press("MenuController.LoadMapScene"));
        EngineHost.Run(1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        AdSteps();
        Assert.True(Press("MapUIManager.ShowAds"));
        // Showing the reward video is followed by a request for the next one.
        Assert.Equal(new[] { video + " shown", video + " requested" }, AdSteps());
        EngineHost.Run(0.5f);
        // Money and its text stay at the 2500 default, so the video paid nothing.
        Assert.Equal(2500f, SavedPlayerVariables.instance.earnedMoney);
        Assert.Equal("2500", Find("moneyText").GetComponent<Text>().text);
        NoExceptions();
    }

    #endregion

    #region Rules, branches and error paths of these jobs

    // Issue 6 part 5: a wheel dragged counter-clockwise gets a negative speed.
    [Fact]
    public void WheelSpunCounterClockwiseStopsAndPays()
    {
        Load("MainMenu");
        Open("WheelOfFortunePanel");
        var wheel = Find("Wheel").GetComponent<WheelOfFortuneGraphics>();

        // From 0° to 90°, with y pointing up, the drag goes counter-clockwise.
        Drag(wheel, 0, 45, 90);
        Assert.True(wheel.IsSpinning);
        EngineHost.Run(10f);

        Assert.False(wheel.IsSpinning);
        var save = Saved<SavedWheelOfFortune>(PlayerProgress.WHEEL_OF_FORTUNE_FILE_NAME);
        Assert.True(save.isClaimed);
        var prize = wheel.GetRewardStruct(save.lastRewardIndex);
        var player = Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME);
        // Either the money or the golden records grew by the prize, and the other stayed at its
        // default.
        Assert.Equal(prize.type == ImageRewardType.Type.Money ? 2500f + prize.amount : 2500f, player.earnedMoney);
        Assert.Equal(prize.type == ImageRewardType.Type.GoldenRecords ? 25 + prize.amount : 25, player.earnedGoldenRecords);
        Assert.True(Find("WheelExitButton").GetComponent<Button>().interactable);
        NoExceptions();
    }

    // A drag on the wheel through the given angles (degrees around its centre).
    static void Drag(WheelOfFortuneGraphics wheel, params float[] angles)
    {
        var input = wheel.GetComponent<WheelOfFortuneInput>();
        // Points lie on a circle of radius 100 around the wheel's position. For example, 45° gives
        // an offset of about (70.7, 70.7).
        PointerEventData At(float angle) => new PointerEventData(EventSystem.current)
        {
            position = (Vector2)wheel.transform.position + new Vector2(100 * (float)Math.Cos(angle * Math.PI / 180), 100 * (float)Math.Sin(angle * Math.PI / 180))
        };
        input.OnBeginDrag(At(angles[0]));
        // The first angle begins the drag, the last ends it, and any angles in between are drag
        // steps.
        for (int i = 1; i < angles.Length - 1; i++) input.OnDrag(At(angles[i]));
        input.OnEndDrag(At(angles[angles.Length - 1]));
        EngineHost.Frame();
    }

    [Fact]
    public void ClaimedWheelRefusesAnotherSpinUntilTheNextPeriod()
    {
        Load("MainMenu");
        Open("WheelOfFortunePanel");
        var wheel = Find("Wheel").GetComponent<WheelOfFortuneGraphics>();
        Press("WheelOfFortunePanel.RandomSpin");
        EngineHost.Run(10f);
        Press("GameObject.SetActive", "WheelExitButton");
        float money = SavedPlayerVariables.instance.earnedMoney;
        int records = SavedPlayerVariables.instance.earnedGoldenRecords;

        Open("WheelOfFortunePanel");
        // This clockwise drag does not spin the wheel, because the spin has already been claimed.
        Drag(wheel, 180, 135, 90);
        Assert.False(wheel.IsSpinning);
        Assert.False(Press("WheelOfFortunePanel.RandomSpin"));
        EngineHost.Run(10f);
        Assert.Equal(money, SavedPlayerVariables.instance.earnedMoney);
        Assert.Equal(records, SavedPlayerVariables.instance.earnedGoldenRecords);

        Press("GameObject.SetActive", "WheelExitButton");
        // Storing yesterday as the last day opens the next period. On the 1st of January this
        // gives 365 or 366, which still differs from today.
        SavedWheelOfFortune.instance.lastDay = DateTime.Today.AddDays(-1).DayOfYear;
        // The change is saved so the panel sees it when it reads the save.
        PlayerProgress.SaveWheelOfFortune();
        Open("WheelOfFortunePanel");
        Drag(wheel, 180, 135, 90);
        Assert.True(wheel.IsSpinning);
        NoExceptions();
    }

    [Fact]
    public void AdBonusDoublesTheDailyRewardWhenOnline()
    {
        Network(online: true);
        Load("MainMenu");
        Open("DailyRewardPanel");

        Assert.True(Press("DailyRewards.AdIsWatched"));
        // Online, watching the ad uses up the bonus, so its button turns off.
        Assert.False(Find("AdBonusButton").GetComponent<Button>().interactable);
        Press("DailyRewards.ReceiveReward");

        // The doubled day-one prize is 200, so 2500 becomes 2700 with no extra frames needed.
        Assert.Equal(2700f, Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME).earnedMoney);
        NoExceptions();
    }

    [Fact]
    public void DailyRewardOnALaterDayPaysThatDaysPrize()
    {
        Load("MainMenu");
        SavedAchievements.instance.dailyRewardsCurrentDay = 2;
        SavedAchievements.instance.lastDailyRewardReceivedDate = DateTime.Today.AddDays(-1);
        // The save and restart make the game read day 2 and yesterday's date from the file.
        PlayerProgress.SaveAchievements();
        Restart();
        Open("DailyRewardPanel");

        Assert.True(Find("Day2").transform.Find("Tick").gameObject.activeSelf);
        Assert.True(Press("DailyRewards.ReceiveReward"));

        var player = Saved<SavedPlayerVariables>(PlayerProgress.PLAYER_FILE_NAME);
        // The day-two prize is 1 diamond and no money, and the current day moves on to 3.
        Assert.Equal(1, player.earnedDiamonds);
        Assert.Equal(2500f, player.earnedMoney);
        Assert.Equal(3, Saved<SavedAchievements>(PlayerProgress.ACHIEVEMENTS_FILE_NAME).dailyRewardsCurrentDay);
        NoExceptions();
    }

    [Fact]
    public void EscapeTwiceTooSlowlyDoesNotQuit()
    {
        Load("MainMenu");
        Key(KeyCode.Escape);
        // 0.6 s between the two presses is too long to count as a double press.
        EngineHost.Run(0.6f);
        Key(KeyCode.Escape);
        EngineHost.Run(0.1f);
        Assert.False(EngineHost.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void EscapeLeavesASpinningWheelOpenAndClosesItOnceStopped()
    {
        Load("MainMenu");
        Open("WheelOfFortunePanel");
        Press("WheelOfFortunePanel.RandomSpin");

        // The panel stays open while the wheel spins, and the Escape is not taken as a quit press.
        Key(KeyCode.Escape);
        Assert.True(Find("WheelOfFortunePanel").activeSelf);
        EngineHost.Run(10f);
        Key(KeyCode.Escape);
        Assert.False(Find("WheelOfFortunePanel").activeSelf);
        Assert.False(EngineHost.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void ContractOfAnotherDayIsDroppedAndANewOneComesAtTheNextStart()
    {
        Load("MainMenu");
        int otherDay = DateTime.Now.Day % 28 + 1;
        // Both the file and the manager get the other day, so the panel finds the contract out of
        // date.
        SavedContracts.instance.savedDay = ContractsManager.instance.savedDay = otherDay;
        PlayerProgress.SaveContracts();

        Open("ContractsPanel");
        Assert.False(Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).AreInitialized());

        Restart();
        Open("ContractsPanel");
        Assert.True(SavedContracts.instance.AreInitialized());
        // The new contract is stamped with today's day and its goals are listed with "- ".
        Assert.Equal(DateTime.Now.Day, ContractsManager.instance.savedDay);
        Assert.StartsWith("- ", Find("text_goals").GetComponent<Text>().text);
        NoExceptions();
    }

    // Issue 11 part 7: the quit ends the objects as the engine does, and the contracts manager's end saves the goals.
    [Fact]
    public void QuitSavesTheContractGoalsProgress()
    {
        Load("MainMenu");
        PopFiveBubblesGoal();
        NextBubble();
        Press("BubblePopMinigame.BubblePop");
        // The pop only changes the goal in memory; the file still holds 0 until the quit.
        Assert.Equal(0, Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).savedGoals[0].fullfilled);

        Press("MenuController.QuitGame");
        Assert.Equal(1, Saved<SavedContracts>(PlayerProgress.CONTRACTS_FILE_NAME).savedGoals[0].fullfilled);
        NoExceptions();
    }

    [Fact]
    public void ABubbleTappedTwiceCountsOnceForTheContract()
    {
        Load("MainMenu");
        var goal = PopFiveBubblesGoal();

        NextBubble();
        Press("BubblePopMinigame.BubblePop");
        // The second tap on the same bubble must not count again.
        Press("BubblePopMinigame.BubblePop");

        Assert.Equal(1, goal.fullfilled);
        NoExceptions();
    }

    [Fact]
    public void PoppedBubblesPopUpShowsWhenTheNextTierIsReached()
    {
        Load("MainMenu");
        SavedAchievements.instance.poppedBubblesLevel = 1;
        // Tier one with 49 pops already stored means one more pop reaches the target of 50.
        PlayerPrefs.SetInt(Achievement.POPPED_BUBBLES_PLAYER_PREFS, 49);

        NextBubble();
        Press("BubblePopMinigame.BubblePop");
        // The count can update some frames after the press, so this waits up to 250 frames for it
        // to reach 50.
        for (int i = 0; i < 250 && PlayerPrefs.GetInt(Achievement.POPPED_BUBBLES_PLAYER_PREFS) < 50; i++) EngineHost.Frame();

        Assert.True(Find("AchievementPopUp").activeSelf);
        Assert.Equal("You popped 50 bubbles. Take the prize.", Find("AchievementDescription").GetComponent<Text>().text);
        NoExceptions();
    }

    #endregion
}
