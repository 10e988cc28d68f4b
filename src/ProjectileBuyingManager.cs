/*
 * Sells one band member's attack upgrades, step by step, and draws that member's upgrade panel. A
 * purchase checks the cooldown and the price, then raises the saved upgrade counter for the member
 * named by keyMusician and spends the money. It saves, redraws every sibling panel through the
 * parent, refreshes the map's money display, plays a shimmer, counts a contract goal and restarts
 * the cooldown. UpdateGraphics turns the saved counter into lit fills, the next price, or a fully
 * upgraded or locked state.
 */
using UnityEngine.UI;
using UnityEngine;
using Contracts;

public class ProjectileBuyingManager : MonoBehaviour
{
    #region INSPECTOR SERIALIZED FIELDS

    [SerializeField] int basePrice = 1000;
    [SerializeField] int priceDelta = 500;
    [SerializeField] string keyMusician;
    [SerializeField] Image[] fills;
    [SerializeField] Image upgradeButton;
    [SerializeField] Text priceText;
    [SerializeField] UpgradeCooldown upgradeCooldown;
    [SerializeField] Image upgradeInfoImage;
    [SerializeField] Sprite upgradeSprite;
    [SerializeField] Sprite noMusicianSprite;
    [SerializeField] Sprite fullUpgradeSprite;

    /// <summary>
    /// Holds the level read by the last UpdateGraphics call. Both the price and the shimmer index
    /// depend on it, so it must be refreshed after every purchase before anything reads it again.
    /// </summary>
    int currentUpgradeLevel = 0;

    #endregion

    #region MEMBER VARIABLES

    ProjectileUpgradesParent projectileUpgradesParent;

    #endregion

    void Awake()
    {
        projectileUpgradesParent = GetComponentInParent<ProjectileUpgradesParent>();
    }

    #region PUBLIC METHODS

    public void UpgradeProjectile()
    {
        if (upgradeCooldown.UpgradeNotOnCooldown())
        {
            int currentMusicianLevel = 0;
            // The price rises linearly with the level. With the defaults, level 2 costs 1000 + 500
            // × 2 = 2000.
            int cost = basePrice + priceDelta * currentUpgradeLevel; 
            if (cost <= MoneyManager.GetCurrentMoney())
            {
                SoundManager.instance.PlaySoundBuy();

                if (keyMusician == "GUITARIST")
                {
                    SavedUnlockedMusicians.instance.currentUpgradeGuitarist += 1;
                    currentMusicianLevel = SavedUnlockedMusicians.instance.currentUpgradeGuitarist;
                }
                else if (keyMusician == "BASSIST")
                {
                    SavedUnlockedMusicians.instance.currentUpgradeBassist += 1;
                    currentMusicianLevel = SavedUnlockedMusicians.instance.currentUpgradeBassist;
                }
                else if (keyMusician == "VOCALIST")
                {
                    SavedUnlockedMusicians.instance.currentUpgradeVocalist += 1;
                    currentMusicianLevel = SavedUnlockedMusicians.instance.currentUpgradeVocalist;
                }
                else if (keyMusician == "DRUMMER")
                {
                    SavedUnlockedMusicians.instance.currentUpgradeDrummer += 1;
                    currentMusicianLevel = SavedUnlockedMusicians.instance.currentUpgradeDrummer;
                }
                
                // Spending comes after the increment, so the spend description carries the new
                // level. For example, a guitarist going from 1 to 2 is logged as level 2.
                MoneyManager.SpendMoney(cost, $"{keyMusician} upgrade {currentMusicianLevel.ToString()} level");
                PlayerProgress.SaveMusicians();
                // This redraws every panel, this one included, so currentUpgradeLevel now holds
                // the new saved level. AddShimmerToRecentUpdate relies on that value.
                projectileUpgradesParent.UpdateChildren();
                FindObjectOfType<MapUIManager>().UpdateMoneyUI();
                AddShimmerToRecentUpdate();
                ContractsManager.instance.IncrementGoal(GoalType.BuyUpgrade, true);
                // The cooldown restarts only after a successful purchase. A refused purchase for
                // lack of money leaves the timer as it was.
                upgradeCooldown.SaveLastUpgradeTime();
            }
            else
            {
                // Not enough money only shows a message. Nothing is spent, saved or put on
                // cooldown.
                NotificationSystem.instance.NoMoneyMessage();
            }
        }
    }

    #endregion

    #region PRIVATE METHODS

    private void SetAllElementsInteractable(bool interactable)
    {
        UpdateSelectables(interactable);
        UpdateImages(interactable);
    }

    /// <summary>
    /// Only the false case acts: it switches off child Animators. Passing true leaves every
    /// animator as it is.
    /// </summary>
    private void UpdateImages(bool interactable)
    {
        Image[] images = GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            if (!interactable && images[i].gameObject.GetComponent<Animator>() != null)
            {
                images[i].gameObject.GetComponent<Animator>().enabled = false;
            }        
        }

    }

    private void UpdateSelectables(bool interactable)
    {
        Selectable[] selectables = GetComponentsInChildren<Selectable>();
        for (int i = 0; i < selectables.Length; i++)
        {
            selectables[i].interactable = interactable;
            if (!interactable && selectables[i].gameObject.GetComponent<Animator>() != null)
            {
                selectables[i].gameObject.GetComponent<Animator>().enabled = false;
            }
        }
    }

    /// <summary>
    /// The guitarist always counts as bought. The other three depend on their saved unlock flags,
    /// and any other key returns false.
    /// </summary>
    bool MusicianIsBought(string musicianKey)
    {
        bool result = false;
        if (musicianKey == "GUITARIST")
        {
            result = true;
        }
        else if (musicianKey == "VOCALIST")
        {
            if (SavedUnlockedMusicians.instance.vocalistIsUnlocked)
            {
                result = true;
            }
        }
        else if (musicianKey == "BASSIST")
        {
            if (SavedUnlockedMusicians.instance.bassistIsUnlocked)
            {
                result = true;
            }
        }
        else if (musicianKey == "DRUMMER")
        {
            if (SavedUnlockedMusicians.instance.drummerIsUnlocked)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// An unrecognised key yields level 0.
    /// </summary>
    int GetCurrentMusicianLevel(string musicianKey)
    {
        int result = 0;
        if (musicianKey == "GUITARIST")
        {
            result = SavedUnlockedMusicians.instance.currentUpgradeGuitarist;
        }
        else if (musicianKey == "VOCALIST")
        {
            result = SavedUnlockedMusicians.instance.currentUpgradeVocalist;
        }
        else if (musicianKey == "BASSIST")
        {
            result = SavedUnlockedMusicians.instance.currentUpgradeBassist;
        }
        else if (musicianKey == "DRUMMER")
        {
            result = SavedUnlockedMusicians.instance.currentUpgradeDrummer;
        }
        return result;
    }

    #endregion

    /// <summary>
    /// Lights fills 0 to level−1, so the fills array needs at least as many entries as the highest
    /// level. This method only activates fills and never hides them.
    /// </summary>
    public void UpdateGraphics()
    {
        if (MusicianIsBought(keyMusician))
        {
            SetAllElementsInteractable(true);
            currentUpgradeLevel = GetCurrentMusicianLevel(keyMusician);
            for (int j = 0; j < currentUpgradeLevel; j++)
            {
                fills[j].gameObject.SetActive(true);
            }

            // Level 4 is the cap: the button is disabled and the price is cleared. At level 3 the
            // defaults show 1000 + 500 × 3 = 2500 $.
            if (currentUpgradeLevel == 4)
            {
                upgradeButton.GetComponent<Button>().interactable = false;
                priceText.text = string.Empty; 
                upgradeInfoImage.sprite = fullUpgradeSprite;
            }
            else
            {
                int cost = basePrice + priceDelta * currentUpgradeLevel;
                priceText.text = cost + " $";
                upgradeInfoImage.sprite = upgradeSprite;
            }
        }
        else
        {
            SetAllElementsInteractable(false);
            priceText.text = string.Empty;
            upgradeInfoImage.sprite = noMusicianSprite;
        }
    }

    /// <summary>
    /// Needs currentUpgradeLevel to be at least 1 and already refreshed. Level 2 shimmers fills[1],
    /// the bar just bought.
    /// </summary>
    void AddShimmerToRecentUpdate()
    {
        fills[currentUpgradeLevel - 1].GetComponent<Shimmer>().ForcePlay();
    }
}
