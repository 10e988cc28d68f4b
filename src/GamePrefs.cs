/*
 * Holds balance constants and static formulas for upgrade prices and experience. CalculateCost
 * maps an ability key to a price step. The four musician abilities add 350 to their base cost.
 * Barrier armor and scene health add five times the current saved value plus a tiered surcharge.
 * An unknown key gives 0. CalculateWinExperience pays more for beating the highest unlocked level
 * than for replaying an earlier one.
 */
using UnityEngine;

public class GamePrefs : ScriptableObject
{
	public const int money = 0;
	public const int goldenRecords = 0;

	//Cost puzzle components
    public const int costStageArmor = 500;
    public const int costStageHealth = 500;

    //Levels starting Attributes
	public const float stageHealth = 30;
	public const float stageBarriers = 0;

	public const int costAttackDamage = 250;
	public const int costCriticalChance = 200;
	public const int costDoubleShotChance = 250;
	public const int costRecoilPower = 300;

	public const int startAttackDamage = 1;
	public const float startCriticalChance = 1.5f;
	public const float startDoubleshotChance = 0.2f;
	public const float startRecoilPower = 0.0f;

	public const int damageBonus = 1;
	public const float criticalBonus = 3;
	public const float recoilBonus = 0.1f;
	public const float doubleShotBonus = 3;

    public const float experienceAfterFailure = 50.0f;
    public const float baseExperienceAfterWin = 100.0f;

	/// <summary>
	/// Shared static scratch value; every calculator overwrites it before using it.
	/// </summary>
	private static int costFactor = 0;

	public static int CalculateCost(string abilityKey)
	{
		// Keys must match exactly, including spaces and case; GuitaristUpgradeManager passes its
		// abilityKey here.
		switch (abilityKey)
		{
		case "ATTACK DAMAGE":
			return CalculateAttackDamageCost();
		case "CRITICAL CHANCE":
			return CalculateCriticalChanceCost();
		case "DOUBLE SHOT CHANCE":
			return CalculateDoubleShotChanceCost();
		case "RECOIL POWER":
			return CalculateRecoilPowerCost();
		case "BARRIERS ARMOR":
			return CalculateBarriersCost();
		case "SCENE HP":
			return CalculateStageHealthsCost();
		default:
			return 0;
		}
	}

	private static int CalculateAttackDamageCost()
	{
		costFactor = (350);
        // Attack damage gives 250 + 350 = 600.
        int cost = costAttackDamage;
        cost += costFactor;

		return cost;
	}

	private static int CalculateCriticalChanceCost()
	{
		costFactor = (350);
        int cost = costCriticalChance;
        cost += costFactor;

		return cost;
	}

	private static int CalculateRecoilPowerCost()
	{
		costFactor = (350);
        int cost = costRecoilPower;
        cost += costFactor;

		return cost;
	}

	private static int CalculateDoubleShotChanceCost()
	{
		costFactor = (350);
        int cost = costDoubleShotChance;
        cost += costFactor;
		
		return cost;
	}

	private static int CalculateBarriersCost()
	{
		float barriersArmor = SavedFactors.instance.barriersArmor;
	    costFactor = 400;
	    // Tiers: below 20 gives 400, from 20 to 30 gives 550, above the stageHealth constant of 30
	    // gives 1000. For armor 25: 500 + 125 + 550 = 1175.
	    if (barriersArmor >= 20)
	    {
            costFactor = 550;
	    }
	    if (barriersArmor > stageHealth)
	    {
            costFactor = 1000;
	    }
	    int cost = costStageArmor;
		cost += (Mathf.RoundToInt(barriersArmor * 5)) + costFactor;

		return cost;
	}

	private static int CalculateStageHealthsCost ()
	{
		// This local hides the class constant stageHealth inside this method.
		float stageHealth = SavedFactors.instance.sceneHealth;
	    costFactor = 400;
	    if (stageHealth >= 20)
	    {
	        costFactor = 800;
	    }
	    // Tiers: below 20 gives 400, from 20 to 35 gives 800, above 35 gives 1000. For health 30:
	    // 500 + 150 + 800 = 1450.
	    if (stageHealth > 35)
	    {
	        costFactor = 1000;
	    }
	    int cost = costStageHealth;
		cost += (Mathf.RoundToInt(stageHealth * 5)) + costFactor;

		return cost;
	}

    public static float CalculateWinExperience()
    {
        int currentlevel = Data.instance.CurrentPlayedLevel;
        int maxUnlockedLevel = SavedGameProgress.instance.maxUnlockedLevel;

        float factor = 1.1f;
        float experience;
        // At level 5 as the highest unlocked level: (100 + 100) × 1.1 = 220; replaying level 5
        // otherwise: (10 + 25) × 1.1 = 38.5.
        if (maxUnlockedLevel == currentlevel)
        {
            experience = (20 * currentlevel) + baseExperienceAfterWin;
        }
        else
        {
            experience = 10 + (currentlevel * 5);
        }

        return experience * factor;
    }
}
