/*
 * Tracks a contract goal's target count and progress, stops progress at the target, and turns an
 * array of goals into the player-facing text list. Each line of that list shows a description and
 * the progress capped at the target. GetRandomType picks a goal kind when a new goal is made.
 */
using System;
using System.Text;

namespace Contracts
{
    /// <summary>
    /// One goal of a contract: what must be done (type) and how many times (amount), with the count
    /// done so far. Saved with BinaryFormatter inside SavedContracts.
    /// </summary>
    [Serializable]
    public class Goal
    {
        public GoalType type;
        public int amount;
        public int fullfilled;

        public Goal(GoalType type, int amount)
        {
            this.type = type;
            this.amount = amount;
            this.fullfilled = 0;
        }

        public bool IsFullfilled()
        {
            // Uses >= rather than ==, so a goal with an amount of 0 or less counts as fulfilled at
            // once.
            return fullfilled >= amount;
        }

        public void IncrementFullfilled()
        {
            // Counting stops at amount. For example, with amount 3, a fourth and fifth call both
            // leave fullfilled at 3.
            if (!IsFullfilled())
            {
                fullfilled++;
            }
        }

        public void ResetFullfilled()
        {
            fullfilled = 0;
        }

        public static GoalType GetRandomType()
        {
            // Random.Range with ints excludes its upper bound, so the index runs over every
            // GoalType value, including the boss and ItsATrap goals.
            Array types = Enum.GetValues(typeof(GoalType));
            return (GoalType)types.GetValue(UnityEngine.Random.Range(0, types.Length));
        }

        public static string ToFormattedList(Goal[] goals)
        {
            StringBuilder list = new StringBuilder();
            foreach (Goal goal in goals)
            {
                // The newline goes only between entries, so there is no trailing newline, and an
                // empty array gives an empty string.
                if (list.Length > 0) list.Append('\n');
                // Gives lines such as "- Kill 10 bats (4/10)". Math.Min keeps the count from
                // showing past the amount if the public field was set higher directly.
                list.Append("- ").Append(goal.GetDescription()).Append(" (").Append(Math.Min(goal.fullfilled, goal.amount)).Append('/').Append(goal.amount).Append(')');
            }
            return list.ToString();
        }

        private string GetDescription()
        {
            switch (type)
            {
                // Only some goal kinds switch between singular and plural.
                case GoalType.BuyUpgrade: return "Buy " + amount + (amount == 1 ? " upgrade" : " upgrades");
                case GoalType.DeflectThrowables: return "Shoot down " + amount + " thrown objects";
                case GoalType.GainAccuracy: return "Win " + amount + (amount == 1 ? " stage" : " stages") + " with over 90% accuracy";
                // The ItsATrap and boss descriptions never mention the amount.
                case GoalType.ItsATrap: return "Lure an enemy with an autograph into a pentagram";
                case GoalType.KillBats: return "Kill " + amount + " bats";
                case GoalType.KillClowns: return "Kill " + amount + " clowns";
                case GoalType.KillEnemies: return "Kill " + amount + " enemies";
                case GoalType.KillFirstBoss: return "Defeat the first boss";
                case GoalType.KillSecondBoss: return "Defeat the second boss";
                case GoalType.KillThirdBoss: return "Defeat the third boss";
                case GoalType.KillFourthBoss: return "Defeat the fourth boss";
                case GoalType.KillTramp: return "Defeat the Tramp";
                case GoalType.KillUndead: return "Kill " + amount + " undead";
                case GoalType.PopBubbles: return "Pop " + amount + " bubbles";
                case GoalType.StunBatWithDrummerProjectile: return "Stun " + amount + (amount == 1 ? " bat" : " bats") + " with the drummer's shot";
                case GoalType.StunWithDrummer: return "Stun " + amount + " enemies with the drummer";
                case GoalType.WinStages: return "Win " + amount + " stages";
                case GoalType.WinStagesInARow: return "Win " + amount + " stages in a row";
                // A value outside the listed cases falls back to the enum's name.
                default: return type.ToString();
            }
        }
    }
}
