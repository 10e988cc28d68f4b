/*
 * Drives the shop's five tab buttons and their panels. Every public tab method first hides all
 * five panels, plays the click sound, refreshes the projectile upgrade children and resets all
 * five button sprites to their inactive versions. It then shows its own panel and active sprite,
 * so exactly one tab is highlighted after any call. Awake caches the button Image components the
 * methods write to and marks the instruments button active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchBetweenUpgradeFields : MonoBehaviour
{//for editor
    [SerializeField]
    private GameObject instrumentsUpgradesPanel;
    [SerializeField]
    private GameObject stageUpgradesPanel;
    [SerializeField]
    private GameObject musiciansShopPanel;
    [SerializeField]
    private GameObject upgradeGuitaristPanel;
    [SerializeField]
    private GameObject buySpecialSkillsPanel;
    [SerializeField]
    private Button instrumentsUpgradesButton;
    [SerializeField]
    private Button stageUpgradesButton;
    [SerializeField]
    private Button musiciansShopButton;
    [SerializeField]
    private Button upgradeGuitaristButton;
    [SerializeField]
    private Button buySpecialSkillsButton;

    [SerializeField]
    private Sprite upgradeGuitaristImageActive;
    [SerializeField]
    private Sprite upgradeGuitaristImageNotActive;

    [SerializeField]
    private Sprite stageUpgradesImageActive;
    [SerializeField]
    private Sprite stageUpgradesImageNotActive;

    [SerializeField]
    private Sprite instrumentsUpgradesImageActive;
    [SerializeField]
    private Sprite instrumentsUpgradesImageNotActive;

    [SerializeField]
    private Sprite musiciansShopImageActive;
    [SerializeField]
    private Sprite musiciansShopImageNotActive;

    [SerializeField]
    private Sprite buySpecialSkillsImageActive;
    [SerializeField]
    private Sprite buySpecialSkillsImageNotActive;

    /// <summary>
    /// Cached Image components of the five tab buttons; DeactiveAllImages and the tab methods write
    /// their sprites through these.
    /// </summary>
    private Image guitaristPanelImage;
    private Image stageUpgradesImage;
    private Image instrumentsUpgradesImage;
    private Image musiciansShopImage;
    private Image specialSkillsImage;
    private ProjectileUpgradesParent projectileUpgradesParent;

    private void Awake()
    {
        projectileUpgradesParent = FindObjectOfType<ProjectileUpgradesParent>();
        guitaristPanelImage = upgradeGuitaristButton.GetComponent<Image>();
        stageUpgradesImage = stageUpgradesButton.GetComponent<Image>();
        instrumentsUpgradesImage = instrumentsUpgradesButton.GetComponent<Image>();
        musiciansShopImage = musiciansShopButton.GetComponent<Image>();
        specialSkillsImage = buySpecialSkillsButton.GetComponent<Image>();

        // Only the sprite is set here; panel visibility at start is left to the scene.
        instrumentsUpgradesImage.sprite = instrumentsUpgradesImageActive;
    }

    private void DeactiveAllPanels()
    {
        // A tab method may run before Awake has cached its references, so a missing
        // ProjectileUpgradesParent reference triggers Awake here to fill them before use.
        if (projectileUpgradesParent == null)
            Awake();

        SoundManager.instance.PlaySoundClick();
        // UpdateChildren runs on every tab switch, whichever tab is chosen.
        projectileUpgradesParent.UpdateChildren();
        upgradeGuitaristPanel.SetActive(false); 
        stageUpgradesPanel.SetActive(false);
        instrumentsUpgradesPanel.SetActive(false);
        musiciansShopPanel.SetActive(false);
        buySpecialSkillsPanel.SetActive(false);

        DeactiveAllImages();
    }

    /// <summary>
    /// Resets all five sprites; the caller sets exactly one back to its active sprite afterwards.
    /// </summary>
    private void DeactiveAllImages()
    {
        guitaristPanelImage.sprite = upgradeGuitaristImageNotActive;

        stageUpgradesImage.sprite = stageUpgradesImageNotActive;

        instrumentsUpgradesImage.sprite = instrumentsUpgradesImageNotActive;

        musiciansShopImage.sprite = musiciansShopImageNotActive;

        specialSkillsImage.sprite = buySpecialSkillsImageNotActive;
    }

    /// <summary>
    /// Each tab handler follows the same reset-then-activate order; reversing it would leave the
    /// new panel hidden by DeactiveAllPanels.
    /// </summary>
    public void UpgradeInstruments()
    {
        DeactiveAllPanels();

        instrumentsUpgradesImage.sprite = instrumentsUpgradesImageActive;
        instrumentsUpgradesPanel.SetActive(true);
    }
    public void UpgradeStage()
    {
        DeactiveAllPanels();

        stageUpgradesImage.sprite = stageUpgradesImageActive;
        stageUpgradesPanel.SetActive(true);
    }

    public void MusiciansShop()
    {
        DeactiveAllPanels();

        musiciansShopImage.sprite = musiciansShopImageActive;
        musiciansShopPanel.SetActive(true);
    }

    public void UpgradeGuitarist()
    {
        DeactiveAllPanels();

        guitaristPanelImage.sprite = upgradeGuitaristImageActive;
        upgradeGuitaristPanel.SetActive(true);
    }

    public void BuySpecialSkills()
    {
        DeactiveAllPanels();

        specialSkillsImage.sprite = buySpecialSkillsImageActive;
        buySpecialSkillsPanel.SetActive(true);
    }
}
