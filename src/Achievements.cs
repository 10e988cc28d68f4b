/*
 * Keeps the saved achievement counters. Every method changes one field on the shared
 * SavedAchievements.instance and then calls PlayerProgress.SaveAchievements, so each change is
 * written out at once. Most methods add one. The two spent-currency methods add a caller-given
 * amount, and two reset methods set a counter back to zero. AchievementsManager reads these same
 * counters and the threshold table below to decide when a tier is reached.
 */
using UnityEngine;

public static class Achievements
{

    public static void IncreaseKilledEnemiesCount()
    {
        // Saving right after the change keeps the stored counter in step with the in-memory one.
        SavedAchievements.instance.killedEnemies += 1;
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// The amount is added as given, so one call can jump past an exact threshold. That is why the
    /// manager guards this counter's notification with a saved flag rather than an equality test.
    /// </summary>
    public static void IncrementSpentMoney(int amount)
    {
        SavedAchievements.instance.moneySpent += amount;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementSpentGoldenRecords(int amount)
    {
        SavedAchievements.instance.goldenRecordsSpent += amount;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementEnemiesAttractedToAutograph()
    {
        SavedAchievements.instance.enemiesAttractToAutograph += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementWinLevelsStreak()
    {
        SavedAchievements.instance.winLevelsStreak += 1;
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// Zeroing the streak drops the progress WinLevelsAchievementToReceive compares against. The
    /// claimed tier level is kept, so the next tier needs a fresh streak of (level+1)*5 wins.
    /// </summary>
    public static void ResetIncrementWinLevels()
    {
        SavedAchievements.instance.winLevelsStreak = 0;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementLipsticksHit()
    {
        SavedAchievements.instance.hitLipsticks += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementFlameInPentagram()
    {
        SavedAchievements.instance.flameInPentagram += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementNoDestroyedStageWins()
    {
        SavedAchievements.instance.noDestroyedStageWins += 1;
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// Only the counter is reset; noDestroyedStageWinsLevel keeps the tiers already claimed.
    /// </summary>
    public static void ResetNoDestroyedStageWins()
    {
        SavedAchievements.instance.noDestroyedStageWins = 0;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementNachosSlowDownEnemies()
    {
        SavedAchievements.instance.nachosSlowDownEnemies += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKilledBats()
    {
        SavedAchievements.instance.killedBats += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKilledBees()
    {
        SavedAchievements.instance.killedBees += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKilledTechnofan()
    {
        SavedAchievements.instance.killedTechnofan += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKilledDracula()
    {
        SavedAchievements.instance.killedDracula += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementBoughtSkillsAnsMusicians()
    {
        SavedAchievements.instance.boughtSkillsAndMusicians += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKillTechnofanBeforeSixthWave()
    {
        SavedAchievements.instance.killTechnofanBeforeSixthWave += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKillTechnofanBeforeTenProjectile()
    {
        SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKillEnemiesBeforeDracula()
    {
        SavedAchievements.instance.killEnemiesBeforeDracula += 1;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementDestroyClownCarsBeforeDeployment()
    {
        SavedAchievements.instance.destroyClownCarsBeforeDeployment += 1;
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// Maps a tier level to the finished-level count it needs: 0 needs 5, 1 needs 15, 2 needs 30, 3
    /// needs 45, and 4 and 5 both need 59.
    /// </summary>
    public static int GetAchievementLevelRange(int achievementLevel)
    {
        // Negative levels give 0; only 0 through 5 are indexes into the six-entry table.
        if(achievementLevel < 0)
        {
            return 0;
        }

        int[] range = new int[6] { 5, 15, 30, 45, 59, 59 };
        return range[achievementLevel];
    }



}
