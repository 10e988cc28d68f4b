/*
 * Backs a debug panel of buttons that edit saved currency, band progress and level unlocks
 * directly. Each button writes SavedPlayerVariables or SavedGameProgress, saves through
 * PlayerProgress, then refreshes the matching map UI through the MapUIManager found in Start, so
 * the buttons rely on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestingCheats : MonoBehaviour
{
    [SerializeField]
    private Text bandLevelText;
    [SerializeField]
    private GameObject testingCheatsPanel;
    [SerializeField]
    private GameObject nextButton;
    [SerializeField]
    private Slider levelUnlockSlider;
    [SerializeField]
    private WorldPadlock[] worldPadlocks;

    private MapUIManager mapUiManager;

    // Find components
    void Start()
    {
        mapUiManager = FindObjectOfType<MapUIManager>();
    }

    // Button methods for adding and removing money / diamonds
    public void AddCoin()
    {
        MoneyManager.AddMoney(5000);
        mapUiManager.UpdateMoneyUI();
    }

    public void ResetMoney()
    {
        SavedPlayerVariables.instance.earnedMoney = 0;
        PlayerProgress.SavePlayerProgress();
        mapUiManager.UpdateMoneyUI();
    }

    public void ShowTestingCheats()
    {
        testingCheatsPanel.SetActive(!testingCheatsPanel.activeSelf);
    }

    public void AddGoldenRecords()
    {
        MoneyManager.AddGoldenRecord(100);
        mapUiManager.UpdateGoldenRecordsUI();
    }

    public void ResetGoldenRecords()
    {
        SavedPlayerVariables.instance.earnedGoldenRecords = 0;
        PlayerProgress.SavePlayerProgress();
        mapUiManager.UpdateGoldenRecordsUI();
    }

    public void AddDiamonds()
    {
        MoneyManager.AddDiamonds(25);
        mapUiManager.UpdateDiamondsUI();
    }

    public void ResetDiamonds()
    {
        SavedPlayerVariables.instance.earnedDiamonds = 0;
        PlayerProgress.SavePlayerProgress();
        mapUiManager.UpdateDiamondsUI();
    }

    // Button methods for manipulating band experience
    public void ResetBandLevel()
    {
        // Clears experience only; the saved band level is left unchanged.
        SavedPlayerVariables.instance.bandExperience = 0;
        PlayerProgress.SavePlayerProgress();
    }

    public void IncrementBandLevel()
    {
        int bandCurrentLevel = SavedPlayerVariables.instance.bandLevel;
        bandCurrentLevel++;
        SavedPlayerVariables.instance.bandLevel = bandCurrentLevel;
        PlayerProgress.SavePlayerProgress();
        // The label shows the stored level plus one, so a stored 0 reads "lvl: 1".
        bandLevelText.text = "lvl: " + (SavedPlayerVariables.instance.bandLevel + 1);
    }

    // Button methods for manipulating game progress 
    public void ResetPlayerPrefs()
    {
        // Wipes every PlayerPrefs key and then runs FirstSave.SetupFirstPrefs; after that, slots 0
        // to SKILL_SLOTS_NUMBER-1 are cleared and the map UI redrawn.
        PlayerPrefs.DeleteAll();
        FirstSave.SetupFirstPrefs();

        for (int i = 0; i < SkillsContainer.SKILL_SLOTS_NUMBER; i++)
        {
            SkillsContainer.instance.ClearSlot(i);
        }

        UpdateUiAfterReset();
    }

    // Button method for unlocking all levels
    public void UnlockAllLevels()
    {
        // The slider value is truncated, so 12.8 gives 12; this sets the maximum outright, so a
        // lower value also lowers saved progress.
        SavedGameProgress.instance.maxUnlockedLevel = (int)levelUnlockSlider.value;
        PlayerProgress.SaveGameProgress();
        nextButton.SetActive(true);
    }

    public void RemoveLockPanels()
    {
        for (int i = 0; i < worldPadlocks.Length; i++)
        {
            // Only hides the padlock objects; saved progress is untouched.
            worldPadlocks[i].gameObject.SetActive(false);
        }
    }

    private void UpdateUiAfterReset()
    {
        mapUiManager.UpdateMoneyUI();
        mapUiManager.UpdateGoldenRecordsUI();
        mapUiManager.UpdateDiamondsUI();
        mapUiManager.UpdateBandExperience();
        mapUiManager.UpdateBandLevel();
    }
}
