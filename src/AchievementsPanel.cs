/*
 * Keeps the achievement list ordered by state. On Start each achievement refreshes its progress,
 * then RearrangeAchievements reassigns the entries' local y positions: claimable entries first,
 * unfinished ones next, fully received ones last; x and z are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsPanel : MonoBehaviour
{
    [SerializeField] public Achievement[] achievements;

    private void Start()
    {
        foreach (var currentAchievement in achievements) currentAchievement.UpdateProgress();

        RearrangeAchievements();
    }


    //Method that re-arrange achievements if achievements are changed their state
    public void RearrangeAchievements()
    {
        // CanBeClaimed is tested before IsFullyReceived, so an entry true for both joins the first
        // group; each group keeps array order.
        var claimableAchievements = new List<int>();
        var unfinishedAchievements = new List<int>();
        var fullyCompletedAchievements = new List<int>();
        var cacheHeights = new float[achievements.Length];

        for (var i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].CanBeClaimed())
                claimableAchievements.Add(i);
            else if (achievements[i].IsFullyReceived())
                fullyCompletedAchievements.Add(i);
            else
                unfinishedAchievements.Add(i);

            // The y values are cached before anything moves and used as slots, handed out in order
            // of the concatenated groups.
            cacheHeights[i] = achievements[i].transform.localPosition.y;
        }

        // Example: entries at y 0, -100 and -200 where only the third is claimable: the third gets
        // 0, the first -100, the second -200.
        for (var i = 0; i < claimableAchievements.Count; i++)
            achievements[claimableAchievements[i]].transform.localPosition = new Vector3(
                achievements[claimableAchievements[i]].transform.localPosition.x,
                cacheHeights[i],
                achievements[claimableAchievements[i]].transform.localPosition.z);
        for (var i = 0; i < unfinishedAchievements.Count; i++)
            achievements[unfinishedAchievements[i]].transform.localPosition = new Vector3(
                achievements[unfinishedAchievements[i]].transform.localPosition.x,
                cacheHeights[claimableAchievements.Count + i],
                achievements[unfinishedAchievements[i]].transform.localPosition.z);
        for (var i = 0; i < fullyCompletedAchievements.Count; i++)
            achievements[fullyCompletedAchievements[i]].transform.localPosition = new Vector3(
                achievements[fullyCompletedAchievements[i]].transform.localPosition.x,
                cacheHeights[claimableAchievements.Count + unfinishedAchievements.Count + i],
                achievements[fullyCompletedAchievements[i]].transform.localPosition.z);
    }
}
