/*
 * Shows achievement pop-ups one at a time. EnqueueAchievement maps an achievement type to one of
 * the PopUp methods and queues it as an Action. CheckQueue then runs the next queued action only
 * while no pop-up is on screen. Each PopUp method picks the icon by sprite name, reads its tier
 * from SavedAchievements.instance, turns the tier into the threshold number shown in the text, and
 * starts the display coroutine. That coroutine holds the busy flag for four real-time seconds,
 * hides the panel and calls CheckQueue again, so queued entries drain one after another without a
 * loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsNotification : MonoBehaviour
{
    #region Singleton

    /// <summary>
    /// Static handle other scripts use to reach the notifier; it is only assigned in Start, so it
    /// stays null until that has run, and a second instance would overwrite it.
    /// </summary>
    public static AchievementsNotification instance;

    #endregion

    /// <summary>
    /// Searched by sprite name in ChangeIconSprite, so each sprite must be named exactly as the
    /// string its PopUp method passes, for example Killed enemies.
    /// </summary>
    [SerializeField] private List<Sprite> iconsAchievements;

    [SerializeField] private Text achievementTitle;
    [SerializeField] private Text achievementDescription;
    [SerializeField] private Image achievementIcon;
    /// <summary>
    /// Holds the title, description and icon, and is switched on only for the four seconds of each
    /// display coroutine.
    /// </summary>
    [SerializeField] private GameObject popUpAchievementsPanel;

    /// <summary>
    /// True from the moment a display coroutine starts until it ends; CheckQueue returns early
    /// while it is set, which keeps two pop-ups from overlapping.
    /// </summary>
    private bool isAchievementBeingShown;


    //Queue for all achievements
    private readonly Queue<Action> achievmentsToShow = new Queue<Action>();


    private void Start()
    {
        instance = this;
        isAchievementBeingShown = false;
    }

	//Method that checks what achievement need to be added
    public void EnqueueAchievement(Achievement.AchievementType type)
    {
        // Each type is turned into a method group and queued as an Action, so the pop-up text is
        // built only when the action is dequeued, reading SavedAchievements at that later moment
        // rather than at enqueue time.
        switch (type)
        {
            case Achievement.AchievementType.KillEnemies:
                achievmentsToShow.Enqueue(PopUpKillEnemiesAchievement);
                break;
            case Achievement.AchievementType.SpendMoney:
                achievmentsToShow.Enqueue(PopUpSpentMoneyAchievement);
                break;
            case Achievement.AchievementType.SpendGoldenRecords:
                achievmentsToShow.Enqueue(PopUpSpentGoldenRecordsAchievment);
                break;
            case Achievement.AchievementType.AttractToAutograph:
                achievmentsToShow.Enqueue(PopUpAttractEnemiesToAutograph);
                break;
            case Achievement.AchievementType.BuyStageDefense:
                achievmentsToShow.Enqueue(PopUpStageDefenseAchievement);
                break;
            default:
                // The remaining types are matched one by one; a type with no pop-up method throws
                // ArgumentOutOfRangeException, so nothing is queued and CheckQueue is not reached
                // for that call.
                if (type == Achievement.AchievementType.BuyBarriers)
                    achievmentsToShow.Enqueue(PopUpBarriersDefenseAchievement);
                else if (type == Achievement.AchievementType.WinLevels)
                    achievmentsToShow.Enqueue(PopUpWinLevelsAchievement);
                else if (type == Achievement.AchievementType.PopBubbles)
                    achievmentsToShow.Enqueue(PopUpPoppedBubblesAchievement);
                else if (type == Achievement.AchievementType.HitLipsticks)
                    achievmentsToShow.Enqueue(PopUpHitLipsticksAchievement);
                else if (type == Achievement.AchievementType.BurnInPentagram)
                    achievmentsToShow.Enqueue(PopUpFlameInPentagramAchievement);
                else if (type == Achievement.AchievementType.NoDestroyStage)
                    achievmentsToShow.Enqueue(PopUpNoDestroyedStageWinAchievement);
                else if (type == Achievement.AchievementType.FinishUniqueLevels)
                    achievmentsToShow.Enqueue(PopupWinUniqueLevels);
                else if (type == Achievement.AchievementType.SlowdownWithNachos)
                    achievmentsToShow.Enqueue(PopUpNachosSlowEnemiesAchievement);
                else if (type == Achievement.AchievementType.KillBats)
                    achievmentsToShow.Enqueue(PopUpKillBatAchievement);
                else if (type == Achievement.AchievementType.KillBees)
                    achievmentsToShow.Enqueue(PopUpKillBeesAchievement);
                else if (type == Achievement.AchievementType.KillDracula)
                    achievmentsToShow.Enqueue(PopUpKillDraculaAchievement);
                else if (type == Achievement.AchievementType.KillTechnofan)
                    achievmentsToShow.Enqueue(PopUpKillTechnofanAchievement);
                else if (type == Achievement.AchievementType.BuySkillsAndMusicians)
                    achievmentsToShow.Enqueue(PopUpSkillsAndMusiciansBuyAchievement);
                else if (type == Achievement.AchievementType.KillTechnofanBeforeSixthWave)
                    achievmentsToShow.Enqueue(PopUpKillTechnofanBeforeSixthWaveLevel);
                else if (type == Achievement.AchievementType.KillTechnofanBeforeTenProjectile)
                    achievmentsToShow.Enqueue(PopUpKillTechnofanBeforeTenProjectile);
                else if (type == Achievement.AchievementType.KillEnemiesBeforeDracula)
                    achievmentsToShow.Enqueue(PopUpKillEnemiesBeforeDracula);
                else if (type == Achievement.AchievementType.DestroyClownCarsBeforeDeployment)
                    achievmentsToShow.Enqueue(PopUpDestroyClownCarsBeforeDeployment);
                else
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
                break;
        }

        // Tries to show the entry straight away; if a pop-up is already on screen, the new entry
        // waits in the queue until the running coroutine calls CheckQueue.
        CheckQueue();
    }


	
    //Methods for different achievements
    private void CheckQueue()
    {
        //Check if all achievements was shown
        if (isAchievementBeingShown || achievmentsToShow.Count == 0)
            return;

        //Dequeue achievements
        var action = achievmentsToShow.Dequeue();
        // Runs exactly one pop-up. The method it calls starts the display coroutine, which sets
        // the busy flag before its first yield, so the flag is already true when this returns and
        // the next entry is only taken after the coroutine finishes.
        action();
    }

    private void PopUpKillEnemiesAchievement()
    {
        ChangeIconSprite("Killed enemies");

        var level = SavedAchievements.instance.killedEnemiesLevel;
        // Thresholds grow tenfold per tier: level 0 shows 10, level 1 shows 100, level 2 shows
        // 1000; Mathf.Pow returns a float, which is concatenated into the text as is.
        var numberOfKilled = Mathf.Pow(10, level + 1);

        achievementTitle.text = "Killed enemies";
        achievementDescription.text = "You killed " + numberOfKilled + " enemies. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
	
    private void PopUpSpentMoneyAchievement()
    {
        ChangeIconSprite("Money spent");

        var level = SavedAchievements.instance.moneySpentLevel;
        // Linear steps of 5000 per tier: level 0 shows 5000, level 2 shows 15000.
        var amountOfMoneySpent = (level + 1) * 5000;

        achievementTitle.text = "Spent money";
        achievementDescription.text = "You spent " + amountOfMoneySpent + " money. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpSpentGoldenRecordsAchievment()
    {
        ChangeIconSprite("Golden records spent");

        var level = SavedAchievements.instance.goldenRecordsSpentLevel;
        // Steps of 50 per tier: level 1 shows 100 golden records.
        var amountOfGoldenRecordsSpent = (level + 1) * 50;

        achievementTitle.text = "El Dorado";
        achievementDescription.text = "You spent " + amountOfGoldenRecordsSpent + " golden records. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpAttractEnemiesToAutograph()
    {
        ChangeIconSprite("Attract to autograph");

        var level = SavedAchievements.instance.enemiesAttractToAutographLevel;
        // Same 50-per-tier rule, so level 3 shows 200.
        var numberOfEnemiesAttractToAutograph = (level + 1) * 50;

        achievementTitle.text = "So Fameous";
        achievementDescription.text = "You attract " + numberOfEnemiesAttractToAutograph +
                                      " enemies to autograph. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpStageDefenseAchievement()
    {
        ChangeIconSprite("Stage defense");

        var level = SavedAchievements.instance.stageUpgradeLevel;
        var amountOfStageDefense = (level + 1) * 30;

        achievementTitle.text = "Is it a stage or a castle?";
        achievementDescription.text = "Your stage defense increased to " + amountOfStageDefense + ". Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpBarriersDefenseAchievement()
    {
        ChangeIconSprite("Barriers defense");

        var level = SavedAchievements.instance.barriersUpgradeLevel;
        // Thirty per tier, as in the stage pop-up: barriersUpgradeLevel 0 shows 30, and 1 shows 60.
        var amountOfBarriersDefense = (level + 1) * 30;

        achievementTitle.text = "Walls of China!";
        achievementDescription.text = "Your barriers defense increased to " + amountOfBarriersDefense +
                                      ". Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpWinLevelsAchievement()
    {
        ChangeIconSprite("Win levels");

        var level = SavedAchievements.instance.winLevelsLevelInRow;
        // Five per tier: level 1 shows 10 wins in a row.
        var amountOfWins = (level + 1) * 5;

        achievementTitle.text = "On the rampage!";
        achievementDescription.text = "You win " + amountOfWins + " times in a row. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpPoppedBubblesAchievement()
    {
        ChangeIconSprite("Popped bubbles");

        float numberOfPoppedBubbles;
        // These thresholds are not linear, so they come from a fixed table: tiers 0 to 3 map to
        // 10, 50, 100 and 200, and every other value, including anything above 3, shows 500.
        switch (SavedAchievements.instance.poppedBubblesLevel)
        {
            case 0:
                numberOfPoppedBubbles = 10f;
                break;
            case 1:
                numberOfPoppedBubbles = 50f;
                break;
            case 2:
                numberOfPoppedBubbles = 100f;
                break;
            case 3:
                numberOfPoppedBubbles = 200f;
                break;
            default:
                numberOfPoppedBubbles = 500f;
                break;
        }

        achievementTitle.text = "I feel bubbly!";
        achievementDescription.text =
            "You popped " + numberOfPoppedBubbles + " bubbles. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
    private void PopUpHitLipsticksAchievement()
    {
        ChangeIconSprite("Hit lipsticks");

        var level = SavedAchievements.instance.hitLipsticksLevel;
        // Fifty per tier, the same rule used by the pentagram and nachos pop-ups: level 1 shows
        // 100.
        var hitsCounter = (level + 1) * 50;

        achievementTitle.text = "Too much make up!";
        achievementDescription.text = "You hit " + hitsCounter + " lipsticks. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpFlameInPentagramAchievement()
    {
        ChangeIconSprite("Flame in pentagram");

        var level = SavedAchievements.instance.flameInPentagramLevel;
        var counter = (level + 1) * 50;

        achievementTitle.text = "So Devilish";
        achievementDescription.text = "You burn " + counter + " enemies. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpNoDestroyedStageWinAchievement()
    {
        ChangeIconSprite("No destroyed stage");

        var level = SavedAchievements.instance.noDestroyedStageWinsLevel;
        // Three per tier: level 2 shows 9.
        var amountOfWins = (level + 1) * 3;

        achievementTitle.text = "Can't touch this";
        achievementDescription.text = "You win invincible " + amountOfWins + " times. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }

    private void PopupWinUniqueLevels()
    {
        ChangeIconSprite("Finish map");

        achievementTitle.text = "Level up!";
        achievementDescription.text =
            "You won " + (SavedGameProgress.instance.maxUnlockedLevel - 1) + " levels! Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpNachosSlowEnemiesAchievement()
    {
        ChangeIconSprite("Nachos slow down");

        var level = SavedAchievements.instance.nachosSlowDownEnemiesLevel;
        var amountOfSlowedEnemies = (level + 1) * 50;

        achievementTitle.text = "Gotta eat them all!";
        achievementDescription.text = "You slow down " + amountOfSlowedEnemies + " enemies. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpKillBatAchievement()
    {
        ChangeIconSprite("Kill bats");

        var level = SavedAchievements.instance.killedBatsLevel;
        // Fifteen per tier for both bats and bees: level 1 shows 30.
        var amount = (level + 1) * 15;

        achievementTitle.text = "They're in my hair!!!";
        achievementDescription.text = "You killed " + amount + " bats. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpKillBeesAchievement()
    {
        ChangeIconSprite("Kill bees");

        var level = SavedAchievements.instance.killedBeesLevel;
        var amount = (level + 1) * 15;

        achievementTitle.text = "I BEElieve i can fly!";
        achievementDescription.text = "You killed " + amount + " bees. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpKillTechnofanAchievement()
    {
        ChangeIconSprite("Kill technofan");

        var level = SavedAchievements.instance.killedTechnofanLevel;
        // Two per tier for this and the Dracula pop-up: level 0 shows 2, level 4 shows 10.
        var amount = (level + 1) * 2;

        achievementTitle.text = "You call this music?";
        achievementDescription.text = "You killed Technofan " + amount + " times. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpKillDraculaAchievement()
    {
        ChangeIconSprite("Kill dracula");

        var level = SavedAchievements.instance.killedDraculaLevel;
        var amount = (level + 1) * 2;

        achievementTitle.text = "NotSoCoolah";
        achievementDescription.text = "You killed Dracula " + amount + " times. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpSkillsAndMusiciansBuyAchievement()
    {
        ChangeIconSprite("Buy skills and musicians");

        // Grows by 2 per tier from 3: level 2 shows 7, level 5 shows 13.
        var level = SavedAchievements.instance.boughtSkillsAndMusiciansLevel;
        //starting amount = 3
        var amount = level * 2 + 3;

        achievementTitle.text = "Got em all!";
        achievementDescription.text = "You bought " + amount + " skills or musicians. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpKillTechnofanBeforeSixthWaveLevel()
    {
        ChangeIconSprite("Kill technofan before sixth wave");

        var level = SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel;
        // This and the next pop-up count one per tier, so the shown number is the level plus one.
        var amount = level + 1;

        achievementTitle.text = "Just buy headphones..";
        achievementDescription.text = "You kill Technofan " + amount + " times before 6th wave. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpKillTechnofanBeforeTenProjectile()
    {
        ChangeIconSprite("Kill technofan before ten projectile");

        var level = SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel;
        var amount = level + 1;

        achievementTitle.text = "Don't stop the music";
        achievementDescription.text = "Kill Technofan before 10th projectile " + amount + " times. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpKillEnemiesBeforeDracula()
    {
        ChangeIconSprite("Kill enemies before dracula");

        var level = SavedAchievements.instance.killEnemiesBeforeDraculaLevel;
        // Ten per tier, as in the clown-car pop-up: level 0 shows 10.
        var amount = (level + 1) * 10;

        achievementTitle.text = "I see you!";
        achievementDescription.text = "Kill " + amount + " enemies before Dracula. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }
	
    private void PopUpDestroyClownCarsBeforeDeployment()
    {
        ChangeIconSprite("Destroy car before clown appears");

        var level = SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel;
        var amount = (level + 1) * 10;

        achievementTitle.text = "Better safe than sorry";
        achievementDescription.text = "Destroy " + amount + " cars before the spawn Clown. Take the prize.";
        StartCoroutine(WaitForDisappearPopUpAchievementPanel());
    }


    //This notifies other script that we are already showing achievement
    //We need to wait
    private IEnumerator WaitForDisappearPopUpAchievementPanel()
    {
        // StartCoroutine runs this first step before returning, so any CheckQueue call made during
        // the four seconds finds the pop-up busy.
        isAchievementBeingShown = true;
        popUpAchievementsPanel.SetActive(true);
        // Real-time wait, so the panel still closes after four seconds when Time.timeScale is
        // zero.
        yield return new WaitForSecondsRealtime(4);
        popUpAchievementsPanel.SetActive(false);
        isAchievementBeingShown = false;
        // The flag must be cleared before this call, otherwise CheckQueue would return early and
        // the rest of the queue would never be shown.
        CheckQueue();
    }

	
    //Change the sprites in achievement
    private void ChangeIconSprite(string achievementName)
    {
        // Linear scan by sprite name. If several sprites share the name, the last one wins; if
        // none match, the icon keeps whatever sprite the previous pop-up left.
        foreach (var icon in iconsAchievements)
            if (icon.name == achievementName)
                achievementIcon.sprite = icon;
    }
	
}
