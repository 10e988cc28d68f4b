/*
 * Keeps the player's current contract, a set of goals and rewards, in a singleton that is created
 * on first access and kept across scenes. The instance is filled from SavedContracts when they are
 * initialized. Otherwise it gets new random goals and rewards, which are written to SavedContracts
 * first and then copied into the instance. IncrementGoal and ResetGoal change a goal by its type.
 * When every goal is fulfilled, the contract is marked fulfilled and saved, and a notification is
 * either shown or deferred. GiveRewards pays each reward and clears the fulfilled flag, and
 * contracts are saved again when the manager is destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Contracts
{
    public class ContractsManager : MonoBehaviour {

        /// <summary>
        /// Day of the month, 1 to 31, taken from DateTime.Now.Day when contracts were generated.
        /// </summary>
        public int savedDay;

        private const int rewards_money = 250;
        private const int rewards_experience = 250;
        private const int rewards_goldenRecords = 5;

        #region singleton

        /// <summary>
        /// Set instead of starting the notification when all goals complete with showManager false;
        /// CheckForUpdates only clears it.
        /// </summary>
        static bool managerWaitingForMapScene;

        private static ContractsManager internalInstance;

        public bool areFullfilled;
        public Goal[] currentGoals;

        public bool areRewardsClaimed;
        public Reward[] currentRewards;

        public static ContractsManager instance
        {
            get
            {
                // The object is created and kept across scene loads before any saved data is read,
                // so GenerateNewContracts below finds internalInstance already set and does not
                // create a second object.
                if (internalInstance == null)
                {
                    GameObject contractsManagerObject = new GameObject("Contracts Manager");
                    internalInstance = contractsManagerObject.AddComponent<ContractsManager>();
                    DontDestroyOnLoad(contractsManagerObject);
                    
                    if (SavedContracts.instance.AreInitialized())
                    {
                        internalInstance.currentGoals = SavedContracts.instance.savedGoals.ToArray();
                        internalInstance.currentRewards = SavedContracts.instance.savedRewards.ToArray();
                        internalInstance.savedDay = SavedContracts.instance.savedDay;
                        internalInstance.areFullfilled = SavedContracts.instance.areFullfilled;
                        internalInstance.areRewardsClaimed = SavedContracts.instance.areRewardsClaimed;
                    }
                    else
                    {
                        GenerateNewContracts();
                    }
                }
                
                return internalInstance;
            }
        }

        public static void GenerateNewContracts()
        {
            // When called directly, this creates the manager object itself if none exists yet;
            // when called from the instance getter, internalInstance is already assigned.
            if (internalInstance == null)
            {
                GameObject ContractsManagerObject = new GameObject("Contracts Manager");
                internalInstance = ContractsManagerObject.AddComponent<ContractsManager>();
                DontDestroyOnLoad(ContractsManagerObject);
            }

            // The saved lists are replaced first and the arrays are copied from them, so both
            // start with the same new goals and rewards; both flags restart at false.
            SavedContracts.instance.savedGoals = new List<Goal>(GoalsCreatorHelper.GetRandomGoals());
            SavedContracts.instance.savedRewards = new List<Reward>(GetRandomRewards());
            SavedContracts.instance.savedDay = DateTime.Now.Day;
            SavedContracts.instance.areFullfilled = false;
            SavedContracts.instance.areRewardsClaimed = false;

            internalInstance.currentGoals = SavedContracts.instance.savedGoals.ToArray();
            internalInstance.currentRewards = SavedContracts.instance.savedRewards.ToArray();
            internalInstance.savedDay = SavedContracts.instance.savedDay;
            internalInstance.areFullfilled = SavedContracts.instance.areFullfilled;
            internalInstance.areRewardsClaimed = SavedContracts.instance.areRewardsClaimed;
        }

        #endregion
        
        public void CheckForUpdates()
        {
            if (managerWaitingForMapScene)
            {
                managerWaitingForMapScene = false;
            }
        }
        
        private void OnDestroy()
        {
            PlayerProgress.SaveContracts();
        }
        
        private void CheckAllFullfilled(bool showManager = true)
        {
            MainMenuUIManager mainMenuUIManager = FindObjectOfType<MainMenuUIManager>();
            
            foreach (Goal goal in currentGoals)
            {
                // Any unfulfilled goal ends the check with no state change.
                if (!goal.IsFullfilled()) return;
            }

            if (showManager)
            {
                StartCoroutine(NotificationSystem.instance.ShowContractsNotification());
            }
            else
            {
                managerWaitingForMapScene = true;
            }
            // The flag is saved on both paths, whether the notification was started or deferred.
            areFullfilled = true;
            SavedContracts.instance.areFullfilled = areFullfilled;
            PlayerProgress.SaveContracts();

            if (mainMenuUIManager != null)
            {
                mainMenuUIManager.CheckContractArrowActive();
            }
        }
        
        private void UpdateMapUI()
        {
            MapUIManager mapUIManager = FindObjectOfType<MapUIManager>();
            if (mapUIManager != null)
            {
                mapUIManager.UpdateMoneyUI();
                mapUIManager.UpdateGoldenRecordsUI();
                mapUIManager.UpdateDiamondsUI();
                mapUIManager.UpdateBandExperience();
                mapUIManager.UpdateBandLevel();
            }
        }

        /// <summary>
        /// Returns the index of the first goal with that type, or -1, so with two goals of one type
        /// only the first is ever incremented or reset.
        /// </summary>
        private int FindGoalInCurrentGoals(GoalType type)
        {
            int currentGoalsCount = currentGoals.Length;
            
            for (int i = 0; i < currentGoalsCount; i++)
            {
                if (currentGoals[i].type == type)
                {
                    return i;
                }
            }
            return -1;
        }
        
        public void IncrementGoal(GoalType type, bool showManager = true)
        {
            // Once the contract is fulfilled, increments are ignored until GiveRewards clears the
            // flag.
            if (areFullfilled) return;
            int goalIndex = FindGoalInCurrentGoals(type);
            if (goalIndex != -1)
            {
                currentGoals[goalIndex].IncrementFullfilled();
                if (currentGoals[goalIndex].IsFullfilled())
                {
                    // CheckAllFullfilled runs only when this increment left its goal fulfilled,
                    // and it then re-checks every goal.
                    CheckAllFullfilled(showManager);
                }
            }
        }

        public void ResetGoal(GoalType type)
        {
            if (areFullfilled) return;
            int goalIndex = FindGoalInCurrentGoals(type);
            if (goalIndex != -1)
            {
                currentGoals[goalIndex].ResetFullfilled();
            }
        }

        private static Reward[] GetRandomRewards()
        {
            List<Reward> rewardsList = new List<Reward>();
            // Random.Range on ints excludes the upper bound, so money is 250, 500 or 750. Golden
            // records come one time in three at 5, since Range(1,2) yields only 1. Experience
            // comes one time in two at 250 or 500.
            rewardsList.Add(new Reward(RewardType.Money, rewards_money * UnityEngine.Random.Range(1,4)));

            if (UnityEngine.Random.Range(0,3) == 0)
            {
                rewardsList.Add(new Reward(RewardType.GoldenRecords, rewards_goldenRecords * UnityEngine.Random.Range(1,2)));
            }
            if (UnityEngine.Random.Range(0,2) == 0)
            {
                rewardsList.Add(new Reward(RewardType.Experience, rewards_experience * UnityEngine.Random.Range(1,3)));
            }
            
            return rewardsList.ToArray();
        }

        public void GiveRewards()
        {
            // Rewards are paid in array order; a type outside the three cases throws after the
            // earlier rewards have already been paid.
            foreach (var reward in currentRewards)
            {
                switch (reward.type)
                {
                    case RewardType.GoldenRecords:
                        MoneyManager.AddGoldenRecord(reward.Award);
                        break;
                    case RewardType.Money:
                        MoneyManager.AddMoney(reward.Award);
                        break;
                    case RewardType.Experience:
                        BandExperienceAgent.AddBandExperience(reward.Award);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            
            // Only areFullfilled is cleared and saved; the goals keep their progress and
            // areRewardsClaimed is not touched here.
            areFullfilled = false;
            SavedContracts.instance.areFullfilled = false;
            PlayerProgress.SaveContracts();
        }

        public void ClearCurrentContract()
        {
            // Empties only the saved lists; currentGoals, currentRewards and the flags in memory
            // keep their values.
            SavedContracts.instance.savedGoals.Clear();
            SavedContracts.instance.savedRewards.Clear();
            PlayerProgress.SaveContracts();
        }

    }
}
