/*
 * Keeps three currencies in SavedPlayerVariables.instance: Get methods read them, and each Add and
 * Spend method writes the new balance and saves progress at once. Spending money or golden records
 * also raises the achievement spent totals and runs their checks. The CanAfford methods compare a
 * cost with a balance and show a notification when it falls short, and BonusFinishLevel grants a
 * fixed reward and reports it to the UI manager from GameSetting.
 */
using UnityEngine;

public static class MoneyManager
{
    private static GameUIManager uiManager;

    #region Golden Records

    public static void AddGoldenRecord(int amount)
    {
        // The balance is read, changed and written back, then saved; a negative amount lowers it.
        int amountHolder = GetCurrentGoldenRecords();
        amountHolder += amount;
        SavedPlayerVariables.instance.earnedGoldenRecords = amountHolder;
        PlayerProgress.SavePlayerProgress();
    }

    public static void SpendGoldenRecords(int amount, string skillName)
    {
        // Nothing here compares amount with the balance, so spending 5 from 3 stores -2;
        // CanAffordGoldenRecords is where that comparison is made. The achievement total grows
        // only after the new balance is saved.
        int amountHolder = GetCurrentGoldenRecords();
        amountHolder -= amount;
        SavedPlayerVariables.instance.earnedGoldenRecords = amountHolder;
        PlayerProgress.SavePlayerProgress();

        Achievements.IncrementSpentGoldenRecords(amount);
        AchievementsManager.CheckSpentGoldenRecordsAchievement();
    }

    public static int GetCurrentGoldenRecords()
    {
        return SavedPlayerVariables.instance.earnedGoldenRecords;
    }

    public static int GetSpentGoldenRecords()
    {
        return SavedAchievements.instance.goldenRecordsSpent;
    }

    #endregion

    #region Diamonds

    public static void AddDiamonds(int amonut)
    {
        int amountHolder = GetCurrentDiamonds();
        amountHolder += amonut;
        SavedPlayerVariables.instance.earnedDiamonds = amountHolder;
        PlayerProgress.SavePlayerProgress();
    }

    public static void SpendDiamonds(int amount)
    {
        int amountHolder = GetCurrentDiamonds();
        amountHolder -= amount;
        SavedPlayerVariables.instance.earnedDiamonds = amountHolder;
        PlayerProgress.SavePlayerProgress();
    }

    public static int GetCurrentDiamonds()
    {
        return SavedPlayerVariables.instance.earnedDiamonds;
    }
    #endregion

    #region MONEY
    public static void AddMoney(int amount)
    {
        // Money is stored as a float while amounts arrive as ints, so a balance of 150.5 plus 100
        // becomes 250.5.
        float amountHolder = GetCurrentMoney();
        amountHolder += amount;
        SavedPlayerVariables.instance.earnedMoney = amountHolder;
        PlayerProgress.SavePlayerProgress();
    }

    public static void SpendMoney(int amount, string itemName)
    {
        float amountHolder = GetCurrentMoney();
        amountHolder -= amount;
        SavedPlayerVariables.instance.earnedMoney = amountHolder;
        PlayerProgress.SavePlayerProgress();

        // The spent total grows by the full amount, then the money achievement check runs.
        Achievements.IncrementSpentMoney(amount);
        AchievementsManager.ChceckSpentMoneyAchievement();
    }

    public static float GetCurrentMoney()
    {
        return SavedPlayerVariables.instance.earnedMoney;
    }

    /// <summary>
    /// A false result also shows the no-money notification, so calling this just to test a price
    /// still shows that message to the player.
    /// </summary>
    public static bool CanAfford(int cost)
    {
        if (GetCurrentMoney() >= cost)
        {
            return true;
        }
        else
        {
            NotificationSystem.instance.NoMoneyMessage();
            return false;
        }
    }
    #endregion

    public static bool CanAffordGoldenRecords(int cost)
    {
        if (GetCurrentGoldenRecords() >= cost)
        {
            return true;
        }
        else
        {
            NotificationSystem.instance.NoGoldenRecordsMessage();
            return false;
        }
    }

    #region Bonuses

    [Header("Bonuses for finished level")]
    [SerializeField] private static int moneyBonus = 100;
    [SerializeField] private static int goldenRecordsBonus = 2;

    public static void BonusFinishLevel()
    {
        AddBonuses(moneyBonus, goldenRecordsBonus);
    }

    /// <summary>
    /// Each Add call saves progress on its own, so one bonus writes progress twice before the UI
    /// update.
    /// </summary>
    private static void AddBonuses(int moneyBonus, int goldenRecordBonus)
    {
        AddMoney(moneyBonus);
        AddGoldenRecord(goldenRecordsBonus);
        UpdateBonusesUI(moneyBonus, goldenRecordsBonus);
    }

    private static void UpdateBonusesUI(int moneyBonus, int goldenRecordBonus)
    {
        uiManager = GameSetting.referenceUIManager;
        uiManager.UpdateMoneyBonus(moneyBonus);
        uiManager.UpdateGoldenRecordsBonus(goldenRecordBonus);
    }
    #endregion
}
