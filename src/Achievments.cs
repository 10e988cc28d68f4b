/*
 * Keeps lasting achievement counters in the shared SavedAchievements.instance record and writes
 * that record out through PlayerProgress.SaveAchievements after every change. Each increment
 * method reads the stored value, changes it, writes it back and then saves, so the saved record
 * holds the real counts rather than the static fields. Two streak counters also have methods that
 * set them back to zero. SavedAchievements.instance must exist before any method here is called,
 * because every method reads from or writes to it.
 */
using UnityEngine;

public static class Achievments
{
    /// <summary>
    /// These static fields are only scratch copies used during a call. Each method reloads its
    /// field from the saved record before changing it, so a value left here by an earlier call is
    /// never reused.
    /// </summary>
    static int spentMoney;
    static int spentGoldenRecords;
    static int killedEnemies;
    static int enemiesAttractedToAutograph;
    static int winLevels;
    static int hitLipsticks;
    static int flameInPentagram;
    static int noDestoyedStageWins;
    static int nachosSlowDownEnemies;
    static int killedBats;
    static int killedBees;
    static int killedCastingReject;
    static int killedDracula;
    static int killedTechnofan;
    static int boughtSkillsAndMusicians;
    static int killTechnofanBeforeSixthWave;
    static int killAndAngryCastingReject;
    static int killTechnofanBeforeTenProjectile;
    static int killEnemiesBeforeDracula;
    static int destroyClownCarsBeforeDeployment;
    static int megaDrummer;
    static int masterOfNachosAndMegaDrummer;
    static int crowdDiverAndMegaDrummer;
    static int invincibleAmount;
    static int dayTour;
    static int nightTour;
    static int cemeteryTour;

    public static void IncreaseKilledEnemiesCount()
    {
        // Reading the stored count first makes the increment start from the saved value. For
        // example, a stored 12 becomes 13 and is saved at once.
        killedEnemies = SavedAchievements.instance.killedEnemies;
        killedEnemies++;
        SavedAchievements.instance.killedEnemies = killedEnemies;
        // Saving after every single increment persists the new count right away, at the cost of
        // one save per call.
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// Adds the amount as given to the stored money total. For example, a stored 150 with an amount
    /// of 40 becomes 190 and is saved. An amount of zero leaves the total unchanged but still
    /// triggers a save.
    /// </summary>
    public static void IncrementSpentMoney(int amount)
    {
        spentMoney = SavedAchievements.instance.moneySpent;
        spentMoney += amount;
        SavedAchievements.instance.moneySpent = spentMoney;
		PlayerProgress.SaveAchievements ();
    }
    /// <summary>
    /// Follows the same pattern as IncrementSpentMoney, so the stored goldenRecordsSpent value
    /// grows by amount rather than by one.
    /// </summary>
    public static void IncrementSpentGoldenRecords(int amount)
    {
        spentGoldenRecords = SavedAchievements.instance.goldenRecordsSpent;
        spentGoldenRecords += amount;
        SavedAchievements.instance.goldenRecordsSpent = spentGoldenRecords;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementEnemiesAttractedToAutograph()
    {
        enemiesAttractedToAutograph = SavedAchievements.instance.enemiesAttractToAutograph;
        enemiesAttractedToAutograph++;
        SavedAchievements.instance.enemiesAttractToAutograph = enemiesAttractedToAutograph;
        PlayerProgress.SaveAchievements();
    }
    /// <summary>
    /// Raises the stored streak by one. RemoveWinLevels sets it to zero, so the value counts the
    /// calls made here since the last reset. For example, three calls after a reset leave it at 3.
    /// </summary>
    public static void IncrementWinLevels()
    {
        winLevels = SavedAchievements.instance.winLevelsStreak;
        winLevels++;
        SavedAchievements.instance.winLevelsStreak = winLevels;
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// Writes zero directly without touching the static copy. This has no effect on later counts
    /// because IncrementWinLevels reloads from the saved record.
    /// </summary>
    public static void RemoveWinLevels()
    {
		SavedAchievements.instance.winLevelsStreak = 0;
		PlayerProgress.SaveAchievements();
    }


    public static void IncrementLipsticksHit()
    {
        hitLipsticks = SavedAchievements.instance.hitLipsticks;
        hitLipsticks++;
        SavedAchievements.instance.hitLipsticks = hitLipsticks;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementFlameInPentagram()
    {
        flameInPentagram = SavedAchievements.instance.flameInPentagram;
        flameInPentagram++;
        SavedAchievements.instance.flameInPentagram = flameInPentagram;
        PlayerProgress.SaveAchievements();
    }
    /// <summary>
    /// Although its name has no "Increment", this adds one to the stored noDestroyedStageWins count
    /// and saves it, like the other counters.
    /// </summary>
    public static void NoDestroyedStageWins()
    {
        noDestoyedStageWins = SavedAchievements.instance.noDestroyedStageWins;
        noDestoyedStageWins++;
        SavedAchievements.instance.noDestroyedStageWins = noDestoyedStageWins;
        PlayerProgress.SaveAchievements();
    }
    /// <summary>
    /// Resets the count above by writing zero to the record and saving. The static copy stays stale
    /// until the next increment reloads it.
    /// </summary>
    public static void ResetNoDestroyedStageWins()
    {
        SavedAchievements.instance.noDestroyedStageWins = 0;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementNachosSlowDownEnemies()
    {
        nachosSlowDownEnemies = SavedAchievements.instance.nachosSlowDownEnemies;
        nachosSlowDownEnemies++;
        SavedAchievements.instance.nachosSlowDownEnemies = nachosSlowDownEnemies;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementKilledBats()
    {
        killedBats = SavedAchievements.instance.killedBats;
        killedBats++;
        SavedAchievements.instance.killedBats = killedBats;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementKilledBees()
    {
        killedBees = SavedAchievements.instance.killedBees;
        killedBees++;
        SavedAchievements.instance.killedBees = killedBees;
        PlayerProgress.SaveAchievements();
    }

    public static void IncrementKilledTechnofan()
    {
        killedTechnofan = SavedAchievements.instance.killedTechnofan;
        killedTechnofan++;
        SavedAchievements.instance.killedTechnofan = killedTechnofan;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementKilledDracula()
    {
        killedDracula = SavedAchievements.instance.killedDracula;
        killedDracula++;
        SavedAchievements.instance.killedDracula = killedDracula;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementBoughtSkillsAnsMusicians()
    {
        boughtSkillsAndMusicians = SavedAchievements.instance.boughtSkillsAndMusicians;
        boughtSkillsAndMusicians++;
        SavedAchievements.instance.boughtSkillsAndMusicians = boughtSkillsAndMusicians;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementKillTechnofanBeforeSixthWave()
    {
        killTechnofanBeforeSixthWave = SavedAchievements.instance.killTechnofanBeforeSixthWave;
        killTechnofanBeforeSixthWave++;
        SavedAchievements.instance.killTechnofanBeforeSixthWave = killTechnofanBeforeSixthWave;
		PlayerProgress.SaveAchievements();
    }
    public static void IncrementKillTechnofanBeforeTenProjectile()
    {
        // The static field and the saved field have different names here: the value is read from
        // and written back to killTechnofanAndUnderTenProjectilesNumber.
        killTechnofanBeforeTenProjectile = SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber;
        killTechnofanBeforeTenProjectile++;
        SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber = killTechnofanBeforeTenProjectile;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementKillEnemiesBeforeDracula()
    {
        killEnemiesBeforeDracula = SavedAchievements.instance.killEnemiesBeforeDracula;
        killEnemiesBeforeDracula++;
        SavedAchievements.instance.killEnemiesBeforeDracula = killEnemiesBeforeDracula;
        PlayerProgress.SaveAchievements();
    }
    public static void IncrementDestroyClownCarsBeforeDeployment()
    {
        destroyClownCarsBeforeDeployment = SavedAchievements.instance.destroyClownCarsBeforeDeployment;
        destroyClownCarsBeforeDeployment++;
        SavedAchievements.instance.destroyClownCarsBeforeDeployment = destroyClownCarsBeforeDeployment;
        PlayerProgress.SaveAchievements();
    }
}
