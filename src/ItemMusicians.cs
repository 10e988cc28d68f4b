/*
 * Runs a shop entry for hiring the band member chosen by keyMusician. On enable it hides the buy
 * button and price if that musician is already unlocked. A purchase must pass the upgrade cooldown
 * and affordability checks, then the band level threshold for that musician. On success it spends
 * the cost, sets the unlock flag, plays the hire animation and swaps in the hired sprite, then
 * saves, updates achievements and stamps the cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemMusicians : MonoBehaviour {
    [SerializeField] private string nameMusician;
    [SerializeField] private string keyMusician;
    [SerializeField] private int musicianCost;
    [SerializeField] private Image moneyImage;
    [SerializeField] private Text moneyTextAmount;
    [SerializeField] private GameObject buyButton;
    [SerializeField] private UpgradeCooldown upgradeCooldown;
    [SerializeField] private Sprite musicianHiredImage;
    [SerializeField] private Button musicianButton;
    [SerializeField] private GameObject musicianAnimatedImage;
    [SerializeField] private GameObject startGameButton;
    [SerializeField] private Button bassistBackButton;
    [SerializeField] private GameObject bassistHireMovingArrow;

    private Animator animator;
    private Image musicianImage;
    private MapUIManager mapUIManager;

    private bool musicianBought;

    /// <summary>
    /// Minimum band levels per musician; the bassist threshold of 0 lets any non-negative level
    /// hire.
    /// </summary>
    private const int firstDrummerLevel = 3;
    private const int firstBassistLevel = 0;
    private const int firstVocalistLevel = 5;

    #region Mono methods

    private void OnEnable()
    {
        // Start has not run yet on the first enable, so only serialized references and saved flags
        // are used here.
        CheckMusicianStatus();
        musicianBought = false;
    }

    private void Start()
    {
        mapUIManager = FindObjectOfType<MapUIManager>();
        musicianImage = musicianButton.GetComponent<Image>();
        animator = musicianAnimatedImage.GetComponent<Animator>();
    }

    #endregion

    public void BuyMusician(GameObject musicianPrefab)
    {
        // Both checks must pass; if either fails, this method returns without a notification.
        if (upgradeCooldown.UpgradeNotOnCooldown() && MoneyManager.CanAfford(musicianCost))
        {
            BuyRequiredMusician();
        }
    }

    private void BuyRequiredMusician()
    {
        // A keyMusician other than the three handled strings matches no case, so musicianBought
        // stays false and nothing is spent or saved.
        switch (keyMusician)
        {
            case "VOCALIST":

                if (SavedPlayerVariables.instance.bandLevel >= firstVocalistLevel)
                {
                    // Money is spent before the unlock flag is set; animator and musicianImage
                    // come from Start, so a purchase needs Start to have run.
                    UpdateAfterBuyMusician();

                    SavedUnlockedMusicians.instance.vocalistIsUnlocked = true;
                    animator.SetTrigger("vocalistBought");

                    DeactivateAfterBuying();

                    musicianBought = true;
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }

                break;

            case "BASSIST":

                if (SavedPlayerVariables.instance.bandLevel >= firstBassistLevel)
                {
                    UpdateAfterBuyMusician();

                    SavedUnlockedMusicians.instance.bassistIsUnlocked = true;
                    animator.SetTrigger("bassistBought");

                    DeactivateAfterBuying();

                    musicianBought = true;

                    // The bassist hire also re-enables the back button and hides the hire arrow.
                    bassistBackButton.interactable = true;
                    bassistHireMovingArrow.SetActive(false);
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }

                break;

            case "DRUMMER":

                if (SavedPlayerVariables.instance.bandLevel >= firstDrummerLevel)
                {
                    UpdateAfterBuyMusician();

                    SavedUnlockedMusicians.instance.drummerIsUnlocked = true;
                    animator.SetTrigger("drummerBought");

                    DeactivateAfterBuying();

                    musicianBought = true;
                }
                else
                {
                    NotificationSystem.instance.TooLowBandExpirienceLevel();
                }

                break;
        }

        // Saving, achievement updates and the cooldown timestamp happen once per successful hire;
        // resetting the flag keeps a later failed attempt from repeating them.
        if (musicianBought)
        {
            PlayerProgress.SaveMusicians();
            AchievementsManager.CheckBuySkillsAndMusiciansAchievement();
            Achievements.IncrementBoughtSkillsAnsMusicians();

            upgradeCooldown.SaveLastUpgradeTime();
            musicianBought = false;
        }
    }

    private void UpdateAfterBuyMusician()
    {
        SoundManager.instance.PlaySoundBuy();
        MoneyManager.SpendMoney(musicianCost, nameMusician);
        mapUIManager.UpdateMoneyUI();
    }

    /// <summary>
    /// Each branch needs both the unlock flag and a matching key, so an item hides only when its
    /// own musician is hired.
    /// </summary>
    private void CheckMusicianStatus()
    {
        if (SavedUnlockedMusicians.instance.vocalistIsUnlocked && keyMusician == "VOCALIST")
        {
            DeactivateOnEnable();
        }
        else if (SavedUnlockedMusicians.instance.bassistIsUnlocked && keyMusician == "BASSIST")
        {
            DeactivateOnEnable();
        }
        else if (SavedUnlockedMusicians.instance.drummerIsUnlocked && keyMusician == "DRUMMER")
        {
            DeactivateOnEnable();
        }
        else
        {
            ActivateOnEnable();
        }
    }

    private void DeactivateOnEnable()
    {
        buyButton.SetActive(false);

        moneyImage.enabled = false;
        moneyTextAmount.enabled = false;
    }

    private void ActivateOnEnable()
    {
        buyButton.SetActive(true);

        moneyImage.enabled = true;
        moneyTextAmount.enabled = true;
    }

    private void DeactivateAfterBuying()
    {
        musicianImage.sprite = musicianHiredImage;

        buyButton.SetActive(false);

        moneyImage.enabled = false;
        moneyTextAmount.enabled = false;
    }
}
