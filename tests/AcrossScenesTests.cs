/*
 * Runs whole scenes through the test base's loading and frame helpers to check what outlives a
 * scene or a restart. The tests cover progress saved in one run and read after NewStart, a save
 * file of the wrong type being refused, highscores sent to the leaderboard server and read back,
 * an error logged when that server can't be reached, the sign-in answer, and typed commands fed to
 * Program.Main. Printed swaps Console.Out for a StringWriter around an action so that log lines
 * can be asserted. RunUntil polls frames against the wall clock, and the leaderboard tests wait on
 * it before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs across scenes: saves that last (J38), the online leaderboards (J39) and the Play Games sign-in (J40).
public class AcrossScenesTests : GameTest
{
    // What the game prints while it acts.
    static string Printed(Action act)
    {
        var output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        // Console.Out is put back in finally, so an action that throws does not leave later output
        // going into this writer.
        try { act(); }
        finally { Console.SetOut(output); }
        return printed.ToString();
    }

    // Frames at the device's pace until done, for at most five seconds: requests to the leaderboard take real time.
    static void RunUntil(Func<bool> done)
    {
        // 250 frames with 20 ms of sleep each give the five seconds; a timeout just returns and
        // leaves the caller's assertions to fail.
        for (int i = 0; i < 250 && !done(); i++)
        {
            EngineHost.Frame();
            Thread.Sleep(20);
        }
    }

    static T Find<T>(string name) where T : Component => Scenes.FindAny(name).GetComponent<T>();

    // The map's upgrades button opens its panel.
    static GuitaristUpgradeManager OpenAttackDamageUpgrade()
    {
        // One frame runs after the panel is activated and before its ATTACKDAMAGE object's manager
        // is fetched.
        UnityEngine.Object.FindObjectOfType<MapUIController>().ActivateTable(Scenes.FindAny("UpgradesPanel"));
        EngineHost.Frame();
        return Find<GuitaristUpgradeManager>("ATTACKDAMAGE");
    }

    [Fact]
    public void J38_WhatOneRunSavedTheNextRunLoads()
    {
        Load("MainMenu"); // the first start writes the default progress
        Load("Map");
        OpenAttackDamageUpgrade().BuyMusicianUpgrade();
        // One purchase takes the saved attack damage factor to 2, the value the Bonus text must
        // show after the restart.
        Assert.Equal(2, SavedFactors.instance.attackDamage);

        NewStart();
        // Only the menu load's output is captured; "FIRST SAVE" missing from it shows that the
        // saved file was read rather than defaults written.
        string printed = Printed(() => Load("MainMenu"));
        Load("Map");
        var upgrade = OpenAttackDamageUpgrade();

        Assert.DoesNotContain("FIRST SAVE", printed);
        Assert.Equal("1500", Find<Text>("moneyText").text);
        Assert.Equal("25", Find<Text>("goldenRecordsText").text);
        Assert.Equal("2", Find<Text>("ATTACKDAMAGEBonus").text);
        // The cost text is CalculateCost for the upgrade plus 1000, followed by " $".
        Assert.Equal(GamePrefs.CalculateCost("ATTACK DAMAGE") + 1000 + " $", Find<Text>("ATTACKDAMAGECost").text);
        Assert.True(SavedUnlockedMusicians.instance.guitarisIsUnlocked);
        Assert.Equal(60, SavedGameProgress.instance.starsUnlockedOnLevels.Count);
        // The purchase's cooldown was saved too: a second buy right after the restart is refused.
        upgrade.BuyMusicianUpgrade();
        // 1500 is the money shown after the restart, so the refused buy spent nothing.
        Assert.Equal(1500, SavedPlayerVariables.instance.earnedMoney);
    }

    [Fact]
    public void J38_ASaveFileHoldingOtherThanSaveDataIsRefused()
    {
        // A BinaryFormatter file holding a StringBuilder is written at the path of the player's
        // progress file.
        using (var file = File.Create(Path.Combine(SaveDir, PlayerProgress.PLAYER_FILE_NAME + ".sav")))
            new BinaryFormatter().Serialize(file, new StringBuilder("not a save"));

        Assert.Throws<SerializationException>(() => PlayerProgress.LoadPlayerProgress());
    }

    [Fact]
    public void J39_ScoresReachTheLeaderboardServerAndTheBoardsShowThem()
    {
        Load("MainMenu");
        // Eight hex digits of a new Guid make the band name unique, so entries left on the server
        // by other runs can't satisfy the checks.
        string band = "The Band " + Guid.NewGuid().ToString("N").Substring(0, 8);
        Find<Text>("BandNameInput").text = band;
        UnityEngine.Object.FindObjectOfType<MainMenuUIManager>().SaveBandName();
        // The level lies between 1000000 and 1000999, and the assertions below need it at the top
        // of the board.
        int level = 1000000 + new System.Random().Next(1000);
        SavedPlayerVariables.instance.bandLevel = level;
        PlayerPrefs.SetFloat("Circus_Time", 123456.5f); // a survival game over keeps the best time
        Scenes.FindAny("LeaderboardPanel").SetActive(true);
        var display = UnityEngine.Object.FindObjectOfType<HighscoreDisplay>();

        display.TryToAddNewHighscore();
        display.TryToAddNewSurvivalHighscore("Circus");
        display.Refresh("Circus");
        RunUntil(() => display.levelHighscoreText[0].text.Contains(band) && display.survivalHighscoreText[0].text.Contains(band));

        // Each board line reads "rank. band - score", with "lvl" after a level and "s" after a
        // survival time.
        Assert.Equal("1. " + band + " - " + level + " lvl", display.levelHighscoreText[0].text);
        Assert.Equal("1. " + band + " - 123456.5 s", display.survivalHighscoreText[0].text);
    }

    [Fact]
    public void J39_AnotherThemesBoardIsNotOverwrittenByTheFormerThemesScores()
    {
        Load("MainMenu");
        string band = "The Band " + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The band name goes straight into PlayerPrefs under BAND_NAME, not through the input and
        // SaveBandName.
        PlayerPrefs.SetString("BAND_NAME", band);
        PlayerPrefs.SetFloat("Cementery_Time", 987654.5f);
        Scenes.FindAny("LeaderboardPanel").SetActive(true);
        EngineHost.Frame();
        var display = UnityEngine.Object.FindObjectOfType<HighscoreDisplay>();
        display.TryToAddNewSurvivalHighscore("Cementery");
        display.Refresh("Cementery");
        RunUntil(() => display.survivalHighscoreText[0].text.Contains(band));
        Assert.Contains(band, display.survivalHighscoreText[0].text);

        // 30 s of game time pass before the board switches to the Day theme, and the wait below
        // holds until this band leaves its top line.
        EngineHost.Run(30f);
        display.Refresh("Day");
        RunUntil(() => !display.survivalHighscoreText[0].text.Contains(band));
        // After 31 more seconds the wait runs its full five seconds unless this band comes back,
        // and the check after it requires that it has not.
        EngineHost.Run(31f);
        RunUntil(() => display.survivalHighscoreText[0].text.Contains(band));

        Assert.DoesNotContain(band, display.survivalHighscoreText[0].text);
    }

    [Fact]
    public void J39_WithTheLeaderboardOutOfReachTheErrorIsLoggedAndTheBoardsWait()
    {
        Load("MainMenu");
        // Port 0 lets the system pick a free port, and stopping the listener at once leaves a port
        // on which connections are refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        var board = Scenes.FindAny("LeaderboardPanel");
        // SetField points the manager's webURL field at that closed port.
        EngineHost.SetField(board.GetComponent<HighscoreManager>(), "webURL", "http://127.0.0.1:" + port + "/lb/");
        board.SetActive(true);
        var display = board.GetComponent<HighscoreDisplay>();

        // Output is captured here rather than by Printed, because RunUntil has to read the text
        // while the capture is still in place.
        var output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            display.TryToAddNewSurvivalHighscore("City");
            RunUntil(() => printed.ToString().Contains("Error while uploading"));
        }
        finally { Console.SetOut(output); }

        Assert.Contains("Error while uploading new highscore: ", printed.ToString());
        // The survival board keeps its "1. Loading..." line when the upload fails.
        Assert.Equal("1. Loading...", display.survivalHighscoreText[0].text);
    }

    [Fact]
    public void J40_SignInIsAnsweredNotSignedInAndTheAnswerIsLogged()
    {
        string printed = Printed(() => Load("MainMenu"));

        Assert.Contains("sign-in requested", printed);
        // Splitting into lines requires a line that is exactly "False", not the word inside
        // another line.
        Assert.Contains("False", printed.Split(Environment.NewLine));
    }

    // Issue 11 parts 1 to 3: the host's typed lines do only what a player's hands can: a press reaches a button
    // on screen (not one on a faded-out table), an input setter, no unwired handler; the wheel and the middle
    // button reach the time-scale cheats.
    [Fact]
    public void TheHostsLinesReachOnlyWhatAPlayerCan()
    {
        var input = Console.In;
        // Console.In is replaced with these scripted lines, which Program.Main reads up to quit;
        // the old reader comes back in finally.
        Console.SetIn(new StringReader(string.Join("\n", "press FlyingNotesSpawner.SetBubblesPoppedText 99",
            "press BandNameInput/Text.set_text The Rockers", "press MainMenuUIManager.SaveBandName", "press MenuController.LoadMapScene",
            "wait 1.5", "press PlayLevel0/Unlock.UpgradeSkillsBeforePlaying", "press MapUIController.PlayLevel", "wait 1.5",
            "wheel 1", "middle", "wheel -1", "press GameUIController.Resume", "press GameUIController.Resume", "quit")));
        string printed;
        try { printed = Printed(Program.Main); }
        finally { Console.SetIn(input); }

        // Each assertion looks for a line the host prints about one scripted command, so the
        // expected texts must match its wording exactly.
        Assert.Contains("! no button calls FlyingNotesSpawner.SetBubblesPoppedText", printed);
        Assert.Equal("The Rockers", PlayerPrefs.GetString("BAND_NAME"));
        Assert.Contains("Cheats: SET TIME SCALE: 0.9", printed);
        Assert.Contains("! button ResumeButton is blocked", printed);
    }
}
