/*
 * Saved contract goals and rewards, with their fulfilled and claimed flags and a day number,
 * loaded from the contracts file on first use.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SavedContracts
{
    public static SavedContracts instance;

    public int savedDay;
    public bool areFullfilled;
    public bool areRewardsClaimed;

    public List<Contracts.Goal> savedGoals = new List<Contracts.Goal>();
    public List<Contracts.Reward> savedRewards = new List<Contracts.Reward>();

    static SavedContracts()
    {
        instance = new SavedContracts();
        PlayerProgress.LoadContracts();
    }

    /// <summary>
    /// One empty list is enough to count as not set up.
    /// </summary>
    public bool AreInitialized()
    {
        return savedGoals.Count != 0 && savedRewards.Count != 0;
    }
}
