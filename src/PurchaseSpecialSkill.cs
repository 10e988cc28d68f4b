/*
 * Handles the buy button for one special skill configured in the inspector. A purchase passes
 * three gates in order: enough golden records (otherwise the cost text flashes red and white), no
 * active upgrade cooldown, and for some skills a minimum band level (otherwise a notification is
 * shown). A successful buy marks the skill as owned, saves, updates the skill UI, spends the
 * records, refreshes the map UI, restarts the upgrade cooldown and advances achievements.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseSpecialSkill : MonoBehaviour
{
    [SerializeField] private Text costText;
    [SerializeField] private SkillUIManager skillUIManager;
    [SerializeField] private int costOfSkill;
    [SerializeField] private SkillsContainer.SkillsID skillType;

    /// <summary>
    /// Minimum band levels per skill; firstExpLevelToUpgrade5 is shared by THE_GATES and
    /// SONIC_WAVE.
    /// </summary>
    private const int firstExpLevelToUpgrade2 = 2;
    private const int firstExpLevelToUpgrade3 = 3;
    private const int firstExpLevelToUpgrade4 = 4;
    private const int firstExpLevelToUpgrade5 = 5;

    public Text CostText
    {
        get { return costText; }
        set { costText = value; }
    }

    public void PurchaseSkillButton()
    {
        if (MoneyManager.CanAffordGoldenRecords(costOfSkill))
        {
            TryToBuySkill();
        }
        else
        {
            CostText.gameObject.GetOrAddComponent<ColorPingPong>().Go(Color.red, Color.white, 4f, 0.04f, 0.03f);
        }
    }

    private void TryToBuySkill()
    {
        if (FindObjectOfType<UpgradeCooldown>().UpgradeNotOnCooldown())
        {
            BuySkillsDependsOnBandExp(skillType);
        }
    }
    
    /// <summary>
    /// NACHOS, THUNDER_CLOUD and any unlisted skill are bought without a level check. AUTOGRAPHER
    /// needs band level 2, YAMATO 3, PENTAGRAM 4, and THE_GATES and SONIC_WAVE 5. For example, band
    /// level 3 can buy YAMATO but gets the too-low notification for PENTAGRAM.
    /// </summary>
    private void BuySkillsDependsOnBandExp(SkillsContainer.SkillsID skillType)
    {
        switch (skillType)
        {
            case SkillsContainer.SkillsID.NACHOS:
                BuySkill();
                break;
            case SkillsContainer.SkillsID.THUNDER_CLOUD:
                BuySkill();
                break;
            case SkillsContainer.SkillsID.AUTOGRAPHER:
                if (SavedPlayerVariables.instance.bandLevel >= firstExpLevelToUpgrade2)
                {
                    BuySkill();
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }
                break;
            case SkillsContainer.SkillsID.YAMATO:
                if (SavedPlayerVariables.instance.bandLevel >= firstExpLevelToUpgrade3)
                {
                    BuySkill();
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }
                break;
            case SkillsContainer.SkillsID.PENTAGRAM:
                if (SavedPlayerVariables.instance.bandLevel >= firstExpLevelToUpgrade4)
                {
                    BuySkill();
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }
                break;
            case SkillsContainer.SkillsID.THE_GATES:
                if(SavedPlayerVariables.instance.bandLevel >= firstExpLevelToUpgrade5)
                {
                    BuySkill();
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }

                break;
            case SkillsContainer.SkillsID.SONIC_WAVE:
                if(SavedPlayerVariables.instance.bandLevel >= firstExpLevelToUpgrade5)
                {
                    BuySkill();
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }
                break;
            default:
                BuySkill();
                break;
        }
    }

    private void BuySkill()
    {
        SoundManager.instance.PlaySoundBuy();
        // The skill is marked owned under its enum name and saved before the records are spent.
        SavedFactors.instance.skills[skillType.ToString()] = true;
        PlayerProgress.SaveFactors();
        // The argument tells the UI whether a free equip slot remains.
        skillUIManager.SetAsBought(!SkillsContainer.instance.AreSlotsFull());
        MoneyManager.SpendGoldenRecords(costOfSkill, skillType.ToString());

        FindObjectOfType<MapUIManager>().UpdateGoldenRecordsUI();
        // Storing the time here starts the cooldown that TryToBuySkill checks on the next
        // purchase.
        FindObjectOfType<UpgradeCooldown>().SaveLastUpgradeTime();
        
        // The equip reminder only appears once the highest unlocked level is 3 or more.
        if (SavedGameProgress.instance.maxUnlockedLevel > 2)
        {
            NotificationSystem.instance.EquipSkillReminder();
        }

        UpdateAchievements(); 
    }

    private void UpdateAchievements()
    {
        Achievements.IncrementBoughtSkillsAnsMusicians(); 
        AchievementsManager.CheckBuySkillsAndMusiciansAchievement(); 
    }
}
