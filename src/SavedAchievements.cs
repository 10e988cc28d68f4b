/*
 * Serializable record of achievement counters, reached levels, notification flags and daily-reward
 * state. It is held in one static instance that PlayerProgress saves and loads under the
 * achievements file name. Many counters pair with a *Level field beside them.
 */
using System;
using System.Collections;

[Serializable]
public class SavedAchievements
{
    public static SavedAchievements instance;

    public int killedEnemies;
    public int killedEnemiesLevel;
    public int moneySpent;
    public int moneySpentLevel;
    public bool isNotificationMoneySpentShown;
    public int goldenRecordsSpent;
    public int goldenRecordsSpentLevel;
    public bool isNotificationGoldenRecordsSpentShown;
    public int enemiesAttractToAutograph;
    public int enemiesAttractToAutographLevel;
    public int stageUpgradeLevel;
    public bool isNotificationStageUpgradeShown;
    public int barriersUpgradeLevel;
    public bool isNotificationBarriersUpgradeShown;
    public int winLevelsStreak;
    public int winLevelsLevelInRow;
    public bool isWinLevelsCompleteLevelAchievement;
    /// <summary>
    /// Null on a fresh instance; nothing here creates it.
    /// </summary>
    public BitArray winLevelsArray;
    public int poppedBubblesLevel;
    public int hitLipsticks;
    public int hitLipsticksLevel;
    public int flameInPentagram;
    public int flameInPentagramLevel;
    public int noDestroyedStageWins;
    public int noDestroyedStageWinsLevel;
    public int finishUniqueLevelsLevel;
    public int nachosSlowDownEnemies;
    public int nachosSlowDownEnemiesLevel;
    public int killedBats;
    public int killedBatsLevel;
    public int killedBees;
    public int killedBeesLevel;
    public int killedTechnofan;
    public int killedTechnofanLevel;
    public int killedDracula;
    public int killedDraculaLevel;
    public int boughtSkillsAndMusicians;
    public int boughtSkillsAndMusiciansLevel;
    public int killTechnofanBeforeSixthWave;
    public int killTechnofanBeforeSixthWaveLevel;
    public int killTechnofanAndUnderTenProjectilesNumber;
    public int killTechnofanAndUnderTenProjectilesNumberLevel;
    public int killEnemiesBeforeDracula;
    public int killEnemiesBeforeDraculaLevel;
    public int destroyClownCarsBeforeDeployment;
    public int destroyClownCarsBeforeDeploymentLevel;
    public int megaDrummer;
    public int masterOfNachosAndMegaDrummer;
    public int crowdDiverAndMegaDrummer;
    public int invincibleAmount;
    /// <summary>
    /// DateTime.MinValue on a fresh instance.
    /// </summary>
    public DateTime lastDailyRewardReceivedDate;
    public int dailyRewardsCurrentDay;
    
    static SavedAchievements()
    {
        instance = new SavedAchievements();
        // LoadAchievements reads and writes SavedAchievements.instance while this constructor is
        // still running. The runtime lets the initializing thread use the type then, instead of
        // running the constructor again. The default object set just before is replaced by the
        // loaded or new object.
        PlayerProgress.LoadAchievements();
    }
}
