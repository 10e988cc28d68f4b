/*
 * Backs one upgrade button for one musician ability, chosen in the inspector by abilityKey and
 * keyUpgradeCost. On enable it gets the price step from GamePrefs and shows the current price from
 * SavedCosts and the current value from SavedFactors. BuyMusicianUpgrade checks the cooldown and
 * affordability first. It then spends money, raises the stored price by the step, adds a fixed
 * bonus to the ability and saves both through PlayerProgress. Finally it refreshes the money
 * display and records the upgrade time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuitaristUpgradeManager : MonoBehaviour
{
    #region Constants
    
    /// <summary>
    /// Valid values for keyUpgradeCost; abilityKey uses the ability names below, and "ATTACK
    /// DAMAGE" is written inline.
    /// </summary>
    const string DOUBLE_SHOT_COST = "COST DOUBLE SHOT CHANCE";
    const string RECOIL_COST = "COST RECOIL POWER";
    const string CRITICAL_COST = "COST CRITICAL CHANCE";
    const string ATTACK_DAMAGE_COST = "COST ATTACK DAMAGE";

    const string DOUBLE_SHOT_CHANCE = "DOUBLE SHOT CHANCE";
    const string RECOIL_POWER = "RECOIL POWER";
    const string CRITICAL_CHANCE = "CRITICAL CHANCE";
    
    #endregion
    
    #region Fields 

    /// <summary>
    /// Must be a name GamePrefs.CalculateCost knows; otherwise costInterval is 0 and the price
    /// never rises.
    /// </summary>
    [SerializeField]
    private string abilityKey;

    /// <summary>
    /// Must equal one of the COST constants; otherwise GetMusicianIntProperty gives 0 and no price
    /// is saved.
    /// </summary>
    [SerializeField]
    private string keyUpgradeCost;

    [SerializeField]
    private Text actualCostText;

    [SerializeField]
    private Text actualBonusText;

    [SerializeField]
    private UpgradeCooldown upgradeCooldown;

	private GuideScreenManager guideScreenManager;
    private int actualUpgradeCost;
	/// <summary>
	/// Same amounts as the GamePrefs bonus constants, kept as separate copies.
	/// </summary>
	private int damageBonus = 1;
	private float criticalBonus = 3;
	private float recoilBonus = 0.1f;
	private float doubleShotBonus = 3;
	/// <summary>
	/// How much the price rises per purchase; it is recomputed on enable and after each purchase.
	/// </summary>
	private int costInterval;
	private MapUIManager mapUIManager;
	private string keyGuitarist = "GUITARIST";
	
	#endregion

	#region Unity callbacks

	void Start()
	{
		mapUIManager = FindObjectOfType<MapUIManager>();
		guideScreenManager = FindObjectOfType<GuideScreenManager>();
	}

	void OnEnable()
	{
		costInterval = GamePrefs.CalculateCost(abilityKey);
		SetAbilitiesUI();
	}
	
	#endregion
	
	#region Methods
    
	public void SetAbilitiesUI()
	{
		// For example, a stored price of 600 shows as "600 $".
		actualCostText.text = GetMusicianIntProperty(keyUpgradeCost) + " $";

		// Set actual cuantity of ability
		if (abilityKey == "ATTACK DAMAGE")
		{
			// An unrecognized abilityKey falls through every branch and leaves the text unchanged.
			actualBonusText.text = GetMusicianFloatProperty(abilityKey).ToString();
		}
		else if (abilityKey == RECOIL_POWER)
		{
			actualBonusText.text = GetMusicianFloatProperty(abilityKey).ToString();
		}
		else if (abilityKey == CRITICAL_CHANCE)
		{
			actualBonusText.text = GetMusicianFloatProperty(abilityKey).ToString();
		}
		else if (abilityKey == DOUBLE_SHOT_CHANCE)
		{
			actualBonusText.text = GetMusicianFloatProperty(abilityKey).ToString();
		}
	}
	
	/// <summary>
	/// Maps a cost key to its SavedCosts field; an unknown key gives 0.
	/// </summary>
	private int GetMusicianIntProperty(string key)
	{
		if (key == DOUBLE_SHOT_COST)
		{
			return SavedCosts.instance.doubleShotCurrentcost;
		}
		else if (key == RECOIL_COST)
		{
			return SavedCosts.instance.recoilPowerCurrentcost;
		}
		else if (key == CRITICAL_COST)
		{
			return SavedCosts.instance.criticalChanceCurrentcost;
		}
		else if (key == ATTACK_DAMAGE_COST)
		{
			return SavedCosts.instance.attackDamageCurrentcost;
		}
		return 0;
	}
	
	private float GetMusicianFloatProperty(string key)
	{
		if (key == DOUBLE_SHOT_CHANCE)
		{
			return SavedFactors.instance.doubleShotChance;
		}
		if (key == RECOIL_POWER)
		{
			return SavedFactors.instance.recoilPower;
		}
		if (key == CRITICAL_CHANCE)
		{
			return SavedFactors.instance.criticalChance;
		}
		if (key == "ATTACK DAMAGE")
		{
			// attackDamage is an int in SavedFactors and is widened to float here.
			return SavedFactors.instance.attackDamage;
		}
		return 0;
	}

	public void BuyMusicianUpgrade()
	{
        // Cooldown is checked before affordability, so a purchase on cooldown never reaches the
        // money check.
        if (upgradeCooldown.UpgradeNotOnCooldown())
        {
			actualUpgradeCost = GetMusicianIntProperty(keyUpgradeCost);
		
			if (MoneyManager.CanAfford(actualUpgradeCost))
			{
				SoundManager.instance.PlaySoundBuy();
				// UpdateMoney must run after actualUpgradeCost is set above, because it charges
				// that amount and then raises it.
				UpdateMoney();
				UpdateAbility();
				mapUIManager.UpdateMoneyUI();
				costInterval = GamePrefs.CalculateCost(abilityKey);
                upgradeCooldown.SaveLastUpgradeTime();
				// While the highest unlocked level is 6 or lower, the start button's canvas is
				// drawn on top through overrideSorting.
				if (SavedGameProgress.instance.maxUnlockedLevel <= 6) {
					guideScreenManager.startGameButton.GetComponent<Canvas>().overrideSorting = true;
				}
			}
		}
	}
	
    
    /// <summary>
    /// This is where the cost is saved 
    /// </summary>
	private void UpdateMoney()
	{
		MoneyManager.SpendMoney(actualUpgradeCost, abilityKey);
		// With attack damage, price 600 and step 600, the stored price becomes 1200.
		actualUpgradeCost += costInterval;

        // Separate checks, but at most one can match because the keys differ.
        if (keyUpgradeCost == CRITICAL_COST)
        {
            SavedCosts.instance.criticalChanceCurrentcost = actualUpgradeCost;
        }
        if (keyUpgradeCost == ATTACK_DAMAGE_COST)
        {
            SavedCosts.instance.attackDamageCurrentcost = actualUpgradeCost;
        }
        if (keyUpgradeCost == DOUBLE_SHOT_COST)
        {
            SavedCosts.instance.doubleShotCurrentcost = actualUpgradeCost;
        }
        if (keyUpgradeCost == RECOIL_COST)
        {
            SavedCosts.instance.recoilPowerCurrentcost = actualUpgradeCost;
        }

        PlayerProgress.SaveCosts();

		actualCostText.text = actualUpgradeCost + " $";
	}

	private void UpdateAbility()
	{
		if (abilityKey == "ATTACK DAMAGE")
		{
			// Integer path, so it is shown as a whole number; the float abilities below show one
			// decimal.
			int DamageMusician = SavedFactors.instance.attackDamage;
			DamageMusician += damageBonus;
			
			SavedFactors.instance.attackDamage = DamageMusician;
			
			actualBonusText.text = DamageMusician.ToString("0");
			actualBonusText.GetComponent<Animator>().SetTrigger("TextBuy");
		}
		else if (abilityKey == RECOIL_POWER)
		{
			float recoildPower = GetMusicianFloatProperty(abilityKey);
			// For example, recoil 0.3 + 0.1 is shown as "0.4".
			recoildPower += recoilBonus;
			
			SavedFactors.instance.recoilPower = recoildPower;
			
			actualBonusText.text = recoildPower.ToString("0.0");
			actualBonusText.GetComponent<Animator>().SetTrigger("TextBuy");
		}
		else if (abilityKey == CRITICAL_CHANCE)
		{
			float criticalChance = GetMusicianFloatProperty(abilityKey);
			criticalChance += criticalBonus;
			
			SavedFactors.instance.criticalChance = criticalChance;
			
			actualBonusText.text = criticalChance.ToString("0.0");
			actualBonusText.GetComponent<Animator>().SetTrigger("TextBuy");
		}
		else if (abilityKey == DOUBLE_SHOT_CHANCE)
		{
			float doubleShotChance = GetMusicianFloatProperty(abilityKey);
			doubleShotChance += doubleShotBonus;
			
			SavedFactors.instance.doubleShotChance = doubleShotChance;
			
			actualBonusText.text = doubleShotChance.ToString("0.0");
			actualBonusText.GetComponent<Animator>().SetTrigger("TextBuy");
		}

        // Runs even when no branch matched.
        PlayerProgress.SaveFactors();
	}
	
	#endregion
}
