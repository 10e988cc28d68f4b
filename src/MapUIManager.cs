/*
 * Drives the map screen's HUD and back-key handling. Start fills the money, golden record,
 * diamond, band level and experience labels from MoneyManager and SavedPlayerVariables, and the
 * public Update* methods let other map code refresh them after changes. Each frame Escape closes,
 * in priority order, skill tutorials, then any other open panel, or else leaves for the menu
 * scene; back handling is off until more than six levels are unlocked. Closing panels turns
 * swiping back on through SwipeManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapUIManager : MonoBehaviour {

    [SerializeField] private MapUIController mapUIController;

    [SerializeField] private Text moneyText;
    [SerializeField] private Text goldenRecordsText;
    [SerializeField] private Text diamondText;
    [SerializeField] private Text playerLevelText;
    [SerializeField] private Text playerExperienceText;
    [SerializeField] private Image experienceFillImage;

    [SerializeField] private GameObject shopValuesPanel;
    [SerializeField] private GameObject beforeLevelPanel;
    [SerializeField] private List<GameObject> backgroundsTutorialsPanels;
    [SerializeField] private List<GameObject> skillsTutorialsPanels;

    /// <summary>
    /// Experience per band level; the fill bar is experience divided by this value.
    /// </summary>
    private const float EXPERIENCE_MAX_AMOUNT = 1000f;

    private void Start() {
        UpdateMoneyUI();
        UpdateGoldenRecordsUI();
        UpdateDiamondsUI();
        UpdateBandLevel();
        UpdateBandExperience();
    }

    private void Update() {
        PreviousButtonClick();
    }

    #region PlayerFields
    public void UpdateBandLevel() {
        float bandLevel = SavedPlayerVariables.instance.bandLevel;
        // The stored level is shown plus one, so a saved 0 reads "lvl 1".
        playerLevelText.text = "lvl " + (bandLevel + 1);
    }

    public void UpdateBandExperience() {
        float bandExperience = SavedPlayerVariables.instance.bandExperience;
        playerExperienceText.text = "Experience: " + bandExperience;

        // For example, 250 experience fills the bar to 0.25.
        experienceFillImage.fillAmount = bandExperience / EXPERIENCE_MAX_AMOUNT;
    }
    #endregion

    #region MoneyFields
    public void UpdateMoneyUI() {
        moneyText.text = MoneyManager.GetCurrentMoney().ToString();
    }

    public void UpdateGoldenRecordsUI() {
        goldenRecordsText.text = MoneyManager.GetCurrentGoldenRecords().ToString();
    }

    public void UpdateDiamondsUI() {
        diamondText.text = MoneyManager.GetCurrentDiamonds().ToString();
    }
    #endregion

    #region Panels

    public void ShowAds() {
        SoundManager.instance.PlaySoundClick();
        AdsControl.Instance.ShowRewardVideo();
    }

    public void CloseBeforeLevelPanel() {
        SoundManager.instance.PlaySoundUnclick();
        SwipeManager.SwipeEnabled = true;
        // Stops every coroutine on this component, not only those belonging to the panel.
        StopAllCoroutines();
        beforeLevelPanel.SetActive(false);
        FindObjectOfType<MapUIController>().ActivateBeforePlayingBlackBackground(false);
    }

    public void CloseShopValuesPanel() {
        shopValuesPanel.SetActive(false);
        SwipeManager.SwipeEnabled = true;
    }

    private void PreviousButtonClick() {
        // Swiping is re-enabled on every handled Escape, before deciding which panel to close.
        if(Input.GetKeyDown(KeyCode.Escape) && SavedGameProgress.instance.maxUnlockedLevel > 6) {
            SwipeManager.SwipeEnabled = true;
            // Skill tutorials are checked first, so one Escape closes only them and leaves the
            // other panels for the next press.
            if (checkOpentutorialPanels(skillsTutorialsPanels)) {
                CloseTutorialsPanels(skillsTutorialsPanels);
            }
            else if (checkOpenPanels()) {
                ReturnToMap();
            }
            else {
                mapUIController.LoadMenuScene();
            }
        }
    }

    private void CloseTutorialsPanels(List<GameObject> tutorialList) {
        foreach (GameObject tutorial in tutorialList) {
            tutorial.SetActive(false);
        }
    }

    private void ReturnToMap() {
        // Closes every panel, whichever was open, so the unclick sound and swipe re-enable run
        // each time.
        CloseBeforeLevelPanel();
        CloseShopValuesPanel();
        CloseTutorialsPanels(backgroundsTutorialsPanels);
    }

    private bool checkOpenPanels() {
        return shopValuesPanel.activeSelf || beforeLevelPanel.activeSelf || checkOpentutorialPanels(backgroundsTutorialsPanels);
    }

    private bool checkOpentutorialPanels(List<GameObject> tutorialList) {
        foreach (GameObject tutorial in tutorialList) {
            if (tutorial.activeSelf) {
                return true;
            }
        }
        return false;
    }
    #endregion
}
