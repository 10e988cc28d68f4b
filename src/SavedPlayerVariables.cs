/*
 * Band experience, level and currency totals, in one static instance loaded from the player file
 * on first use.
 */
using System;

[Serializable]
public class SavedPlayerVariables
{
    public static SavedPlayerVariables instance;
    public float bandExperience;
    public int bandLevel;
    public float earnedMoney;
    public int earnedGoldenRecords;
    public int earnedDiamonds;

    static SavedPlayerVariables()
    {
        instance = new SavedPlayerVariables();
        PlayerProgress.LoadPlayerProgress();
    }

    public SavedPlayerVariables()
    {
    }
}
