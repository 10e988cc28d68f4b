/*
 * Controls the main menu's side panels, their attention arrows and the back key. Start and each
 * panel close run the Check*Arrow methods, which show an arrow when saved daily reward, contract,
 * wheel or achievement state has something to claim. Update checks for Escape every frame: with
 * any panel open it closes the panels and refreshes the arrows, otherwise it starts a short window
 * in which a second Escape quits. The band name is saved to PlayerPrefs only when the input is not
 * empty.
 */
using Contracts;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour {

    [SerializeField] private GameObject AchievementPanel;
    [SerializeField] private GameObject DailyRewardPanel;
    [SerializeField] private GameObject ContractsPanel;
    [SerializeField] private GameObject fortuneWheelPanel;
    [SerializeField] private Image dailyRewardArrow;
    [SerializeField] private Image contractArrow;
    [SerializeField] private Image wheelOfFortuneArrow;
    [SerializeField] private Image achievementsArrow;
    
    public GameObject bandNamePanel;
    [SerializeField] private Text bandNameInputText;

    /// <summary>
    /// Elapsed time since the first Escape; it is a field, so starting another quit window resets
    /// it for a window already running.
    /// </summary>
    private float timer;
    /// <summary>
    /// A second Escape within half a second quits the app.
    /// </summary>
    private const float maxTimeBetweenDoubleClick = 0.5f;

    private void Start() {
        CheckDailyRewardArrowActive();
        CheckContractArrowActive();
        CheckWheelOfFortuneArrowActive();
        CheckAchievementArrowActive();
    }

    private void Update() {
        PreviousButtonClick();
    }

    public void OpenBandNamePanel() {
        bandNamePanel.SetActive(true);
    }

    public void SaveBandName() {
        // An empty name is not saved and the panel stays open.
        if(!string.IsNullOrEmpty(bandNameInputText.text)) {
            PlayerPrefs.SetString("BAND_NAME", bandNameInputText.text);
            bandNamePanel.SetActive(false);
        }
    }

    private void PreviousButtonClick() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            if(CheckAnyOpenPanels()) {
                ReturnToMainMenu();
            }
            else {
                StartCoroutine(TryToQuitApplication());
            }
        }
    }

    private IEnumerator TryToQuitApplication() {
        timer = 0f;
        while(timer <= maxTimeBetweenDoubleClick) {
            // Yielding before the first key check skips the frame of the first press, so that
            // press cannot count as the second one.
            yield return null;
            timer += Time.deltaTime;
            if(Input.GetKeyDown(KeyCode.Escape)) {
                Application.Quit();
            }
        }
    }

    private bool CheckAnyOpenPanels() {
        return DailyRewardPanel.activeSelf || AchievementPanel.activeSelf || ContractsPanel.activeSelf || fortuneWheelPanel.activeSelf;
    }

    private void ReturnToMainMenu() {
        DailyRewardPanel.SetActive(false);
        AchievementPanel.SetActive(false);
        ContractsPanel.SetActive(false);
        // The wheel panel stays open while its wheel is spinning. When the panel is already
        // inactive, the short-circuit skips the component lookup.
        if (!fortuneWheelPanel.activeSelf || !fortuneWheelPanel.GetComponentInChildren<WheelOfFortune.WheelOfFortuneGraphics>().IsSpinning) {
            fortuneWheelPanel.SetActive(false);
        }
        // Arrows are re-evaluated because the player may have claimed rewards while a panel was
        // open.
        CheckAchievementArrowActive();
        CheckContractArrowActive();
        CheckDailyRewardArrowActive();
        CheckWheelOfFortuneArrowActive();
    }

    public void CheckDailyRewardArrowActive() {
        // The arrow shows unless the stored last-claim value equals today's date at midnight.
        dailyRewardArrow.enabled = (SavedAchievements.instance.lastDailyRewardReceivedDate != System.DateTime.Today);
    }

    public void CheckContractArrowActive() {
        contractArrow.enabled = IsContractArrowActive();
    }

    public bool IsContractArrowActive() {
        return SavedContracts.instance.areFullfilled && !SavedContracts.instance.areRewardsClaimed;
    }

    public void CheckWheelOfFortuneArrowActive() {
        // Setup runs before isClaimed is read, so the flag reflects the saved wheel state.
        SavedWheelOfFortune.instance.Setup();
        wheelOfFortuneArrow.enabled = !SavedWheelOfFortune.instance.isClaimed;
    }

    public void CheckAchievementArrowActive() {
        achievementsArrow.enabled = IsAchievementArrowActive();
    }

    private static bool IsAchievementArrowActive() {
        // True if any one achievement is ready to claim; evaluation stops at the first true check.
        return AchievementsManager.EnemiesToKillAchievementToReceive()
            || (AchievementsManager.MoneySpentAchievementToReceive()
            || AchievementsManager.GoldenRecordSpentAchievementToReceive()
            || AchievementsManager.AttractEnemiesToAutographAchievementToReceive()
            || AchievementsManager.StageDefenseAchievementToReceive()
            || AchievementsManager.BarriersDefenseAchievementToReceive()
            || SavedAchievements.instance.isWinLevelsCompleteLevelAchievement
            || AchievementsManager.PoppedBubblesAchievementToReceive()
            || AchievementsManager.HitLipsticksAchievementToReceive()
            || AchievementsManager.FlameInPentagramAchievementToReceive()
            || AchievementsManager.NoDestroyedStageAchievementToReceive()
            || AchievementsManager.FinishUniqueLevelsAchievementToReceive()
            || AchievementsManager.NachosSlowDownAchievementToReceive()
            || AchievementsManager.KillBatsAchievementToReceive()
            || AchievementsManager.KillBeesAchievementToReceive()
            || AchievementsManager.KillDraculaAchievementToReceive()
            || AchievementsManager.KillTechnofanAchievementToReceive()
            || AchievementsManager.BuySkillsAndMusiciansAchievementToReceive()
            || AchievementsManager.KillTechnofanBeforeSixthWaveAchievementToReceive()
            || AchievementsManager.KillTechnofanBeforeTenProjectileAchievementToReceive()
            || AchievementsManager.DestroyClownCarsBeforeDeploymentAchievementToReceive());
    }

}
