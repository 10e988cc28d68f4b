/*
 * Current upgrade prices and last upgrade time, in one static instance loaded from the costs file
 * on first use; a fresh object has zero prices.
 */
using System;

[Serializable]
public class SavedCosts
{
    public static SavedCosts instance;
    public int doubleShotCurrentcost;
    public int recoilPowerCurrentcost;
    public int criticalChanceCurrentcost;
    public int attackDamageCurrentcost;
    public int barriersCurrentCost;
    public int stageHelathCurrentCost;
    public DateTime lastUpgradeDateAndTime;

    static SavedCosts()
    {
        instance = new SavedCosts();
        PlayerProgress.LoadCosts();
    }
}
