using UnityEngine;

namespace Contracts {
    class GoalsCreatorHelper {

        private static bool CanDefeatBat() {
            // Same threshold as CanDefeatUndead and one level above CanDefeatThirdBoss's ">= 44":
            // level 44 unlocks the third boss but not bats.
            return SavedGameProgress.instance.maxUnlockedLevel > 44;
        }

        private static bool CanDefeatUndead() {
            return SavedGameProgress.instance.maxUnlockedLevel > 44;
        }

        private static bool CanDefeatClown() {
            // Strictly above 14, so reaching level 14 unlocks the first boss goal but clowns need
            // level 15.
            return SavedGameProgress.instance.maxUnlockedLevel > 14;
        }

        private static bool CanDefeatFirstBoss() {
            return SavedGameProgress.instance.maxUnlockedLevel >= 14;
        }

        private static bool CanDefeatSecondBoss() {
            return SavedGameProgress.instance.maxUnlockedLevel >= 29;
        }

        private static bool CanDefeatThirdBoss() {
            return SavedGameProgress.instance.maxUnlockedLevel >= 44;
        }

        private static bool CanDefeatFourthBoss() {
            return SavedGameProgress.instance.maxUnlockedLevel >= 59;
        }

        private static bool HasDrummer() {
            return SavedUnlockedMusicians.instance.drummerIsUnlocked;
        }

        /// <summary>
        /// Sums the four musicians' upgrade levels; only an exact total of 16 blocks BuyUpgrade
        /// goals, so any other total still allows them.
        /// </summary>
        private static bool CanBuyMoreInstrumentUpgrades() {
            int totalUpgrades = 0;
            totalUpgrades += SavedUnlockedMusicians.instance.currentUpgradeGuitarist;
            totalUpgrades += SavedUnlockedMusicians.instance.currentUpgradeBassist;
            totalUpgrades += SavedUnlockedMusicians.instance.currentUpgradeVocalist;
            totalUpgrades += SavedUnlockedMusicians.instance.currentUpgradeDrummer;
            return (totalUpgrades != 16);
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so the roll is 0 to 9: 0 and 1 give the
        /// boss bundle (20%), 2 gives bats, 3 gives bubbles, 4 gives undead, 5 gives clowns, and 6
        /// to 9 give a random mix.
        /// </summary>
        public static Goal[] GetRandomGoals() {
            switch (Random.Range(0, 10)) {
                case 0:
                case 1:
                    if (CanDefeatFourthBoss()) return AllBossesGoal();
                    // A locked preset breaks out of the switch instead of returning, so it falls
                    // through to the RandomGoal call after the switch.
                    break;
                case 2:
                    if (CanDefeatBat()) return BatDefenseGoal();
                    break;
                case 3:
                    // Bubble popping has no unlock check, so a roll of 3 always yields this
                    // single-goal set.
                    return BubblePopperGoal();
                case 4:
                    if (CanDefeatUndead()) return UndeadGoal();
                    break;
                case 5:
                    if (CanDefeatClown()) return ClownGoal();
                    break;
                default:
                    return RandomGoal();
            }
            return RandomGoal();
        }

        private static Goal[] RandomGoal() {
            // Yields 1 or 2, since the upper bound is exclusive.
            int amount = Random.Range(1, 3);
            Goal[] goalsArray = new Goal[amount];
            // The index advances only when a slot is filled, so duplicate draws, locked types and
            // types that match no branch below all make the loop draw again.
            for (int i = 0; i < amount;) {
                // Gets a random type from all possible ones
                GoalType goalType = Goal.GetRandomType();

                // Verify same Type of Goal in echelon
                    if (GoalAlreadyInCollection(goalType, goalsArray, i)) {
                        // Skipping duplicates keeps each goal type at most once per set.
                        continue;
                    }
                    else if (goalType == GoalType.BuyUpgrade && CanBuyMoreInstrumentUpgrades()) {
                        goalsArray[i++] = new Goal(goalType, 1);
                    }
                    else if (goalType == GoalType.KillFirstBoss && CanDefeatFirstBoss()) {
                        goalsArray[i++] = new Goal(goalType, 1);
                    }
                    else if (goalType == GoalType.KillSecondBoss && CanDefeatSecondBoss()) {
                        goalsArray[i++] = new Goal(goalType, 1);
                    }
                    else if (goalType == GoalType.KillThirdBoss && CanDefeatThirdBoss()) {
                        goalsArray[i++] = new Goal(goalType, 1);
                    }
                    else if (goalType == GoalType.KillFourthBoss && CanDefeatFourthBoss()) {
                        goalsArray[i++] = new Goal(goalType, 1);
                    }
                    else if (goalType == GoalType.KillTramp && CanDefeatFourthBoss()) {
                        goalsArray[i++] = new Goal(goalType, 1);
                    }
                    else if (goalType == GoalType.StunBatWithDrummerProjectile && CanDefeatBat()) {
                        // Target is 1 to 5 stuns.
                        goalsArray[i++] = new Goal(goalType, 1 * Random.Range(1, 6));
                    }
                    else if (goalType == GoalType.KillEnemies) {
                        // No unlock check; target is 40 to 90 kills in steps of 10.
                        goalsArray[i++] = new Goal(goalType, 40 + Random.Range(0, 6) * 10);
                    }
                    else if (goalType == GoalType.KillClowns && CanDefeatClown()) {
                        // Target is 4 or 6.
                        goalsArray[i++] = new Goal(goalType, 4 + Random.Range(0, 2) * 2);
                    }
                    else if (goalType == GoalType.KillUndead && CanDefeatUndead()) {
                        // The multiplier starts at 1, so the target is 50 to 90, never 40.
                        goalsArray[i++] = new Goal(goalType, 40 + Random.Range(1, 6) * 10);
                    }
                    else if (goalType == GoalType.PopBubbles) {
                        // Target is 40, 45 or 50.
                        goalsArray[i++] = new Goal(goalType, 40 + Random.Range(0, 3) * 5);
                    }
                    else if (goalType == GoalType.GainAccuracy) {
                        // Target is 1 or 2.
                        goalsArray[i++] = new Goal(goalType, 1 * Random.Range(1, 3));
                    }
                    else if (goalType == GoalType.ItsATrap) {
                        goalsArray[i++] = new Goal(goalType, 1);
                    }
                    else if (goalType == GoalType.WinStages) {
                        // Target is 7 or 9 wins.
                        goalsArray[i++] = new Goal(goalType, 5 + Random.Range(1, 3) * 2);
                    }
                    else if (goalType == GoalType.DeflectThrowables) {
                        // Target is 6, 8 or 10.
                        goalsArray[i++] = new Goal(goalType, 4 + Random.Range(1, 4) * 2);
                    }
                    else if (goalType == GoalType.StunWithDrummer && HasDrummer()) {
                        // Target is 30 to 45 in steps of 5, for example 20 + 3 * 5 = 35.
                        goalsArray[i++] = new Goal(goalType, 20 + Random.Range(2, 6) * 5);
                    }
                    else if (goalType == GoalType.WinStagesInARow) {
                        // Target is 5, 10, 15 or 20.
                        goalsArray[i++] = new Goal(goalType, 5 * Random.Range(1, 5));
                    }
            }
            return goalsArray;
        }

        /// <summary>
        /// Compares only slots below maxIndex, because those are the only ones RandomGoal has
        /// filled so far.
        /// </summary>
        private static bool GoalAlreadyInCollection(GoalType type, Goal[] goalsCollection, int maxIndex) {
            for (int i = 0; i < maxIndex;) {
                if (goalsCollection[i].type == type) {
                    return true;
                }
                i++;
            }
            return false;
        }

        private static Goal[] BubblePopperGoal() {
            Goal[] goalsArray = new Goal[1];
            // Target is 15 to 35 in steps of 5, lower than the 40 to 50 that RandomGoal sets for
            // the same goal type.
            goalsArray[0] = new Goal(GoalType.PopBubbles, 15 + Random.Range(0, 5) * 5);
            return goalsArray;
        }

        private static Goal[] UndeadGoal() {
            Goal[] goalsArray = new Goal[1];
            // Target is 40, 50 or 60.
            goalsArray[0] = new Goal(GoalType.KillUndead, 40 + Random.Range(0, 3) * 10);
            return goalsArray;
        }

        private static Goal[] BatSlayerGoal() {
            Goal[] goalsArray = new Goal[1];
            // Target is 30, 40 or 50.
            goalsArray[0] = new Goal(GoalType.KillBats, 30 + Random.Range(0, 3) * 10);
            return goalsArray;
        }

        private static Goal[] BatDefenseGoal() {
            Goal[] goalsArray = new Goal[1];
            goalsArray[0] = new Goal(GoalType.StunBatWithDrummerProjectile, 10);
            return goalsArray;
        }

        private static Goal[] ClownGoal() {
            Goal[] goalsArray = new Goal[1];
            goalsArray[0] = new Goal(GoalType.KillClowns, 20);
            return goalsArray;
        }

        /// <summary>
        /// Returns all four boss kills together, each with a target of 1; GetRandomGoals offers it
        /// only once the fourth boss is reachable.
        /// </summary>
        private static Goal[] AllBossesGoal() {
            Goal[] goalsArray = new Goal[4];
            goalsArray[0] = new Goal(GoalType.KillFirstBoss, 1);
            goalsArray[1] = new Goal(GoalType.KillSecondBoss, 1);
            goalsArray[2] = new Goal(GoalType.KillThirdBoss, 1);
            goalsArray[3] = new Goal(GoalType.KillFourthBoss, 1);
            return goalsArray;
        }

    }
}
