/*
 * Drives the Map scene end to end through its UI and checks what it saves. StartMap writes a
 * chosen progress from the main menu, and most tests begin there. Press finds a pressable button
 * wired to a named handler and runs every handler on that button. Said waits until the manager's
 * cloud has finished a message, and CooldownPasses moves the last-purchase time back between buys.
 * Most tests reload the Player* stores after acting, which shows the values were saved and not
 * only held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The Map scene's jobs (J12-J23), from the host's Map builder: a first start in the menu, then the map.
public class MapTests : GameTest
{
    // A first start in the menu (the default progress), the given progress saved, then the map.
    static void StartMap(int maxUnlockedLevel, float money = 2500, int goldenRecords = 25, int bandLevel = 0)
    {
        // The menu is loaded first so the saved-state singletons exist with their default progress
        // before the chosen values are written over them.
        Load("MainMenu");
        SavedGameProgress.instance.maxUnlockedLevel = maxUnlockedLevel;
        SavedPlayerVariables.instance.earnedMoney = money;
        SavedPlayerVariables.instance.earnedGoldenRecords = goldenRecords;
        SavedPlayerVariables.instance.bandLevel = bandLevel;
        // The skill slots' container lives as long as the process, as in the game: a new game starts it empty.
        for (int i = 0; i < SkillsContainer.SKILL_SLOTS_NUMBER; i++) SkillsContainer.instance.ClearSlot(i);
        // Saving must come before the Map load, because the map reads progress when it starts.
        // Swapping the two steps would show the defaults.
        PlayerProgress.SaveAll();
        // The 1.5 seconds let the map's start-up animations and guide finish before a test presses
        // anything.
        Load("Map", 1.5f);
    }

    // Presses the scene's button wired to that handler, as the host does (with the button's other
    // handlers); false when the button is hidden, not interactable or under a canvas that blocks touches.
    static bool Press(string handler, string buttonName = null)
    {
        // When buttonName is null, every button wired to the handler qualifies. With a name, only
        // that button qualifies. Assert.NotEmpty fails the test when the handler is wired nowhere,
        // so a false return always means "wired but not pressable".
        var wired = Scenes.ButtonsFor(handler).Where(w => buttonName == null || w.button.name == buttonName).ToList();
        Assert.NotEmpty(wired);
        // Only the first pressable candidate is pressed. A hidden or blocked button is skipped
        // rather than failing, and if none is pressable the method returns false without running
        // any handler.
        var button = wired.Select(w => w.button).FirstOrDefault(Scenes.Pressable);
        if (button == null) return false;
        // Every handler wired to the chosen button runs in order, not only the requested one, so
        // side effects such as closing a panel happen as they do for a player.
        foreach (var w in Scenes.OnButton(button).ToList())
        {
            if (w.call != null) w.call();
            else
            {
                // Handlers without a delegate are found by reflection, using the part of the
                // handler name after its last dot. For example, "MapUIController.RateGame" looks
                // up "RateGame" on the target's type.
                var method = w.target.GetType().GetMethod(w.handler.Substring(w.handler.LastIndexOf('.') + 1));
                // Each parameter is passed as null, so these handlers are invoked as if they took
                // no usable argument.
                method.Invoke(w.target, method.GetParameters().Select(p => (object)null).ToArray());
            }
        }
        // A tenth of a second runs after the press so UI refreshes and saves triggered by the
        // handlers are visible to the assertions.
        EngineHost.Run(0.1f);
        return true;
    }

    /// <summary>
    /// Reads the label of the UI Text on the named object found anywhere in the loaded scenes.
    /// </summary>
    static string Text(string name) => Scenes.FindAny(name).GetComponent<Text>().text;

    /// <summary>
    /// Uses activeInHierarchy, so an object whose parent is inactive counts as hidden even if it is
    /// itself active.
    /// </summary>
    static bool Shown(string name) => Scenes.FindAny(name).activeInHierarchy;

    // What the manager says in his cloud (NotificationSystem), once he has said it all.
    static string Said()
    {
        // The cloud's text is typed out and later cleared, so reading it once could catch only
        // part of a message.
        var cloud = Scenes.FindAny("CloudText").GetComponent<Text>();
        string said = "";
        // The loop ends once something has been said and the cloud is empty again, or after 500
        // frames (10 in steps of 0.02). It returns "" if nothing appears in that time. A message
        // that starts while an earlier one is still shown is picked up by the next call.
        for (float t = 0; t < 10 && (said == "" || cloud.text != ""); t += 0.02f)
        {
            EngineHost.Frame();
            // Only a longer text replaces the kept one, so the full message survives while the
            // cloud clears character by character or all at once.
            if (cloud.text.Length > said.Length) said = cloud.text;
        }
        EngineHost.Run(0.1f);
        return said;
    }

    // The wait between two purchases passes.
    static void CooldownPasses()
    {
        // Moving the last purchase four seconds into the past lets the next buy get past the wait
        // check. The tests that expect "You have to wait till cooldown ends." skip this step.
        SavedCosts.instance.lastUpgradeDateAndTime = DateTime.Now.AddSeconds(-4);
    }

    #region J12 Map arrival

    /// <summary>
    /// bandLevel 2 is shown as "lvl 3", so the label adds one to the stored band level. The rate
    /// panel stays hidden until the tour message has been said.
    /// </summary>
    [Fact]
    public void J12_Arrival_ShowsAmountsAndLevel_TourPromptThenRatePrompt_RateOpensTheStore()
    {
        Load("MainMenu");
        SavedPlayerVariables.instance.earnedMoney = 1234;
        SavedPlayerVariables.instance.earnedGoldenRecords = 56;
        SavedPlayerVariables.instance.earnedDiamonds = 7;
        SavedPlayerVariables.instance.bandLevel = 2;
        SavedPlayerVariables.instance.bandExperience = 450;
        SavedGameProgress.instance.maxUnlockedLevel = 15;
        PlayerProgress.SaveAll();

        Load("Map");

        Assert.Equal("1234", Text("moneyText"));
        Assert.Equal("56", Text("goldenRecordsText"));
        Assert.Equal("7", Text("diamondText"));
        Assert.Equal("lvl 3", Text("playerLevelText"));
        Assert.Equal("Experience: 450", Text("playerExperienceText"));
        Assert.False(Shown("RateGamePanel"));
        Assert.Equal("Congratulations, you have finished the tour.", Said());
        Assert.True(Shown("RateGamePanel"));

        Assert.True(Press("MapUIController.RateGame"));
        Assert.False(Shown("RateGamePanel"));
        Assert.StartsWith("http://play.google.com/store/apps/details?id=", EngineHost.LastOpenedUrl);
        // Reloading game progress from storage shows that both the rated flag and the tour-shown
        // flag were written, not only set in memory.
        PlayerProgress.LoadGameProgress();
        Assert.True(SavedGameProgress.instance.isGameRated);
        Assert.True(SavedGameProgress.instance.isTourFinishedNotificationShown);
    }

    /// <summary>
    /// With money 0 the guitarist upgrade is refused. Its message waits behind the tour message
    /// instead of replacing it, so two Said calls return them in order.
    /// </summary>
    [Fact]
    public void J12_AMessageAskedForWhileTheTourMessageIsShownComesAfterIt()
    {
        StartMap(maxUnlockedLevel: 15, money: 0);
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.True(Press("ProjectileBuyingManager.UpgradeProjectile", "GUITARISTUpgradeButton"));

        Assert.Equal("Congratulations, you have finished the tour.", Said());
        Assert.Equal("We don't have enough money.", Said());
    }

    // Issue 12 part 1: "Later" on the level-8 rate prompt is kept, so the map does not ask again.
    [Fact]
    public void J12_RatePromptAtLevel8_Later_IsNotShownOnTheNextReturnToTheMap()
    {
        // At level 8 the rate panel is already up after StartMap's wait, with no tour message
        // first.
        StartMap(maxUnlockedLevel: 8);
        Assert.True(Shown("RateGamePanel"));
        Assert.True(Press("MapUIController.HideTable", "RateLaterButton"));

        // Going to the menu and back through the buttons rebuilds the map from saved progress. The
        // 3 seconds cover the scene change.
        Assert.True(Press("MapUIController.LoadMenuScene"));
        Assert.True(Press("MenuController.LoadMapScene"));
        EngineHost.Run(3f);

        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.False(Shown("RateGamePanel"));
    }

    #endregion

    #region J13 Pick a level and play it

    /// <summary>
    /// With maxUnlockedLevel 10, level 11 is locked, so its play button is not pressable and the
    /// before-play menu stays closed.
    /// </summary>
    [Fact]
    public void J13_LockedLevelRefuses_PickedLevelHandsWavesAndNumberToGamePlay()
    {
        StartMap(maxUnlockedLevel: 10);
        // The effects were turned down on an earlier run; the theme keeps its own volume.
        PlayerPrefs.SetFloat("sfx", 0.4f);
        NewStart();
        Load("Map", 1.5f);
        Assert.False(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel11"));
        Assert.False(Shown("BeforePlayMenu"));

        // The Wave list is taken before the press so Assert.Same can later check that GamePlay
        // gets that very list.
        var waves = Scenes.FindAny("Level8").GetComponent<Wave>().Waves;
        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel8"));
        Assert.True(Shown("BeforePlayMenu"));
        Assert.True(Press("MapUIController.PlayLevel"));
        EngineHost.Run(2);

        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Same(waves, Data.instance.Waves);
        Assert.False(Data.instance.SurvivalLevel);
        Assert.Equal(8, Data.instance.CurrentPlayedLevel);
        // Both the instance value and the static level number hold 8. Both are checked because
        // GamePlay reads them through separate paths.
        Assert.Equal(8, Unlock.numberLevelStatic);
        Assert.Equal("8", Text("LevelNumber"));
        EngineHost.Run(4);
        Assert.Equal(1f, SoundManager.instance.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void J13_LevelLocks_NextLevelOpensAfterItsAnimation_StarsShown()
    {
        // Level 5 equals maxUnlockedLevel, so it is the newly reached level whose lock plays the
        // unlock animation. Levels below it start already open.
        Load("MainMenu");
        SavedGameProgress.instance.maxUnlockedLevel = 5;
        // Two stars stored for level 3 select the sprite named "2Stars". Level 5 has no stars
        // stored, so its Stars object stays inactive.
        SavedGameProgress.instance.starsUnlockedOnLevels[3] = 2;
        PlayerProgress.SaveAll();
        Load("Map", 0.1f);

        var level3 = Scenes.FindAny("Level3").GetComponent<Unlock>();
        var level5 = Scenes.FindAny("Level5").GetComponent<Unlock>();
        var level6 = Scenes.FindAny("Level6").GetComponent<Unlock>();
        Assert.True(level3.IsUnlocked && Shown("PlayLevel3"));
        Assert.False(level3.transform.Find("LevelLock").gameObject.activeSelf);
        Assert.True(level5.IsUnlocked);
        // Right after loading, level 5 counts as unlocked while its lock is still active with the
        // Unlock trigger set. After 1.1 seconds the lock is gone and the play button shows.
        Assert.True(level5.transform.Find("LevelLock").GetComponent<Animator>().IsTriggerSet("Unlock"));
        Assert.True(level5.transform.Find("LevelLock").gameObject.activeSelf);
        Assert.False(level6.IsUnlocked || Shown("PlayLevel6"));
        Assert.True(level6.transform.Find("LevelLock").gameObject.activeSelf);
        EngineHost.Run(1.1f);
        Assert.False(level5.transform.Find("LevelLock").gameObject.activeSelf);
        Assert.True(Shown("PlayLevel5"));

        var stars = level3.transform.Find("Stars");
        Assert.True(stars.gameObject.activeSelf);
        Assert.Equal("2Stars", stars.GetComponent<Image>().sprite.name);
        Assert.False(level5.transform.Find("Stars").gameObject.activeSelf);
    }

    #endregion

    #region J14 Move between map areas

    /// <summary>
    /// With 20 levels unlocked the map opens on area index 1. Areas run from 0 to 3, and next or
    /// previous stops being pressable at either end.
    /// </summary>
    [Fact]
    public void J14_NextAndPrevious_ChangeTheArea_WithItsMusic_StopAtTheEnds()
    {
        StartMap(maxUnlockedLevel: 20);
        var levels = UnityEngine.Object.FindObjectOfType<LevelScrollViewManager>();
        var content = Scenes.FindAny("Content").GetComponent<RectTransform>();
        // Reads the private backgroundTheme field of the SoundManager to find which clip the
        // current area plays.
        string Music() => EngineHost.Get<AudioClip>(SoundManager.instance, "backgroundTheme").name;
        Assert.Equal(1, EngineHost.Get<int>(levels, "currentViewIndex"));
        Assert.Equal("WorldOfSeconds_INSTR", Music());

        Assert.True(Press("LevelScrollViewManager.ScrollToNext"));
        EngineHost.Run(5);
        Assert.Equal(2, EngineHost.Get<int>(levels, "currentViewIndex"));
        Assert.Equal("SpookyTown_INSTR", Music());
        // After the scroll has run for 5 seconds, the content's x position sits within two units
        // of -2000.
        Assert.InRange(content.anchoredPosition.x, -2002f, -1998f);
        Assert.True(Scenes.FindAny("fallingCity").GetComponent<Animator>().IsTriggerSet("fallingCity"));

        Assert.True(Press("LevelScrollViewManager.ScrollToNext"));
        // At area 3 the next button can no longer be pressed, and the index stays at 3.
        Assert.False(Press("LevelScrollViewManager.ScrollToNext"));
        Assert.Equal(3, EngineHost.Get<int>(levels, "currentViewIndex"));

        for (int i = 0; i < 3; i++) Assert.True(Press("LevelScrollViewManager.ScrollToPrevious"));
        // After three presses back from area 3, area 0 is reached and the previous button stops
        // being pressable.
        Assert.False(Press("LevelScrollViewManager.ScrollToPrevious"));
        Assert.Equal(0, EngineHost.Get<int>(levels, "currentViewIndex"));
        Assert.Equal("MyVandalism_INSTR", Music());
    }

    /// <summary>
    /// A swipe lasts three frames: a touch begins, the same finger ends at the target point, and
    /// the touches are then cleared so the next frame sees no finger.
    /// </summary>
    static void Swipe(float fromX, float fromY, float toX, float toY)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(fromX, fromY), phase = TouchPhase.Began });
        EngineHost.Frame();
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(toX, toY), phase = TouchPhase.Ended });
        EngineHost.Frame();
        Input.SetTouches();
        EngineHost.Frame();
    }

    [Fact]
    public void J14_Swipe_LeftGoesOn_RightGoesBack_SteepOrWithAPanelOpenNothing()
    {
        StartMap(maxUnlockedLevel: 20);
        var levels = UnityEngine.Object.FindObjectOfType<LevelScrollViewManager>();
        int Area() => EngineHost.Get<int>(levels, "currentViewIndex");

        // A leftward swipe (x from 600 to 100) moves on from area 1 to 2. Two rightward swipes go
        // back to 0.
        Swipe(600, 300, 100, 300);
        Assert.Equal(2, Area());
        Swipe(100, 300, 600, 300);
        Swipe(100, 300, 600, 300);
        Assert.Equal(0, Area());
        // This swipe moves 200 to the left and 600 up, mostly vertical, so the area does not
        // change.
        Swipe(600, 300, 400, 900);
        Assert.Equal(0, Area());

        // While the before-level panel or the upgrades table is open, swipes are ignored. Once the
        // panel is closed the same swipe moves the area again.
        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel2"));
        Swipe(600, 300, 100, 300);
        Assert.Equal(0, Area());
        Assert.True(Press("MapUIManager.CloseBeforeLevelPanel"));
        Swipe(600, 300, 100, 300);
        Assert.Equal(1, Area());

        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Swipe(600, 300, 100, 300);
        Assert.Equal(1, Area());
        Assert.True(Press("GameObject.SetActive", "UpgradesCloseButton"));
        Swipe(600, 300, 100, 300);
        Assert.Equal(2, Area());
    }

    #endregion

    #region J15 Musician attack upgrades

    /// <summary>
    /// From the default 2500, the first guitarist upgrade costs the shown 1000, leaving 1500. The
    /// next price shows 1500 and the first fill bar lights.
    /// </summary>
    [Fact]
    public void J15_UpgradeProjectile_SpendsMoney_SavesTheLevel_PriceShownRises()
    {
        StartMap(maxUnlockedLevel: 10);
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.Equal("1000 $", Text("GUITARISTPrice"));

        Assert.True(Press("ProjectileBuyingManager.UpgradeProjectile", "GUITARISTUpgradeButton"));

        Assert.Equal("1500", Text("moneyText"));
        Assert.Equal("1500 $", Text("GUITARISTPrice"));
        Assert.True(Shown("GUITARISTFill0"));
        Assert.False(Shown("GUITARISTFill1"));
        // Musicians and player progress are both reloaded so the upgrade level and the money are
        // read back from storage.
        PlayerProgress.LoadMusicians();
        PlayerProgress.LoadPlayerProgress();
        Assert.Equal(1, SavedUnlockedMusicians.instance.currentUpgradeGuitarist);
        Assert.Equal(1500, SavedPlayerVariables.instance.earnedMoney);
    }

    [Fact]
    public void J15_UpgradeProjectile_RefusedOnCooldown_TooLittleMoneyTold_NotHiredOrFullDisabled()
    {
        // With 2000 the first upgrade leaves 1000. A second press right after is refused for the
        // cooldown and changes nothing.
        StartMap(maxUnlockedLevel: 10, money: 2000);
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.True(Press("ProjectileBuyingManager.UpgradeProjectile", "GUITARISTUpgradeButton"));
        Assert.True(Press("ProjectileBuyingManager.UpgradeProjectile", "GUITARISTUpgradeButton"));
        Assert.Equal("You have to wait till cooldown ends.", Said());
        Assert.Equal(1, SavedUnlockedMusicians.instance.currentUpgradeGuitarist);
        Assert.Equal(1000, MoneyManager.GetCurrentMoney());

        CooldownPasses();
        // After the cooldown, the 1500 price is above the 1000 held, so the buy is refused. The
        // unchanged last-purchase time shows a refused buy does not restart the wait.
        var lastBuy = SavedCosts.instance.lastUpgradeDateAndTime;
        Assert.True(Press("ProjectileBuyingManager.UpgradeProjectile", "GUITARISTUpgradeButton"));
        Assert.Equal("We don't have enough money.", Said());
        Assert.Equal(1, SavedUnlockedMusicians.instance.currentUpgradeGuitarist);
        Assert.Equal(1000, MoneyManager.GetCurrentMoney());
        Assert.Equal(lastBuy, SavedCosts.instance.lastUpgradeDateAndTime);

        // The bassist is not hired, so its upgrade button is not pressable.
        Assert.False(Press("ProjectileBuyingManager.UpgradeProjectile", "BASSISTUpgradeButton"));

        // Level 3 is saved, and 5000 is added to the 1000 held, giving 6000. Reloading the map
        // shows the 2500 price. The buy leaves 3500 and reaches level 4, where the price is empty
        // and the button can no longer be pressed.
        SavedUnlockedMusicians.instance.currentUpgradeGuitarist = 3;
        PlayerProgress.SaveMusicians();
        MoneyManager.AddMoney(5000);
        Load("Map");
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.Equal("2500 $", Text("GUITARISTPrice"));
        Assert.True(Press("ProjectileBuyingManager.UpgradeProjectile", "GUITARISTUpgradeButton"));
        Assert.Equal(4, SavedUnlockedMusicians.instance.currentUpgradeGuitarist);
        Assert.Equal(6000 - 2500, MoneyManager.GetCurrentMoney());
        Assert.Equal("", Text("GUITARISTPrice"));
        CooldownPasses();
        Assert.False(Press("ProjectileBuyingManager.UpgradeProjectile", "GUITARISTUpgradeButton"));
    }

    #endregion

    #region J16 Guitarist upgrades

    /// <summary>
    /// Buying critical chance with 1500 leaves 500, so that buy cost 1000. The bonus becomes 4.5
    /// and the next cost 1550, both saved.
    /// </summary>
    [Fact]
    public void J16_BuyMusicianUpgrade_RaisesAndSavesTheAbility_CostRises_TooLittleMoneyNothing()
    {
        StartMap(maxUnlockedLevel: 10, money: 1500);
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));

        Assert.True(Press("GuitaristUpgradeManager.BuyMusicianUpgrade", "CRITICALCHANCEBuyButton"));

        Assert.Equal("500", Text("moneyText"));
        Assert.Equal("4.5", Text("CRITICALCHANCEBonus"));
        Assert.Equal("1550 $", Text("CRITICALCHANCECost"));
        PlayerProgress.LoadFactors();
        PlayerProgress.LoadCosts();
        Assert.Equal(4.5f, SavedFactors.instance.criticalChance);
        Assert.Equal(1550, SavedCosts.instance.criticalChanceCurrentcost);

        // Attack damage is refused with 500 left. The factor stays at 1 and the money at 500.
        CooldownPasses();
        Assert.True(Press("GuitaristUpgradeManager.BuyMusicianUpgrade", "ATTACKDAMAGEBuyButton"));
        Assert.Equal("We don't have enough money.", Said());
        Assert.Equal(1, SavedFactors.instance.attackDamage);
        Assert.Equal(500, MoneyManager.GetCurrentMoney());
    }

    #endregion

    #region J17 Stage and barrier upgrades

    /// <summary>
    /// The stage health and barrier armour buys together take 1000 of the 2500. Each saved cost
    /// becomes 625. The cooldown is passed between them so the second buy is not refused for
    /// waiting.
    /// </summary>
    [Fact]
    public void J17_SceneUpgradeBuy_RaisesStageHealthAndBarrierArmour_SavedCostRises()
    {
        StartMap(maxUnlockedLevel: 10);
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));

        Assert.True(Press("SceneUpgrade.Buy", "SCENEHPBuyButton"));
        CooldownPasses();
        Assert.True(Press("SceneUpgrade.Buy", "BARRIERSARMORBuyButton"));

        Assert.Equal("1500", Text("moneyText"));
        Assert.Equal("35", Text("SCENEHPBonus"));
        Assert.Equal("625 $", Text("SCENEHPCost"));
        Assert.Equal("2", Text("SCENEHPNextLevel"));
        Assert.Equal("5", Text("BARRIERSARMORBonus"));
        Assert.Equal("625 $", Text("BARRIERSARMORCost"));
        PlayerProgress.LoadFactors();
        PlayerProgress.LoadCosts();
        Assert.Equal(35f, SavedFactors.instance.sceneHealth);
        Assert.Equal(5f, SavedFactors.instance.barriersArmor);
        Assert.Equal(625, SavedCosts.instance.stageHelathCurrentCost);
        Assert.Equal(625, SavedCosts.instance.barriersCurrentCost);
    }

    /// <summary>
    /// Stage health saved at 55 becomes 60 after one buy. The stage achievement flag is set at
    /// once, and its pop-up appears within half a second.
    /// </summary>
    [Fact]
    public void J17_TheBuyThatRaisesStageHealthBy30_PopsTheStageAchievement()
    {
        Load("MainMenu");
        SavedFactors.instance.sceneHealth = 55;
        SavedGameProgress.instance.maxUnlockedLevel = 10;
        PlayerProgress.SaveAll();
        Load("Map");
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));

        Assert.True(Press("SceneUpgrade.Buy", "SCENEHPBuyButton"));

        Assert.Equal(60f, SavedFactors.instance.sceneHealth);
        Assert.True(SavedAchievements.instance.isNotificationStageUpgradeShown);
        EngineHost.Run(0.5f);
        Assert.True(Shown("AchievementPopUp"));
        Assert.Equal("Your stage defense increased to 30. Take the prize.", Text("AchievementDescription"));
    }

    #endregion

    #region J18 Hire musicians

    /// <summary>
    /// With band level 0 the drummer is refused for band experience. The bassist costs 1000 of the
    /// 3000, and its hire button hides.
    /// </summary>
    [Fact]
    public void J18_BuyMusician_HiresAndSaves_WhenMoneyAndBandLevelAllow()
    {
        StartMap(maxUnlockedLevel: 10, money: 3000);
        Assert.True(Press("MapUIController.ActivateMusiciansPanel", "MusiciansButton"));

        Assert.True(Press("ItemMusicians.BuyMusician", "DRUMMERHireButton"));
        Assert.Equal("Too low band experience level.", Said());
        Assert.False(SavedUnlockedMusicians.instance.drummerIsUnlocked);

        Assert.True(Press("ItemMusicians.BuyMusician", "BASSISTHireButton"));
        Assert.Equal("2000", Text("moneyText"));
        Assert.False(Shown("BASSISTHireButton"));
        PlayerProgress.LoadMusicians();
        Assert.True(SavedUnlockedMusicians.instance.bassistIsUnlocked);
        // A hire also counts toward the bought skills and musicians achievement counter, which
        // ends at 1 here.
        Assert.Equal(1, SavedAchievements.instance.boughtSkillsAndMusicians);
    }

    // Issue 11 part 6: the upgrades screen's instruments tab redraws the instrument upgrades after a hire.
    [Fact]
    public void J18_AHiredMusiciansInstrumentUpgradeOpensFromTheInstrumentsTab()
    {
        // The upgrades screen is opened and closed once before the hire. After the hire, the
        // bassist upgrade stays unreachable until the instruments tab is chosen again.
        StartMap(maxUnlockedLevel: 10);
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.True(Press("GameObject.SetActive", "UpgradesCloseButton"));
        Assert.True(Press("MapUIController.ActivateMusiciansPanel", "MusiciansButton"));
        Assert.True(Press("ItemMusicians.BuyMusician", "BASSISTHireButton"));
        Assert.True(Press("GameObject.SetActive", "MusiciansBackButton"));
        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.False(Press("ProjectileBuyingManager.UpgradeProjectile", "BASSISTUpgradeButton"));

        Assert.True(Press("SwitchBetweenUpgradeFields.UpgradeInstruments"));
        // The hire started the purchase wait, so the cooldown is passed before the bassist upgrade
        // is bought.
        CooldownPasses();
        Assert.True(Press("ProjectileBuyingManager.UpgradeProjectile", "BASSISTUpgradeButton"));
        Assert.Equal(1, SavedUnlockedMusicians.instance.currentUpgradeBassist);
    }

    [Fact]
    public void J18_BuyMusician_RefusedOnCooldownAndForTooLittleMoney()
    {
        // Band level 5 allows the drummer. It takes 2500 of the 3500, leaving 1000.
        StartMap(maxUnlockedLevel: 10, money: 3500, bandLevel: 5);
        Assert.True(Press("MapUIController.ActivateMusiciansPanel", "MusiciansButton"));
        Assert.True(Press("ItemMusicians.BuyMusician", "DRUMMERHireButton"));
        Assert.True(SavedUnlockedMusicians.instance.drummerIsUnlocked);

        Assert.True(Press("ItemMusicians.BuyMusician", "BASSISTHireButton"));
        // The bassist is refused only for the wait. After the wait, the vocalist is refused for
        // money. Neither is hired and both hire buttons stay visible.
        Assert.Equal("You have to wait till cooldown ends.", Said());
        CooldownPasses();
        Assert.True(Press("ItemMusicians.BuyMusician", "VOCALISTHireButton"));
        Assert.Equal("We don't have enough money.", Said());

        Assert.False(SavedUnlockedMusicians.instance.bassistIsUnlocked || SavedUnlockedMusicians.instance.vocalistIsUnlocked);
        Assert.Equal(1000, MoneyManager.GetCurrentMoney());
        Assert.True(Shown("BASSISTHireButton") && Shown("VOCALISTHireButton"));
    }

    #endregion

    #region J19 Skills: buy and equip

    /// <summary>
    /// NACHOS takes the golden records from 25 to 20. Its equip button then shows, and equipping
    /// fills slot 0 with its sprite.
    /// </summary>
    [Fact]
    public void J19_BuySkill_SpendsGoldenRecords_EquipsIntoASlot_Saved()
    {
        StartMap(maxUnlockedLevel: 10);
        Assert.True(Press("MapUIController.ActivateSkillPanels", "SkillsButton"));

        Assert.True(Press("PurchaseSpecialSkill.PurchaseSkillButton", "NACHOSBuyButton"));
        Assert.Equal("20", Text("goldenRecordsText"));
        Assert.True(Shown("NACHOSEquipButton"));
        Assert.True(Press("SkillUIManager.EquipSkill", "NACHOSEquipButton"));

        Assert.True(Shown("Slot0") && Shown("NACHOSEquipped"));
        Assert.False(Shown("NACHOSEquipButton"));
        Assert.Equal("NACHOS", Scenes.FindAny("Slot0").GetComponent<Image>().sprite.name);
        // Factors and player progress are reloaded, so the owned skill, the slot and the records
        // are checked as stored values.
        PlayerProgress.LoadFactors();
        PlayerProgress.LoadPlayerProgress();
        Assert.True(SavedFactors.instance.skills["NACHOS"]);
        Assert.Equal("NACHOS", SavedFactors.instance.slots[0]);
        Assert.Equal(20, SavedPlayerVariables.instance.earnedGoldenRecords);
    }

    [Fact]
    public void J19_BuySkill_RefusedForTooFewRecordsOrTooLowBandLevel()
    {
        // With 20 records, SONIC_WAVE is refused for records and AUTOGRAPHER for band level.
        // Neither refusal spends anything or marks a skill owned.
        StartMap(maxUnlockedLevel: 10, goldenRecords: 20);
        Assert.True(Press("MapUIController.ActivateSkillPanels", "SkillsButton"));

        Assert.True(Press("PurchaseSpecialSkill.PurchaseSkillButton", "SONIC_WAVEBuyButton"));
        Assert.Equal("We don't have enough golden records.", Said());
        Assert.True(Press("PurchaseSpecialSkill.PurchaseSkillButton", "AUTOGRAPHERBuyButton"));
        Assert.Equal("Too low band experience level.", Said());

        Assert.Equal(20, MoneyManager.GetCurrentGoldenRecords());
        Assert.Empty(SavedFactors.instance.skills);
        Assert.True(Shown("AUTOGRAPHERBuyButton"));
    }

    [Fact]
    public void J19_ThreeSlotsFull_HideEquipButtons_UnequipFreesTheSlot()
    {
        // The cooldown is passed before each purchase because buys in quick succession would be
        // refused.
        StartMap(maxUnlockedLevel: 10, goldenRecords: 100, bandLevel: 5);
        Assert.True(Press("MapUIController.ActivateSkillPanels", "SkillsButton"));
        foreach (var skill in new[] { "NACHOS", "THUNDER_CLOUD", "YAMATO", "PENTAGRAM" })
        {
            CooldownPasses();
            Assert.True(Press("PurchaseSpecialSkill.PurchaseSkillButton", skill + "BuyButton"));
        }
        foreach (var skill in new[] { "NACHOS", "THUNDER_CLOUD", "YAMATO" })
            Assert.True(Press("SkillUIManager.EquipSkill", skill + "EquipButton"));
        // With three slots taken, the fourth skill's equip button is not pressable.
        Assert.False(Press("SkillUIManager.EquipSkill", "PENTAGRAMEquipButton"));

        // Unequipping slot 1 hides that slot and stores "" there. The next equip fills that freed
        // slot, so the order becomes NACHOS, PENTAGRAM, YAMATO.
        Assert.True(Press("SkillSlot.UnequipSkill", "Slot1"));
        Assert.False(Shown("Slot1"));
        Assert.Equal("", SavedFactors.instance.slots[1]);
        Assert.True(Press("SkillUIManager.EquipSkill", "PENTAGRAMEquipButton"));
        Assert.Equal(new[] { "NACHOS", "PENTAGRAM", "YAMATO" }, SavedFactors.instance.slots);
        Assert.Equal("PENTAGRAM", Scenes.FindAny("Slot1").GetComponent<Image>().sprite.name);
    }

    #endregion

    #region J20 Real-money packs

    /// <summary>
    /// Showing a pack fills the shop's price and content labels. The 1 second lets the panel finish
    /// opening.
    /// </summary>
    [Fact]
    public void J20_BuyPack_ShowsTheContent_UnpaidGrantsNothing()
    {
        StartMap(maxUnlockedLevel: 10);
        Assert.True(Press("GameObject.SetActive", "ShopButton"));
        Assert.True(Press("ShopPack.ShowPackContent", "mediumPack"));
        EngineHost.Run(1);
        Assert.Equal("4.99 $", Text("ShoppriceText"));
        Assert.Equal("25000", Text("ShopmoneyText"));
        Assert.Equal("50", Text("ShopgoldenRecordsText"));
        Assert.Equal("25", Text("ShopdiamondsText"));

        // The billing answer is unpaid by default, so money, records and diamonds read back
        // unchanged.
        Assert.True(Press("ShopManager.BuyPack"));

        PlayerProgress.LoadPlayerProgress();
        Assert.Equal(2500, SavedPlayerVariables.instance.earnedMoney);
        Assert.Equal(25, SavedPlayerVariables.instance.earnedGoldenRecords);
        Assert.Equal(0, SavedPlayerVariables.instance.earnedDiamonds);
    }

    [Fact]
    public void J20_BuyPack_PaidGrantsThePacksMoneyRecordsAndDiamonds()
    {
        StartMap(maxUnlockedLevel: 10);
        Assert.True(Press("GameObject.SetActive", "ShopButton"));
        Assert.True(Press("ShopPack.ShowPackContent", "bigPack"));
        // The paid answer is reset in finally so a failing press cannot leave later tests buying
        // for free.
        BillingService.AnswerPaid = true;
        try
        {
            Assert.True(Press("ShopManager.BuyPack"));
        }
        finally
        {
            BillingService.AnswerPaid = false;
        }

        // From 2500 money and 25 records, the paid big pack gives 62500 and 145, so it adds 60000
        // money and 120 records.
        Assert.Equal("62500", Text("moneyText"));
        PlayerProgress.LoadPlayerProgress();
        Assert.Equal(62500, SavedPlayerVariables.instance.earnedMoney);
        Assert.Equal(145, SavedPlayerVariables.instance.earnedGoldenRecords);
        Assert.Equal(60, SavedPlayerVariables.instance.earnedDiamonds);
    }

    #endregion

    #region J21 Survival mode

    [Fact]
    public void J21_Survival_UnlocksByProgress_ShowsBestTime_HandsShuffledWavesAndItsLevelToGamePlay()
    {
        Load("MainMenu");
        SavedGameProgress.instance.maxUnlockedLevel = 35;
        PlayerProgress.SaveAll();
        // The stored best time of 125 seconds shows as "2:05", that is 2 minutes 5 seconds. A
        // survival with nothing stored shows "0:00".
        PlayerPrefs.SetFloat("Circus_Time", 125);
        Load("Map");
        Assert.False(Shown("PlaySurvivalCity"));
        Assert.False(Shown("PlaySurvivalCircus"));
        EngineHost.Run(1.1f);
        // At maxUnlockedLevel 35, the day and circus survivals open after the 1.1 seconds their
        // buttons wait, while the city one stays hidden.
        Assert.True(Shown("PlaySurvivalDay") && Shown("PlaySurvivalCircus"));
        Assert.False(Shown("PlaySurvivalCity"));
        Assert.Equal("2:05", Text("SurvivalTimeCircus"));
        Assert.Equal("0:00", Text("SurvivalTimeDay"));
        Assert.True(SavedGameProgress.instance.themeAnimationPlayerArray.Get(3));

        // A level picked first, then the survival instead.
        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel3"));
        Assert.True(Press("MapUIManager.CloseBeforeLevelPanel"));
        var waves = Scenes.FindAny("SurvivalCircus").GetComponent<Wave>().Waves;
        var before = waves.ToList();
        // Seeding Unity's random generator makes the shuffle repeat from run to run. The list is
        // shuffled in place: its order changes while, sorted by hash code, it holds the same
        // items.
        UnityEngine.Random.InitState(1);
        Assert.True(Press("SurvivalLevel.UpgradeSkillsBeforePlaying", "PlaySurvivalCircus"));
        Assert.NotEqual(before, waves);
        Assert.Equal(before.OrderBy(w => w.GetHashCode()), waves.OrderBy(w => w.GetHashCode()));
        Assert.True(Press("MapUIController.PlayLevel"));
        EngineHost.Run(2);

        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Same(waves, Data.instance.Waves);
        Assert.True(Data.instance.SurvivalLevel);
        Assert.Equal(Theme.Circus, Data.instance.theme);
        // GamePlay gets the shuffled list itself, the survival flag, the Circus theme and
        // END_LEVEL_CIRCUS as the level number.
        Assert.Equal(GameSetting.END_LEVEL_CIRCUS, Unlock.numberLevelStatic);
    }

    #endregion

    #region J22 Map guide

    [Fact]
    public void J22_Guide_OnFirstStart_OnlyTheTutorialLevelAndStartAreOpen_WithArrows()
    {
        // On a first start the guide covers the map with a blocking panel. The musicians, upgrades
        // and skills buttons cannot be pressed, and only the tutorial level and the start button
        // can.
        StartMap(maxUnlockedLevel: 0);
        Assert.True(Shown("blockingPanel"));
        Assert.True(Shown("tutorialMovingArrow") && Shown("startGameMovingArrow"));
        Assert.False(Press("MapUIController.ActivateMusiciansPanel", "MusiciansButton"));
        Assert.False(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.False(Press("MapUIController.ActivateSkillPanels", "SkillsButton"));

        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel0"));
        Assert.False(Shown("tutorialMovingArrow"));
        Assert.True(Press("MapUIController.PlayLevel"));
        EngineHost.Run(2);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Data.instance.CurrentPlayedLevel);
    }

    [Fact]
    public void J22_Guide_LevelOne_LeadsThroughBuyingAndEquippingThunderCloud_ThenStart()
    {
        // At level 1 the guide refuses level 0 and the start until THUNDER_CLOUD is bought and
        // equipped. Each step's arrow hides once that step is done.
        StartMap(maxUnlockedLevel: 1);
        Assert.False(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel0"));
        Assert.True(Shown("levelOneMovingArrow"));
        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel1"));
        Assert.False(Shown("levelOneMovingArrow"));
        Assert.False(Press("MapUIController.PlayLevel"));
        Assert.True(Shown("skillPanelMovingArrow"));

        Assert.True(Press("MapUIController.ActivateSkillPanels", "SkillsButton"));
        Assert.True(Shown("thunderCloudBuyButtonMovingArrow"));
        Assert.True(Press("PurchaseSpecialSkill.PurchaseSkillButton", "THUNDER_CLOUDBuyButton"));
        Assert.True(Press("SkillUIManager.EquipSkill", "THUNDER_CLOUDEquipButton"));
        Assert.False(Shown("thunderCloudBuyButtonMovingArrow"));
        Assert.True(Press("MapUIController.PlayLevel"));
    }

    // Issue 11 part 5: the level-3 and level-6 guides, with each handler on the button of its step.
    [Fact]
    public void J22_Guide_LevelThree_LeadsThroughHiringTheBassist_ThenStart()
    {
        // Each guide step's handler must be wired to a pressable button. Press asserts this, so
        // the test follows the step order the guide enforces.
        StartMap(maxUnlockedLevel: 3);
        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel3"));
        Assert.False(Shown("levelThreeMovingArrow"));
        Assert.False(Press("MapUIController.PlayLevel"));

        Assert.True(Press("MapUIController.ActivateMusiciansPanel", "MusiciansButton"));
        Assert.True(Press("GuideScreenManager.ActivateBassistBuyPanelObjects"));
        Assert.True(Press("ItemMusicians.BuyMusician", "BASSISTHireButton"));
        Assert.True(Press("GuideScreenManager.ActivateBassistBackButton"));
        Assert.True(Press("MapUIController.PlayLevel"));
    }

    [Fact]
    public void J22_Guide_LevelSix_LeadsThroughUpgradingAttackDamage_ThenStart()
    {
        // Picking level 6 moves the arrow to the upgrades button. Opening the table moves it to
        // attack damage, and buying that lets the level start.
        StartMap(maxUnlockedLevel: 6);
        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel6"));
        Assert.False(Shown("levelSixMovingArrow"));
        Assert.True(Shown("guitaristUpgradeMovingArrow"));
        Assert.False(Press("MapUIController.PlayLevel"));

        Assert.True(Press("MapUIController.ActivateTable", "UpgradesButton"));
        Assert.False(Shown("guitaristUpgradeMovingArrow"));
        Assert.True(Shown("attackDamageMovingArrow"));
        Assert.True(Press("GuitaristUpgradeManager.BuyMusicianUpgrade", "ATTACKDAMAGEBuyButton"));
        Assert.False(Shown("attackDamageMovingArrow"));
        Assert.True(Press("MapUIController.PlayLevel"));
    }

    [Fact]
    public void J22_Guide_PastLevelSix_IsGone()
    {
        // Past level 6 the blocking panel and the guide arrows are gone. The musicians button has
        // no GraphicRaycaster of its own and can be pressed, as can an earlier level.
        StartMap(maxUnlockedLevel: 7);
        EngineHost.Run(1);
        Assert.False(Shown("blockingPanel"));
        Assert.False(Shown("startGameMovingArrow") || Shown("tutorialMovingArrow"));
        Assert.Null(Scenes.FindAny("MusiciansButton").GetComponent<GraphicRaycaster>());
        Assert.True(Press("MapUIController.ActivateMusiciansPanel", "MusiciansButton"));
        Assert.True(Press("Unlock.UpgradeSkillsBeforePlaying", "PlayLevel2"));
    }

    #endregion

    #region J23 Testing cheats

    [Fact]
    public void J23_Cheats_ChangeAndSaveMoneyRecordsDiamondsBandLevelAndUnlockedLevels()
    {
        StartMap(maxUnlockedLevel: 10);
        Assert.True(Press("TestingCheats.ShowTestingCheats"));
        // From 2500 money and 25 records, the cheats give 7500 and 125. Diamonds are reset before
        // being added, so they end at exactly 25.
        Assert.True(Press("TestingCheats.AddCoin"));
        Assert.True(Press("TestingCheats.AddGoldenRecords"));
        Assert.True(Press("TestingCheats.ResetDiamonds"));
        Assert.True(Press("TestingCheats.AddDiamonds"));
        Assert.True(Press("TestingCheats.IncrementBandLevel"));
        // The slider value is the number of levels UnlockAllLevels saves as maxUnlockedLevel. At
        // 20, the level-19 button shows after a reload.
        Scenes.FindAny("LevelUnlockSlider").GetComponent<Slider>().value = 20;
        Assert.True(Press("TestingCheats.UnlockAllLevels"));

        Assert.Equal("7500", Text("moneyText"));
        Assert.Equal("125", Text("goldenRecordsText"));
        Assert.Equal("25", Text("diamondText"));
        // The cheats panel shows the stored band level plus one, so stored 1 reads "lvl: 2".
        Assert.Equal("lvl: 2", Text("CheatsBandLevel"));
        PlayerProgress.LoadPlayerProgress();
        PlayerProgress.LoadGameProgress();
        Assert.Equal(7500, SavedPlayerVariables.instance.earnedMoney);
        Assert.Equal(125, SavedPlayerVariables.instance.earnedGoldenRecords);
        Assert.Equal(25, SavedPlayerVariables.instance.earnedDiamonds);
        Assert.Equal(1, SavedPlayerVariables.instance.bandLevel);
        Assert.Equal(20, SavedGameProgress.instance.maxUnlockedLevel);

        // Going to the menu and reloading the map shows that the unlocked levels were saved, not
        // only held in the scene.
        Assert.True(Press("MapUIController.LoadMenuScene"));
        Load("Map");
        Assert.True(Shown("PlayLevel19"));
        Assert.True(Press("TestingCheats.ShowTestingCheats"));
        Assert.True(Press("TestingCheats.ResetMoney"));
        Assert.Equal("0", Text("moneyText"));
    }

    #endregion
}
