/*
 * Fills the contract panel's texts: the goal list, the reward amounts with their icons, and a
 * countdown to the next 8-hour boundary. ContractsPanel calls the two Update methods. The
 * countdown restarts on every enable and refreshes once a minute.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Contracts
{
	public class ContractsTextManager : MonoBehaviour
    {
        [SerializeField]
        private Text text_goals;

        [SerializeField]
        private Text text_dueHour;

        [SerializeField]
        private Text text_moneyReward;

        [SerializeField]
        private Text text_goldenRecordsReward;

        [SerializeField]
        private Text text_experienceReward;

        [SerializeField]
        private Image goldenRecordsIcon;

        [SerializeField]
        private Image experienceIcon;


        private void OnEnable()
        {
            StartCoroutine(UpdateTextDueDate());
        }

        private System.Collections.IEnumerator UpdateTextDueDate()
        {
            WaitForSeconds updateIntervalDelay = new WaitForSeconds(60f);

            // Unity stops coroutines when the object is disabled. OnEnable then starts a fresh
            // loop.
            while (gameObject.activeSelf)
            {
                System.DateTime now = System.DateTime.Now;
                int targetHour = (now.Hour < 8 ? 8 : now.Hour < 16 ? 16 : 24);

                // Worked example at 13:20: the target is 16, minutes = 40, and hours = 16 - 13 - 1
                // = 2, giving "2h 40min". At 13:00 the result is "3h 0min".
                int minute = (60 - now.Minute) % 60;
                int hour = targetHour - now.Hour - (now.Minute == 0 ? 0 : 1);

                text_dueHour.text = hour + "h " + minute + "min";

                yield return updateIntervalDelay;
            }
        }

        public void UpdateGoalsText(Goal[] goals)
        {
            text_goals.text = Goal.ToFormattedList(goals);
        }

        public void UpdateRewardsText(Reward[] rewards)
        {
            // The first reward is always displayed as the money amount, whatever its type. An
            // empty array makes this index throw.
            text_moneyReward.text = rewards[0].Award.ToString() + " $";

            // Breaks on the first GoldenRecords reward. Any earlier non-matching rewards only hide
            // the text and icon, so they end up hidden only if no match exists.
            foreach (Reward reward in rewards)
            {
                if (reward.type == RewardType.GoldenRecords)
                {
                    text_goldenRecordsReward.enabled = true;
                    goldenRecordsIcon.enabled = true;
                    text_goldenRecordsReward.text = "x " + reward.Award.ToString();
                    break;
                }

                else
                {
                    text_goldenRecordsReward.enabled = false;
                    goldenRecordsIcon.enabled = false;
                }
            }
			
            // Same first-match rule as above, applied to the experience reward.
            foreach (Reward reward in rewards)
            {
                if (reward.type == RewardType.Experience)
                {
                    text_experienceReward.enabled = true;
                    experienceIcon.enabled = true;
                    text_experienceReward.text = reward.Award.ToString();
                    break;
                }

				else
                {
                    text_experienceReward.enabled = false;
                    experienceIcon.enabled = false;
                }
            }
        }
    }
}
