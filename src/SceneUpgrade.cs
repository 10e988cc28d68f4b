/*
 * Shop entry for one stage upgrade, either scene health or barrier armor, picked by abilityKey and
 * separately by upgradeCostKey. Buy checks the upgrade cooldown and affordability. It then spends
 * the current price, raises it by 125, adds 5 to the matching factor and saves both files. Finally
 * it refreshes the texts and money display and records the upgrade time. OnEnable refreshes the
 * texts from saved data whenever the object is enabled. The price is read through upgradeCostKey
 * but the factor through abilityKey, so the two must name the same upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneUpgrade : MonoBehaviour
{
    [SerializeField]
    private string abilityKey;
    [SerializeField]
    private string upgradeCostKey;
    [SerializeField]
    private Text actualBonusText;
    [SerializeField]
    private Text costText;
    [SerializeField]
    private UpgradeCooldown upgradeCooldown;
    [SerializeField]
    private Text nextLevelText;

    MapUIManager map;

    const string sceneHpCost = "COST SCENE HP";
    const string barriersCost = "COST BARRIERS ARMOR";

    int costInterval = 125;
    int sceneHealthBonus = 5;
    int barriersArmorBonus = 5;
    int startSceneHealth = 30;

    void Start()
    {
        // Buy relies on this lookup having run.
        map = FindObjectOfType<MapUIManager>();
    }

    void OnEnable()
    {
        SetFirstSceneUpgradesUI();
    }

    public void Buy()
    {
        if (!upgradeCooldown.UpgradeNotOnCooldown()) return;

        // An upgradeCostKey matching neither constant leaves the cost at 0.
        int cost = 0;
        if (upgradeCostKey == sceneHpCost)
        {
            cost = SavedCosts.instance.stageHelathCurrentCost;
        }

        if (upgradeCostKey == barriersCost)
        {
            cost = SavedCosts.instance.barriersCurrentCost;
        }

        if (MoneyManager.CanAfford(cost))
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundBuy();
            }
            UpdateMoney(cost);
            UpdateScene();
            UpdateNextLevelText();
            map.UpdateMoneyUI();
            // Recorded only after a purchase goes through, so a refused buy does not start the
            // cooldown.
            upgradeCooldown.SaveLastUpgradeTime();
        }
    }

    void SetFirstSceneUpgradesUI()
    {
        if (abilityKey == "SCENE HP")
        {
            actualBonusText.text = SavedFactors.instance.sceneHealth.ToString();
            costText.text = SavedCosts.instance.stageHelathCurrentCost + " $";
            // Level is (health - 30) / 5 + 1 in float math; e.g. 40 shows 3, and 42 would show
            // 3.4.
            nextLevelText.text = ((SavedFactors.instance.sceneHealth - startSceneHealth) / sceneHealthBonus + 1).ToString();
        }
        else if (abilityKey == "BARRIERS ARMOR")
        {
            actualBonusText.text = SavedFactors.instance.barriersArmor.ToString();
            costText.text = SavedCosts.instance.barriersCurrentCost + " $";
            // Armor 0 shows level 1, armor 15 shows 4.
            nextLevelText.text = (SavedFactors.instance.barriersArmor / barriersArmorBonus + 1).ToString();
        }
    }

    void UpdateMoney(int cost)
    {
        MoneyManager.SpendMoney(cost, abilityKey);
       
        // Raising the local copy lets the label show the new price without rereading it; e.g.
        // paying 250 shows 375 $.
        cost += costInterval;

        if (upgradeCostKey == sceneHpCost)
        {
            SavedCosts.instance.stageHelathCurrentCost += costInterval;
        }
        else if (upgradeCostKey == barriersCost)
        {
            SavedCosts.instance.barriersCurrentCost += costInterval;
        }

        PlayerProgress.SaveCosts();

        costText.text = cost + " $";
    }

    void UpdateScene()
    {
        if (abilityKey == "SCENE HP")
        {
            float bonus = SavedFactors.instance.sceneHealth;
            bonus = bonus + sceneHealthBonus;

            SavedFactors.instance.sceneHealth = bonus;
            // Runs after the raised value is stored.
            AchievementsManager.CheckStageDefenseAchievement();

            actualBonusText.text = bonus.ToString();
            actualBonusText.GetComponent<Animator>().SetTrigger("TextBuy");
        }
        else if (abilityKey == "BARRIERS ARMOR")
        {
            float bonus = SavedFactors.instance.barriersArmor;
            bonus = bonus + barriersArmorBonus;

            SavedFactors.instance.barriersArmor = bonus;
            AchievementsManager.BarriersDefenseAchievement();

            actualBonusText.text = bonus.ToString();
            actualBonusText.GetComponent<Animator>().SetTrigger("TextBuy");
        }

        // Saved once for either branch, after the factor changes.
        PlayerProgress.SaveFactors();
    }

    void UpdateNextLevelText()
    {
        if (abilityKey == "SCENE HP")
        {
            nextLevelText.text = ((SavedFactors.instance.sceneHealth - startSceneHealth) / sceneHealthBonus + 1).ToString();
        }
        else if (abilityKey == "BARRIERS ARMOR")
        {
            nextLevelText.text = (SavedFactors.instance.barriersArmor / barriersArmorBonus + 1).ToString();
        }
    }
}
