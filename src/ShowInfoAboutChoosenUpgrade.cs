/*
 * Fills the upgrade info panel for one inspector-configured attack upgrade and decides whether its
 * purchase button is shown. showInfo writes the texts, loads the coin count and band level from
 * PlayerPrefs, then runs the requirement checks; each failed check hides the button and shows its
 * reason. When both checks pass, the shared PurchaseButtonScript receives this upgrade's musician,
 * projectile and cost. A stored bought flag then replaces the button with an already-bought
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowInfoAboutChoosenUpgrade : MonoBehaviour
{
    #region UpgradeAttributes
    [SerializeField] private string upgradeName;
    [SerializeField] private string upgradeDescription;
    [SerializeField] private int upgradePurchaseCost;
    [SerializeField] private int levelRequiredToPurchaseAttackType;
    [SerializeField] private int projectileID;
    [SerializeField] private int musicanID;
    [SerializeField] private Text upgradeTitleText;
    [SerializeField] private Text upgradeDescriptionText;
    [SerializeField] private Text youCantBuyText;
    [SerializeField] private GameObject purchaseButton;
    [SerializeField] private GameObject cantBuyTextObject;

    private float bandLevel;
    private PurchaseButtonScript purchaseButtonInstance;
    private int playerMoney;

    public int PlayerMoney
    {
        get { return playerMoney; }
        set { playerMoney = value; }
    }

    private bool hasUpgradeBeenBought;

    public bool HasUpgradeBeenBought
    {
        get { return hasUpgradeBeenBought; }
        set { hasUpgradeBeenBought = value; }
    }
    #endregion
    #region PopUpTextInfo
    private const string TEXT_AFTER_UPGRADE_BOUGHT = "You have already bought this upgrade!";
    private const string GUITARIST_UPGRADE = "GUITARIST_UPGRADE";
    private const string BASSIST_UPGRADE = "BASSIST_UPGRADE";
    private const string VOCALISTS_UPGRADE = "VOCALISTS_UPGRADE";
    private const string DRUMMER_UPGRADE = "DRUMMER_UPGRADE";
    private const string BAND_LEVEL_TOO_LOW = "Your band level is too low!";
    private const string NOT_ENOUGH_MONEY = "You don't have enough money!";
    #endregion

    private void CheckWithUpgradesRequirements()
    {
        // The already-bought lookup only runs when both requirements pass; a failing panel shows
        // the failure message instead.
        bool checkUpgradeStatus = CheckPurchaseRequirements();

        if (checkUpgradeStatus == true)
        {
            purchaseButton.SetActive(true);
            cantBuyTextObject.SetActive(false);
            SetPurchaseButtonProperties();
            ShowMusiciansUpgradeButton();
        }
    }

    private void SetPurchaseButtonProperties()
    {
        // The first PurchaseButtonScript found in the scene is configured, so a purchase uses
        // whichever upgrade last passed its checks here.
        purchaseButtonInstance = FindObjectOfType<PurchaseButtonScript>();
        purchaseButtonInstance.MusicianID = musicanID;
        purchaseButtonInstance.ArrowPurchasingID = projectileID;
        purchaseButtonInstance.PurchaseCost = upgradePurchaseCost;
    }

    private void ShowMusiciansUpgradeButton()
    {
        // Musician IDs are 1 guitarist, 2 bassist, 3 drummer and 4 vocalist, the same mapping
        // PurchaseArrow uses; any other ID skips the already-bought check.
        switch (musicanID)
        {
            case 1:
                CheckIfUpgradeWasAlreadyBought(GUITARIST_UPGRADE);
                break;
            case 2:
                CheckIfUpgradeWasAlreadyBought(BASSIST_UPGRADE);
                break;
            case 4:
                CheckIfUpgradeWasAlreadyBought(VOCALISTS_UPGRADE);
                break;
            case 3:
                CheckIfUpgradeWasAlreadyBought(DRUMMER_UPGRADE);
                break;
        }
    }

    /// <summary>
    /// Reads the key PurchaseButtonScript writes: projectile 3 with the guitarist suffix looks up
    /// "3GUITARIST_UPGRADE" and hides the button when it equals 1. A missing key returns 0.
    /// </summary>
    private void CheckIfUpgradeWasAlreadyBought(string upgradeName)
    {
        if (PlayerPrefs.GetInt(projectileID.ToString() + upgradeName) == 1)
        {
            UpdatePurchaseButton();
        }
    }

    private void UpdatePurchaseButton()
    {
        cantBuyTextObject.SetActive(true);
        purchaseButton.SetActive(false);
        youCantBuyText.text = TEXT_AFTER_UPGRADE_BOUGHT;
    }

    public void showInfo()
    {
        upgradeDescriptionText.text = upgradeDescription;
        upgradeTitleText.text = upgradeName;
        playerMoney = PlayerPrefs.GetInt("coin");
        // Band level is read as a float and compared against the integer requirement.
        bandLevel = PlayerPrefs.GetFloat("BAND_LEVEL");

        CheckWithUpgradesRequirements();
    }

    private bool CheckPurchaseRequirements()
    {
        // Both checks run before the results are combined, so when both fail, the money message
        // written second is the one left on screen. For example, band level 1 against a
        // requirement of 2, with 50 coins against a cost of 100, shows NOT_ENOUGH_MONEY.
        bool bandLevelCheck = CheckBandLevel();
        bool moneyCheck = CheckPlayerMoney();
        
        if (bandLevelCheck && moneyCheck)
        {
            return true;
        }
        return false;
    }

    private bool CheckBandLevel()
    {
        if (bandLevel < levelRequiredToPurchaseAttackType)
        {
            cantBuyTextObject.SetActive(true);
            purchaseButton.SetActive(false);
            youCantBuyText.text = BAND_LEVEL_TOO_LOW;
            return false;
        }
        return true;
    }

    private bool CheckPlayerMoney()
    {
        if (playerMoney < upgradePurchaseCost)
        {
            cantBuyTextObject.SetActive(true);
            purchaseButton.SetActive(false);
            youCantBuyText.text = NOT_ENOUGH_MONEY;
            return false;
        }
        return true;
    }

}
