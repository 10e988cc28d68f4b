/*
 * Declares the goal kinds and reward kinds that contracts use.
 */
namespace Contracts
{
    public enum GoalType
    {
        /// <summary>
        /// Saved contracts store these as numbers, so reordering values changes the goals they load
        /// as.
        /// </summary>
        BuyUpgrade, DeflectThrowables, GainAccuracy, ItsATrap, KillBats, KillClowns, KillEnemies,
        KillFirstBoss, KillSecondBoss, KillThirdBoss, KillFourthBoss, KillTramp, KillUndead,
        PopBubbles, StunBatWithDrummerProjectile, StunWithDrummer, WinStages, WinStagesInARow
    }

    public enum RewardType { Money, GoldenRecords, Experience }
}
