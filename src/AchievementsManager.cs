/*
 * Decides when each tiered achievement is earned, queues its notification, and grants its reward
 * when claimed. For each achievement, a static ...ToReceive method compares a saved progress value
 * with a threshold derived from the current tier level. A Check method adds a guard so the
 * notification is queued once per tier, either by requiring progress to equal the threshold
 * exactly or by a saved shown flag. The matching Claim method passes the current level to
 * AchievementsRewards.AchievementPrizeChooser, then raises the level and saves. The static
 * notification reference is set in Start, so Check calls need a started manager first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsManager : MonoBehaviour
{
    /// <summary>
    /// Shared by every static Check method; it stays null until some instance's Start assigns it.
    /// </summary>
    private static AchievementsNotification achievementNotification;

    /// <summary>
    /// The ToReceive methods stop reporting a tier once its level reaches 5.
    /// </summary>
    public const int maxAchievementLevel = 5;
    /// <summary>
    /// Bubble thresholds indexed by poppedBubblesLevel: level 0 needs 10 pops, level 4 needs 500.
    /// </summary>
    private static readonly int[] poppedBubblesLevelValues = new int[5] { 10, 50, 100, 200, 500 };

    private void Start()
    {
        // Needs an AchievementsNotification on the same GameObject; a manager that starts later
        // overwrites the static reference.
        achievementNotification = GetComponent<AchievementsNotification>();
    }

    public static void CheckKilledEnemiesAchievement()
    {
        // The two-argument guard tests progress == 10^(level+1). At level 1 the notification is
        // queued only when killedEnemies is exactly 100, so it fires once as the counter passes
        // that value.
        if(EnemiesToKillAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killedEnemiesLevel, SavedAchievements.instance.killedEnemies))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillEnemies);
        }
    }

    public void ClaimKilledEnemiesAchievement()
    {
        int actualAchievementLevel = SavedAchievements.instance.killedEnemiesLevel;

        // The prize is chosen from the tier being claimed, before the increment, so a first claim
        // passes 0. This needs an AchievementsRewards in the scene.
        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievementLevel);

        actualAchievementLevel++;
        // Raising the level moves the threshold to the next tier, for example from 10 to 100
        // kills. ToReceive is then false until progress catches up.
        SavedAchievements.instance.killedEnemiesLevel = actualAchievementLevel;
        PlayerProgress.SaveAchievements();

    }

    public static bool EnemiesToKillAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killedEnemiesLevel;
        // The threshold grows tenfold per tier: level 0 needs 10, level 1 needs 100, up to 100000
        // at level 4. The float is truncated to int before the comparison.
        float achievementLevelValue = Mathf.Pow(10f, actualAchievementLevel + 1);
        int actualAchievementProgress = SavedAchievements.instance.killedEnemies;

        return IsReached(actualAchievementProgress, (int)(achievementLevelValue)) && !IsMaxLevel(SavedAchievements.instance.killedEnemiesLevel, maxAchievementLevel);

    }

    public static void ChceckSpentMoneyAchievement()
    {
        // Spent money grows by arbitrary amounts, so an exact-value test could be skipped.
        // Instead, a saved shown flag stops repeat notifications and is cleared on claim.
        if(MoneySpentAchievementToReceive() && !SavedAchievements.instance.isNotificationMoneySpentShown)
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.SpendMoney);
            // The flag is saved at once so it survives a restart and the notification is not
            // queued again.
            SavedAchievements.instance.isNotificationMoneySpentShown = true;
            PlayerProgress.SaveAchievements();
        }
    }

    public void ClaimSpentMoneyAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.moneySpentLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.moneySpentLevel = actualAchievmenmtLevel;
        // Clearing the flag lets the next tier's notification be queued once its higher threshold
        // is reached.
        SavedAchievements.instance.isNotificationMoneySpentShown = false;
        PlayerProgress.SaveAchievements();
    }

    public static bool MoneySpentAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.moneySpentLevel;
        // Linear tiers: level 0 needs 5000 spent, level 1 needs 10000, and level 4 needs 25000.
        int achievementLevelValue = (actualAchievementLevel + 1) * 5000;
        int actualAchievementProgress = SavedAchievements.instance.moneySpent;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(SavedAchievements.instance.moneySpentLevel, maxAchievementLevel);

    }

    public static void CheckSpentGoldenRecordsAchievement()
    {
        if(GoldenRecordSpentAchievementToReceive() && !SavedAchievements.instance.isNotificationGoldenRecordsSpentShown)
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.SpendGoldenRecords);
            SavedAchievements.instance.isNotificationGoldenRecordsSpentShown = true;
            PlayerProgress.SaveAchievements();
        }
    }

    public void ClaimSpentGoldenRecordsAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.goldenRecordsSpentLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);
        // Also reorders the achievements panel, which needs an AchievementsPanel in the scene.
        FindObjectOfType<AchievementsPanel>().RearrangeAchievements();


        // The level rises only while it is 4 or less, so repeated claims cannot take it past 5.
        if (actualAchievmenmtLevel <= 4)
        {
            actualAchievmenmtLevel++;
            SavedAchievements.instance.goldenRecordsSpentLevel = actualAchievmenmtLevel;
            SavedAchievements.instance.isNotificationGoldenRecordsSpentShown = false;
            PlayerProgress.SaveAchievements();
        }
    }

    public static bool GoldenRecordSpentAchievementToReceive()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.goldenRecordsSpentLevel;
        // Level 0 needs 50 golden records spent, and level 4 needs 250.
        int achievementLevelValue = (actualAchievmenmtLevel + 1) * 50;
        int actualAchievementProgress = SavedAchievements.instance.goldenRecordsSpent;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(SavedAchievements.instance.goldenRecordsSpentLevel, maxAchievementLevel);

    }

    public static void CheckAttractEnemiesToAutographAchievement()
    {
        // Queued only when the counter equals (level+1)*50 exactly, for example 100 at level 1.
        // The counter rises by one per event, so it passes each value once.
        if(AttractEnemiesToAutographAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.enemiesAttractToAutographLevel, SavedAchievements.instance.enemiesAttractToAutograph, 50))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.AttractToAutograph);
        }
    }

    public void ClaimAttractEnemiesToAutographAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.enemiesAttractToAutographLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.enemiesAttractToAutographLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool AttractEnemiesToAutographAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.enemiesAttractToAutographLevel;
        // Fifty per tier: 50, 100, 150, 200 and 250 for levels 0 to 4.
        int achievementLevelValue = (actualAchievementLevel + 1) * 50;
        int actualAchievementProgress = SavedAchievements.instance.enemiesAttractToAutograph;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckStageDefenseAchievement()
    {
        // Stage health is a saved factor, not a one-step counter, so a saved flag guards the
        // notification here too.
        if(StageDefenseAchievementToReceive() && !SavedAchievements.instance.isNotificationStageUpgradeShown)
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.BuyStageDefense);
            SavedAchievements.instance.isNotificationStageUpgradeShown = true;
            PlayerProgress.SaveAchievements();
        }
    }

    public void ClaimStageDefenseAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.stageUpgradeLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.stageUpgradeLevel = actualAchievmenmtLevel;
        SavedAchievements.instance.isNotificationStageUpgradeShown = false;
        PlayerProgress.SaveAchievements();
    }

    public static bool StageDefenseAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.stageUpgradeLevel;
        // The tier step is 30 points of stage health.
        int achievmentLevelValue = (actualAchievementLevel + 1) * 30;
        // sceneHealth is offset by 30 before comparing, so level 0 needs a sceneHealth of at least
        // 60 and level 1 at least 90. The value is truncated to int.
        float actualAchievementProgress = SavedFactors.instance.sceneHealth - 30f;

        return IsReached((int)actualAchievementProgress, achievmentLevelValue) && !IsMaxLevel(SavedAchievements.instance.stageUpgradeLevel, maxAchievementLevel);

    }

    public static void BarriersDefenseAchievement()
    {
        // Uses the same flag-guarded pattern as the stage check, driven by the barriers shown
        // flag.
        if (BarriersDefenseAchievementToReceive() && !SavedAchievements.instance.isNotificationBarriersUpgradeShown)
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.BuyBarriers);
            SavedAchievements.instance.isNotificationBarriersUpgradeShown = true;
            PlayerProgress.SaveAchievements();
        }
    }

    public void ClaimBarriersDefenseAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.barriersUpgradeLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.barriersUpgradeLevel = actualAchievmenmtLevel;
        SavedAchievements.instance.isNotificationBarriersUpgradeShown = false;
        PlayerProgress.SaveAchievements();
    }

    public static bool BarriersDefenseAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.barriersUpgradeLevel;
        int achievmentLevelValue = (actualAchievementLevel + 1) * 30;
        // barriersArmor is compared directly after truncation to int: level 0 needs at least 30,
        // level 2 at least 90.
        float actualAchievementProgress = SavedFactors.instance.barriersArmor;

        return IsReached((int)actualAchievementProgress, achievmentLevelValue) && !IsMaxLevel(SavedAchievements.instance.barriersUpgradeLevel, maxAchievementLevel);

    }

    public static void CheckWinLevelsAchievement()
    {
        // The streak must equal exactly (level+1)*5, for example 10 wins at level 1.
        if(WinLevelsAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.winLevelsLevelInRow, SavedAchievements.instance.winLevelsStreak, 5))
        {
            // This saved flag records that a tier is waiting to be claimed;
            // ClaimWinLevelsAchievement clears it.
            SavedAchievements.instance.isWinLevelsCompleteLevelAchievement = true;
            PlayerProgress.SaveAchievements();
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.WinLevels);
            
        }
    }

    public void ClaimWinLevelsAchievement()
    {
        // Cleared before the prize is granted, then saved together with the raised level below.
        SavedAchievements.instance.isWinLevelsCompleteLevelAchievement = false;
        int actualAchievmenmtLevel = SavedAchievements.instance.winLevelsLevelInRow;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.winLevelsLevelInRow = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();

    }

    public static bool WinLevelsAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.winLevelsLevelInRow;
        // Level 0 needs a streak of 5 and level 4 a streak of 25.
        // Achievements.ResetIncrementWinLevels sets the streak to zero, so progress starts over
        // after a reset.
        int achievementLevelValue = (actualAchievementLevel + 1) * 5;
        int actualAchievementProgress = SavedAchievements.instance.winLevelsStreak;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckPoppedBubblesAchievement()
    {
        // The short-circuit matters here. ToReceive is false at level 5 or above, so the array is
        // indexed here only with lower levels. The equality makes the notification fire once, when
        // the stored count hits that exact value.
        if(PoppedBubblesAchievementToReceive() && PlayerPrefs.GetInt("PoppedBubbles") == poppedBubblesLevelValues[SavedAchievements.instance.poppedBubblesLevel])
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.PopBubbles);
            // Also refreshes the main menu achievement arrow, which needs a MainMenuUIManager in
            // the scene.
            FindObjectOfType<MainMenuUIManager>().CheckAchievementArrowActive();
        }
    }

    public void ClaimPoppedBubblesAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.poppedBubblesLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.poppedBubblesLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool PoppedBubblesAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.poppedBubblesLevel;
        // Progress comes from PlayerPrefs under the key PoppedBubbles, not from SavedAchievements;
        // a missing key reads as 0.
        int actualAchievementProgress = PlayerPrefs.GetInt("PoppedBubbles");
       
        // Levels outside the table fall back to 500, keeping the lookup inside its bounds.
        int achievementLevelValue = actualAchievementLevel >= 0 && actualAchievementLevel < poppedBubblesLevelValues.Length ? poppedBubblesLevelValues[actualAchievementLevel] : 500;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckHitLipsticksAchievement()
    {
        // Exact match of (level+1)*50 hits, for example 150 at level 2.
        if(HitLipsticksAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.hitLipsticksLevel, SavedAchievements.instance.hitLipsticks, 50))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.HitLipsticks);
        }
    }

    public void ClaimHitLipsticksAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.hitLipsticksLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.hitLipsticksLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool HitLipsticksAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.hitLipsticksLevel;
        int actualAchievementProgress = SavedAchievements.instance.hitLipsticks;

        int achievmentLevelValue = (actualAchievementLevel + 1) * 50;

        return IsReached(actualAchievementProgress, achievmentLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckFlameInPentagramAchievement()
    {
        // Exact match of (level+1)*50, so at level 0 it fires when the counter is 50.
        if(FlameInPentagramAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.flameInPentagramLevel, SavedAchievements.instance.flameInPentagram, 50))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.BurnInPentagram);
   
        }
    }

    public void ClaimFlameInPentagramAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.flameInPentagramLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.flameInPentagramLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool FlameInPentagramAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.flameInPentagramLevel;
        int actualAchievementProgress = SavedAchievements.instance.flameInPentagram;

        // Thresholds run 50, 100, 150, 200, 250 across levels 0 to 4.
        int achievmentLevelValue = (actualAchievementLevel + 1) * 50;

        return IsReached(actualAchievementProgress, achievmentLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckNoDestroyedStageAchievement()
    {
        // Three wins per tier, matched exactly, for example 6 at level 1.
        if(NoDestroyedStageAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.noDestroyedStageWinsLevel, SavedAchievements.instance.noDestroyedStageWins, 3))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.NoDestroyStage);
     
        }
    }

    public void ClaimNoDestroyedStageAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.noDestroyedStageWinsLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.noDestroyedStageWinsLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();

    }

    public static bool NoDestroyedStageAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.noDestroyedStageWinsLevel;
        // Level 0 needs 3 wins and level 4 needs 15. Achievements.ResetNoDestroyedStageWins zeroes
        // the counter, so progress can fall below a reached threshold.
        int achievementLevelValue = (actualAchievementLevel + 1) * 3;
        int actualAchievementProgress = SavedAchievements.instance.noDestroyedStageWins;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckFinishUniqueLevelsAchievement()
    {
        // There is no equality or flag guard here, so the notification is enqueued on each call
        // while the condition holds.
        if (FinishUniqueLevelsAchievementToReceive())
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.FinishUniqueLevels);
        }
    }

    public void ClaimUniqueLevelsAchievement()
    {
        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(SavedAchievements.instance.finishUniqueLevelsLevel);
        // Increments the saved field directly after the prize is chosen from its old value.
        SavedAchievements.instance.finishUniqueLevelsLevel++;
        PlayerProgress.SaveAchievements();
    }

    public static bool FinishUniqueLevelsAchievementToReceive()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.finishUniqueLevelsLevel;
        // Progress is maxUnlockedLevel minus one. With level 7 unlocked, progress is 6, which
        // meets tier 0 (5) but not tier 1 (15).
        float actualAchievementProgress = SavedGameProgress.instance.maxUnlockedLevel - 1;
        // The lookup runs before the max-level test; at level 5 it reads the table's last entry,
        // 59.
        float achievementLevelValue = Achievements.GetAchievementLevelRange(actualAchievmenmtLevel);

        // Uses != rather than IsMaxLevel, so the stop applies at exactly level 5.
        return actualAchievmenmtLevel != maxAchievementLevel && actualAchievementProgress >= achievementLevelValue;
    }

    public static void CheckNachosSlowDownAchievement()
    {
        // Exact match of (level+1)*50 slowed enemies, for example 50 at level 0.
        if(NachosSlowDownAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.nachosSlowDownEnemiesLevel, SavedAchievements.instance.nachosSlowDownEnemies, 50))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.SlowdownWithNachos);
   
        }
    }

    public void ClaimNachosSlowDownAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.nachosSlowDownEnemiesLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.nachosSlowDownEnemiesLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool NachosSlowDownAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.nachosSlowDownEnemiesLevel;
        int achievementLevelValue = (actualAchievementLevel + 1) * 50;
        int actualAchievementProgress = SavedAchievements.instance.nachosSlowDownEnemies;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckKillBatsAchievement()
    {
        // Fifteen kills per tier, matched exactly, for example 30 at level 1.
        if(KillBatsAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killedBatsLevel, SavedAchievements.instance.killedBats, 15))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillBats);
        }
    }

    public void ClaimKillBatsAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.killedBatsLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.killedBatsLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool KillBatsAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killedBatsLevel;
        int actualAchievementProgress = SavedAchievements.instance.killedBats;
        // Thresholds run 15, 30, 45, 60, 75 for levels 0 to 4.
        int achievementLevelValue = (actualAchievementLevel + 1) * 15;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckKillBeesAchievement()
    {
        // Same 15-per-tier exact match as bats, counted on killedBees.
        if (KillBeesAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killedBeesLevel, SavedAchievements.instance.killedBees, 15))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillBees);
 
        }
    }

    public void ClaimKillBeesAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.killedBeesLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.killedBeesLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool KillBeesAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killedBeesLevel;
        int achievementLevelValue = (actualAchievementLevel + 1) * 15;
        int actualAchievementProgress = SavedAchievements.instance.killedBees;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckKillDraculaAchievement()
    {
        // Two kills per tier, matched exactly: 2, 4, 6, 8 or 10.
        if(KillDraculaAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killedDraculaLevel, SavedAchievements.instance.killedDracula, 2))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillDracula);
        }
    }

    public void ClaimKillDraculaAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.killedDraculaLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.killedDraculaLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool KillDraculaAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killedDraculaLevel;
        int achievementLevelValue = (actualAchievementLevel + 1) * 2;
        int actualAchievementProgress = SavedAchievements.instance.killedDracula;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckKillTechnofanAchievement()
    {
        // Same two-per-tier exact match, counted on killedTechnofan.
        if(KillTechnofanAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killedTechnofanLevel, SavedAchievements.instance.killedTechnofan, 2))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillTechnofan);
        }
    }

    public void ClaimKillTechnofanAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.killedTechnofanLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.killedTechnofanLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool KillTechnofanAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killedTechnofanLevel;
        int achievementLevelValue = (actualAchievementLevel + 1) * 2;
        int actualAchievementProgress = SavedAchievements.instance.killedTechnofan;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    //Plywający wzrost o 2 x3
    public static void CheckBuySkillsAndMusiciansAchievement()
    {
        // Uses its own guard matching the 3 + 2*level threshold, so the notification fires when
        // the count equals 3, 5, 7, 9 or 11 exactly.
        if(BuySkillsAndMusiciansAchievementToReceive() && IsNotSkillsAndMusiacianNotificationShown(SavedAchievements.instance.boughtSkillsAndMusiciansLevel, SavedAchievements.instance.boughtSkillsAndMusicians))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.BuySkillsAndMusicians);
        }
    }

    public void ClaimBuySkillsAndMusiciansAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.boughtSkillsAndMusiciansLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.boughtSkillsAndMusiciansLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    //Plywający wzrost o 2 x3
    public static bool BuySkillsAndMusiciansAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.boughtSkillsAndMusiciansLevel;
        int actualAchievementProgress = SavedAchievements.instance.boughtSkillsAndMusicians;
        // Level 0 needs 3 purchases and each tier adds 2, up to 11 at level 4.
        int achievmentLevelValue = 3 + (2 * actualAchievementLevel);

        return IsReached(actualAchievementProgress, achievmentLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckKillTechnofanBeforeSixthWaveAchievement()
    {
        // With factor 1, the notification fires when the count equals level+1, so the first such
        // kill triggers it at level 0.
        if(KillTechnofanBeforeSixthWaveAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel, SavedAchievements.instance.killTechnofanBeforeSixthWave, 1))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillTechnofanBeforeSixthWave);
     
        }
    }

    public void ClaimKillTechnofanBeforeSixthWaveAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool KillTechnofanBeforeSixthWaveAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel;
        int actualAchievementProgress = SavedAchievements.instance.killTechnofanBeforeSixthWave;

        // One more qualifying kill per tier: 1 at level 0, up to 5 at level 4.
        int achievmentLevelValue = actualAchievementLevel + 1;

        return IsReached(actualAchievementProgress, achievmentLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    public static void CheckKillTechnofanBeforeTenProjectile()
    {
        // Factor 1 again: queued when the count equals level+1 exactly.
        if(KillTechnofanBeforeTenProjectileAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel, SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber, 1))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillTechnofanBeforeTenProjectile);

        }
    }

    public void ClaimKillTechnofanBeforeTenProjectile()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    public static bool KillTechnofanBeforeTenProjectileAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel;
        int actualAchievementProgress = SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber;
        int achievmentLevelValue = actualAchievementLevel + 1;

        return IsReached(actualAchievementProgress, achievmentLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    //Pływający wzrost o 10 x5
    public static void CheckKillEnemiesBeforeDraculaAchievement()
    {
        // Exact match of (level+1)*10, for example 30 at level 2.
        if(KillEnemiesBeforeDraculaAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.killEnemiesBeforeDraculaLevel, SavedAchievements.instance.killEnemiesBeforeDracula, 10))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.KillEnemiesBeforeDracula);
        }
    }

    //Pływający wzrost o 10 x5
    public void ClaimKillEnemiesBeforeDraculaAchievement()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.killEnemiesBeforeDraculaLevel;

        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.killEnemiesBeforeDraculaLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }


    //Pływający wzrost o 10 x5
    public static bool KillEnemiesBeforeDraculaAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.killEnemiesBeforeDraculaLevel;
        int actualAchievementProgress = SavedAchievements.instance.killEnemiesBeforeDracula;
        // Thresholds run 10, 20, 30, 40, 50 across levels 0 to 4.
        int achievementLevelValue = (actualAchievementLevel + 1) * 10;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    //Pływający wzrost o 10 x5
    public static void CheckDestroyClownCarsBeforeDeployment()
    {
        // Exact match of (level+1)*10 destroyed cars, for example 10 at level 0.
        if(DestroyClownCarsBeforeDeploymentAchievementToReceive() && IsNotNotificationShown(SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel, SavedAchievements.instance.destroyClownCarsBeforeDeployment, 10))
        {
            achievementNotification.EnqueueAchievement(Achievement.AchievementType.DestroyClownCarsBeforeDeployment);
        }
    }

    //Pływający wzrost o 10 x5
    public static bool DestroyClownCarsBeforeDeploymentAchievementToReceive()
    {
        int actualAchievementLevel = SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel;
        int actualAchievementProgress = SavedAchievements.instance.destroyClownCarsBeforeDeployment;
        int achievementLevelValue = (actualAchievementLevel + 1) * 10;

        return IsReached(actualAchievementProgress, achievementLevelValue) && !IsMaxLevel(actualAchievementLevel, maxAchievementLevel);
    }

    //Pływający wzrost o 10 x5
    public void ClaimDestroyClownCarsBeforeDeployment()
    {
        int actualAchievmenmtLevel = SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel;

        // As with the other claims, the prize uses the level before it is raised.
        FindObjectOfType<AchievementsRewards>().AchievementPrizeChooser(actualAchievmenmtLevel);

        actualAchievmenmtLevel++;
        SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel = actualAchievmenmtLevel;
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// The comparison is inclusive, so progress equal to the threshold counts as reached.
    /// </summary>
    private static bool IsReached(int actualValue, int maxValue)
    {
        return actualValue >= maxValue;
    }

    /// <summary>
    /// Compared with &gt;=, so a stored level above the maximum also counts as maxed.
    /// </summary>
    public static bool IsMaxLevel(int achievmentLevel, int maxAchievementLevel)
    {
        return achievmentLevel >= maxAchievementLevel;
    }

    /// <summary>
    /// Returns true only when progress exactly equals (level+1)*progressFactor. The int arguments
    /// are widened to float before the comparison.
    /// </summary>
    private static bool IsNotNotificationShown(float achievementLevel, float achievementProgress, int progressFactor)
    {
        return (achievementLevel + 1) * progressFactor == achievementProgress;
    }

    private static bool IsNotSkillsAndMusiacianNotificationShown(float achievementLevel, float achievementProgress)
    {
        // Mirrors the 3 + 2*level threshold, so level 2 matches only progress 7.
        return achievementLevel * 2f + 3f == achievementProgress;
    }
    private static bool IsNotNotificationShown(float achievementLevel, float achievementProgress)
    {
        // Compares a double power of ten with the float progress; for level 2 it matches only
        // 1000.
        return System.Math.Pow(10, achievementLevel + 1) == achievementProgress;
    }
}
