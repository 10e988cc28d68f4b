/*
 * Records the purchase of a musician's attack upgrade, with the IDs pushed in through the
 * properties before PurchaseArrow runs. The musician ID picks which current-upgrade field of
 * SavedUnlockedMusicians receives the attack ID (1 guitarist, 2 bassist, 3 drummer, 4 vocalist).
 * The musicians data is then saved and a PlayerPrefs flag marks that attack as bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButtonScript : MonoBehaviour
{
    private int arrowPurchasingID;
    private int musicianID;
    private int purchaseCost;
    #region Musicians
    /// <summary>
    /// Key suffixes; they must match the ones ShowInfoAboutChoosenUpgrade builds its lookup keys
    /// from.
    /// </summary>
    private const string GUITARIST_UPGRADE = "GUITARIST_UPGRADE";
    private const string BASSIST_UPGRADE = "BASSIST_UPGRADE";
    private const string VOCALISTS_UPGRADE = "VOCALISTS_UPGRADE";
    private const string DRUMMER_UPGRADE = "DRUMMER_UPGRADE";
    #endregion
    public int numberOfUniqueAttacks;
    [SerializeField] private Text moneyText;
    [SerializeField] private Text textAfterPurchase;
    [SerializeField] private GameObject textAfterPurchaseObject;
    public int MusicianID
    {
        get { return musicianID; }
        set { musicianID = value; }
    }

    public int PurchaseCost
    {
        get { return purchaseCost; }
        set { purchaseCost = value; }
    }

    public int ArrowPurchasingID
    {
        get { return arrowPurchasingID; }
        set { arrowPurchasingID = value; }
    }

    /// <summary>
    /// Any musician ID outside 1 to 4 saves nothing and only reaches UpdatePlayerMoney.
    /// </summary>
    public void PurchaseArrow()
    {
        if (musicianID == 1)
        {
            PurchaseGuitaristsAttacks();
        }
        else if (musicianID == 2)
        {
            PurchaseBassistsAttacks();
        }
        else if (musicianID == 3)
        {
            PurchaseDrummersAttacks();
        }
        else if (musicianID == 4)
        {
            PurchaseVocalistsAttacks();
        }

        UpdatePlayerMoney();
    }

    private void PurchaseVocalistsAttacks()
    {
        SavedUnlockedMusicians.instance.currentUpgradeVocalist = arrowPurchasingID;
        PlayerProgress.SaveMusicians();
        SetUpgradeAsBought(VOCALISTS_UPGRADE);
    }

    private void PurchaseDrummersAttacks()
    {
        SavedUnlockedMusicians.instance.currentUpgradeDrummer = arrowPurchasingID;
        PlayerProgress.SaveMusicians();
        SetUpgradeAsBought(DRUMMER_UPGRADE);
    }

    private void PurchaseGuitaristsAttacks()
    {
        SavedUnlockedMusicians.instance.currentUpgradeGuitarist = arrowPurchasingID;
        PlayerProgress.SaveMusicians();
        SetUpgradeAsBought(GUITARIST_UPGRADE);
    }

    private void PurchaseBassistsAttacks()
    {
        SavedUnlockedMusicians.instance.currentUpgradeBassist = arrowPurchasingID;
        PlayerProgress.SaveMusicians();
        SetUpgradeAsBought(BASSIST_UPGRADE);
    }

    /// <summary>
    /// The loop writes the flag only when arrowPurchasingID lies between 0 and
    /// numberOfUniqueAttacks inclusive. The key is the ID followed by the suffix, so attack 3 for
    /// the guitarist sets "3GUITARIST_UPGRADE" to 1, the same key ShowInfoAboutChoosenUpgrade
    /// reads.
    /// </summary>
    private void SetUpgradeAsBought(string nameOfUpgrade)
    {
        for (int i = 0; i <= numberOfUniqueAttacks; i++)
        {
            if (arrowPurchasingID == i)
            {
                PlayerPrefs.SetInt(arrowPurchasingID.ToString() + nameOfUpgrade, 1);
                Debug.Log("boughts; " + arrowPurchasingID.ToString() + nameOfUpgrade);
            }
        }
    }

    private void UpdatePlayerMoney()
    {
    }
}
