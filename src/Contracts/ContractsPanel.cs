/*
 * Runs the contract panel: it shows the current goals and rewards through the child
 * ContractsTextManager, checks whether the contract has failed, and pays out rewards when the
 * claim button is pressed. Awake starts a check every 4 seconds while the contract is unfulfilled.
 * OnEnable resets the completed and failed panels and computes thisSessionDueHour, which the
 * failure check reads. Claiming adds each reward to SavedPlayerVariables, may raise the band level
 * with a random prize, marks the rewards claimed and saves both progress and contracts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Contracts
{
	public class ContractsPanel : MonoBehaviour
	{
		/// <summary>
		/// The declaration order matters: IncrementBandLevelPrizeChooser draws a random index and
		/// casts it to this enum.
		/// </summary>
		private enum PrizeType { Money, GoldenRecords, Diamonds }


		[SerializeField]
		private GameObject panelCompleted;
		[SerializeField]
		private GameObject panelFailed;
		[SerializeField]
		private Animator completedAnimation;
		[SerializeField]
		private Animator failedAnimation;
		[SerializeField]
		private Button claimButton;
		[SerializeField]
		private Image contractArrow;
		[SerializeField]
		private Image bandLevelIncrementInfo;

		[SerializeField]
		private Sprite goldenRecordsRewardImage;
		[SerializeField]
		private Sprite moneyRewardImage;
		[SerializeField]
		private Sprite diamondsRewardImage;

		/// <summary>
		/// Taken from the children in Awake. It receives the goal and reward data in
		/// UpdateGoalsAndRewards.
		/// </summary>
		private ContractsTextManager textManager;
		/// <summary>
		/// End of the current 8-hour slot (8, 16 or 24), set on each OnEnable. GoalFailedPredicate
		/// compares it with the current hour.
		/// </summary>
		private int thisSessionDueHour;


		private void Awake()
		{
			textManager = GetComponentInChildren<ContractsTextManager>();
			if (!ContractsManager.instance.areFullfilled)
				StartCoroutine(ContractFailedChecking());
		}

		/// <summary>
		/// Loops for the life of the component, checking once immediately and then every 4 seconds.
		/// The single WaitForSeconds instance is reused on each pass.
		/// </summary>
		private System.Collections.IEnumerator ContractFailedChecking()
		{
            WaitForSeconds contractFailedCheckingDelay = new WaitForSeconds(4f);

            while (true)
			{
				CheckIfGoalIsFailed();
				yield return contractFailedCheckingDelay;
			}
		}

		private void OnEnable()
		{
			CheckIfGoalIsFailed();
			// The completed panel is shown exactly when the rewards have already been claimed. The
			// button works only for a fulfilled contract whose rewards are unclaimed.
			panelCompleted.SetActive(SavedContracts.instance.areRewardsClaimed);
			claimButton.interactable = ContractsManager.instance.areFullfilled && !SavedContracts.instance.areRewardsClaimed;
			panelFailed.SetActive(false);
			UpdateGoalsAndRewards();

			// assign what hour the next contract will be due
			System.DateTime now = System.DateTime.Now;
			// For example, at 13:00 this gives 16, and at 20:00 it gives 24.
			this.thisSessionDueHour = now.Hour < 8 ? 8 :
									  now.Hour < 16 ? 16 : 24;
		}

		private void UpdateGoalsAndRewards()
		{
			textManager.UpdateGoalsText(ContractsManager.instance.currentGoals);
			textManager.UpdateRewardsText(ContractsManager.instance.currentRewards);
		}

		private void CheckIfGoalIsFailed()
		{
			System.DateTime now = System.DateTime.Now;

			if (GoalFailedPredicate(now))
			{
				panelFailed.SetActive(true);
				panelFailed.GetComponentInChildren<Animator>().SetTrigger("Failed");
				ContractsManager.instance.ClearCurrentContract();
			}
		}

		/// <summary>
		/// A due hour of 24 wraps to 0, so the hour test always passes and only the day matters.
		/// With a due hour of 16, it fails at 17:00 only when the day of the month differs from
		/// savedDay.
		/// </summary>
		private bool GoalFailedPredicate(System.DateTime now)
		{
			return (now.Hour >= this.thisSessionDueHour % 24 && now.Day != ContractsManager.instance.savedDay);
		}

		public void GetContractReward()
		{
			PlayerProgress.LoadPlayerProgress();
			// Reward types other than the three cases below fall through the switch and grant
			// nothing.
			for (int i = 0; i < ContractsManager.instance.currentRewards.Length; i++)
			{
				switch (ContractsManager.instance.currentRewards[i].type)
				{
					case RewardType.Experience:
						AddBandExperienceAndTryIncrementBandLevel(ContractsManager.instance.currentRewards[i].Award);
						break;

					case RewardType.GoldenRecords:
						SavedPlayerVariables.instance.earnedGoldenRecords += ContractsManager.instance.currentRewards[i].Award;
						break;

					case RewardType.Money:
						SavedPlayerVariables.instance.earnedMoney += ContractsManager.instance.currentRewards[i].Award;
						break;
				}
			}

			claimButton.interactable = false;
			panelCompleted.SetActive(true);
			completedAnimation.SetTrigger("Completed");
			// The claimed flag is set before saving, so the Contracts save records that the
			// rewards were claimed.
			SavedContracts.instance.areRewardsClaimed = true;
			PlayerProgress.SavePrefs(PlayerProgress.PrefsProviderFlags.PlayerProgress | PlayerProgress.PrefsProviderFlags.Contracts);
			PlayerProgress.SaveContracts();
			contractArrow.gameObject.SetActive(false);
		}

		private void AddBandExperienceAndTryIncrementBandLevel(float bandExperienceGained)
		{
			BandExperienceAgent.AddBandExperience(bandExperienceGained);
			// The total is read after the experience is added, so this reward's amount counts
			// toward reaching the maximum.
			float bandExperience = SavedPlayerVariables.instance.bandExperience;
			PlayerProgress.SavePlayerProgress();

			// If the total reaches EXPERIENCE_MAX_AMOUNT, the level rises, the info image animates
			// and a random prize is granted.
			if (bandExperience >= BandExperienceAgent.EXPERIENCE_MAX_AMOUNT)
			{
				BandExperienceAgent.instance.IncrementBandLevel();
				bandLevelIncrementInfo.gameObject.SetActive(true);
				bandLevelIncrementInfo.GetComponent<Animator>().SetTrigger("BandLevelInfo");
				IncrementBandLevelPrizeChooser();
			}
		}

		public void IncrementBandLevelPrizeChooser()
		{
			// Random.Range with int arguments excludes the upper bound, so this gives 0, 1 or 2,
			// each equally likely.
			PrizeType prizeType = (PrizeType)Random.Range(0, System.Enum.GetNames(typeof(PrizeType)).Length);

			switch (prizeType)
			{
				case PrizeType.GoldenRecords:
					bandLevelIncrementInfo.sprite = goldenRecordsRewardImage;
					MoneyManager.AddGoldenRecord(3);
					break;

				case PrizeType.Money:
					bandLevelIncrementInfo.sprite = moneyRewardImage;
					MoneyManager.AddMoney(25);
					break;

				case PrizeType.Diamonds:
					bandLevelIncrementInfo.sprite = diamondsRewardImage;
					MoneyManager.AddDiamonds(1);
					break;

				default:
					break;
			}
		}
	}
}
