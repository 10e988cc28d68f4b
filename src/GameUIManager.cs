/*
 * Runs the in-level HUD and end-of-level panels: health, armor and wave bars, the vocalist charge
 * bar, equipped skill buttons, stars, money and the win and game-over tables. Start prepares ads,
 * turns the armor and vocalist bars on or off from saved upgrades, places equipped skills, and
 * caches references. GameManager and level code then push values in through the public Update*,
 * WinGameUI and GameOver methods. The bars animate with per-frame coroutines that step a fill
 * amount by barStep, and the vocalist bar's pulsing keeps its direction in vocalistBarAlphaGoUp
 * between calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour {

    [Header("Images")]
    [SerializeField] private Image maxHealthImage;
    [SerializeField] private Image maxArmorImage;
    [SerializeField] private Image maxWaveProgressBarImage; 
    [SerializeField] private Slider enemyHeadSlider;
    [SerializeField] private Image enemyHead;
    [SerializeField] private Image vocalistBarImage;
    [SerializeField] private Image starImage;
    [SerializeField] private Image bonusDiamondImage;
    [SerializeField] private Sprite musicDefenderIcon;

    [Header("Sprites")]               
    [SerializeField] private List<Sprite> starsSpriteList;
    [SerializeField] private List<Sprite> bonusDiamondsSpritesList;
    
    [Header("Texts")]
    [SerializeField] private Text moneyText;
    [SerializeField] private Text levelClearedNumber;

    [Header("Tables' CanvasFaders")]
    [SerializeField] private CanvasFader tableGameOverFader;
    [SerializeField] private CanvasFader tableWinFader;

    [Header("Game Objects")]
    [SerializeField] private GameObject vocalistBar;
    [SerializeField] private List<Button> SkillsInventorySlots;
    [SerializeField] private GameObject armorBar;
    [SerializeField] private GameObject bonusGoldenRecords;
    [SerializeField] private GameObject bonusMoney;

    [Header("Game Over fields")]
    [SerializeField] private Text enemiesLeftText;
    [SerializeField] private Text enemiesKilledText;
    [SerializeField] private Text moneyGainedText;
    [SerializeField] private Button continueGameButton;
    [SerializeField] private AddsController adsController;

    /// <summary>
    /// Skill objects that can be shown; the name each one reports through SkillName is matched
    /// against the names SkillsContainer has equipped.
    /// </summary>
    [SerializeField] private List<Skill> skills;
    private List<string> equippedSkillsNames;

    private VocalistController vocalistController;
    /// <summary>
    /// Direction of the ready pulse, kept between frames; it flips whenever alpha reaches 0 or 1.
    /// </summary>
    private bool vocalistBarAlphaGoUp = false;
    /// <summary>
    /// Fill change per frame for every bar coroutine, so a drop from 1.0 to 0.5 takes about 50
    /// frames.
    /// </summary>
    private const float barStep = .01f;
    /// <summary>
    /// Kept so RefillHealthSlider can stop the last drain; armor and wave coroutines are not
    /// stored.
    /// </summary>
    private Coroutine healthBarCoroutine;

    private Animator moneyTextAnimator;
    private GameManager gameManager;

    private const string MONEY_POPUP_ANIMATION_TRIGGER = "EarnMoney";

    public Sprite pentagramDropSprite;

    public Image MaxHealthImage {
        get { return maxHealthImage; }
    }

    private void Start() {
        // SetInterstitialAd runs before adsController is reassigned below, so it uses the
        // reference set in the inspector.
        FindObjectOfType<AddsController>().DestroyBannerAd();
        SetInterstitialAd();
        ActivateBars();
        SearchAndTryToSetupEquippedSkills();

        moneyTextAnimator = moneyText.GetComponent<Animator>();
        gameManager = FindObjectOfType<GameManager>();
        adsController = FindObjectOfType<AddsController>();
    }

    private void SetInterstitialAd() {
        // Any existing interstitial is destroyed before a new one is requested.
        if (adsController.interstitial != null) {
            adsController.interstitial.Destroy();
        }
        adsController.RequestInterstitial();
    }

    private void ActivateBars() {
        TryToUnlockArmorBar();
        TryToUnlockVocalistBar();
    }

    private void TryToUnlockArmorBar() {
        // The armor bar is hidden when the saved barrier armor is under 5.
        if (SavedFactors.instance.barriersArmor < 5f) {
            armorBar.SetActive(false);
        }
    }

    private void TryToUnlockVocalistBar() {
        if (SavedUnlockedMusicians.instance.vocalistIsUnlocked) {
            vocalistBar.SetActive(true);
        }
    }

    public void UpdateVocalistBar(float time) {
        // Called each frame, this adds deltaTime / time, so the bar fills in about `time` seconds;
        // time = 10 adds 0.1 per second.
        vocalistBarImage.fillAmount += 1 / time * Time.deltaTime;
    }

    public void PauseVocalistBar() {
        vocalistBarImage.fillAmount *= 1f;
    }

    public void ResetUpdateVocalistBar() {
        vocalistBarImage.fillAmount = 0f;
    }

    /// <summary>
    /// Meant to be called every frame while the solo is ready: alpha moves 1.5 per second in the
    /// current direction, so one sweep between 0 and 1 takes about 0.67 s.
    /// </summary>
    public void VocalistBarReadyAnimation() {
        float alphaColor = vocalistBarImage.color.a;
        SetSoloBarAlpha(ref alphaColor);
        SetVocalistBarAlphaGoUp(alphaColor);

        Color newColor = vocalistBarImage.color.SetAlpha(alphaColor);
        vocalistBarImage.color = newColor;
    }

    /// <summary>
    /// Restores full opacity after the pulse so the bar is not left faded.
    /// </summary>
    public void EndVocalistBarAnimation() {
        Color end = vocalistBarImage.color.SetAlpha(1f);
        vocalistBarImage.color = end;
    }

    public void SearchAndTryToSetupEquippedSkills() {
        for (int i = 0; i < SkillsContainer.SKILL_SLOTS_NUMBER; i++) {
            // Slots holding an empty string have no skill equipped and are skipped.
            if (SkillsContainer.instance[i] != string.Empty) {
                TryToSetupSkillOnScreen(SkillsContainer.instance[i], i);
            }
        }
    }

    private void TryToSetupSkillOnScreen(string equippedSkillName, int position) {
        for (int index = 0; index < skills.Count; index++) {
            Skill skill = skills[index];
            // The inactive check stops the same skill object from being claimed twice, since
            // SetupSkillOnScreen activates it.
            if (equippedSkillName == skill.SkillName && !skill.gameObject.activeSelf) {
                SetupSkillOnScreen(skill.GetComponent<RectTransform>(), position);
                return;
            }
        }
    }

    private void SetupSkillOnScreen(RectTransform skill, int inventoryIndex) {
        skill.transform.position = SkillsInventorySlots[inventoryIndex].transform.position;
        skill.gameObject.SetActive(true);
    }

    public void DeactivateSkills() {
        for(int i = 0; i < skills.Count; i++) {
            skills[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the named skill in slot 0 and hides every other skill; a matching skill that is already
    /// active also lands in the else branch and is hidden.
    /// </summary>
    public void SetupTutorialSkills(string skillName) {
        for(int i = 0; i < skills.Count; i++) {
            Skill skill = skills[i];
            if (skill.SkillName == skillName && !skill.gameObject.activeSelf) {
                SetupSkillOnScreen(skill.GetComponent<RectTransform>(), 0);
            }
            else {
                skill.gameObject.SetActive(false);
            }
        }
    }

    public void WinGameUI(int killedEnemies, int earnedMoney, float gainedExperience) {
        adsController.ShowInterstitialLevelAd();
        levelClearedNumber.text = Data.instance.CurrentPlayedLevel.ToString();
        tableWinFader.SetFadingIn(.12f);
        FindObjectOfType<LevelClearedFillLabels>().SetOnFinishedValues(killedEnemies, earnedMoney, gainedExperience); 
    }

    public void UpdateStars(int starCount) {
        // starCount is 1-based, so 3 stars picks index 2; values below 1 are outside the list.
        starImage.GetComponent<Image>().sprite = starsSpriteList[starCount - 1];
    }

    public void UpdateBonusDiamonds(int bonusDiamonds) {
        // Same 1-based lookup as UpdateStars.
        bonusDiamondImage.GetComponent<Image>().sprite = bonusDiamondsSpritesList[bonusDiamonds - 1];
    }

    public void UpdateEarnedMoneyUI(int currentMoney) {
        moneyTextAnimator.SetTrigger(MONEY_POPUP_ANIMATION_TRIGGER);
        moneyText.text = currentMoney.ToString();
    }

    public void UpdateGoldenRecordsBonus(int bonus) {
        bonusGoldenRecords.SetActive(true);
    }

    public void UpdateMoneyBonus(int bonus) {
        bonusMoney.SetActive(true);
    }

    public void GameOver() {
        SoundManager.instance.PlaySoundOver();
        // A time scale of zero freezes scaled time, so gameplay and deltaTime-driven updates stop
        // while the game-over table is shown.
        Time.timeScale = 0f;
        tableGameOverFader.SetFadingIn(.12f);
        FillGameOverPanel();
    }

    private void FillGameOverPanel() {
        enemiesKilledText.text = "ENEMIES KILLED: " + gameManager.CountEnemyDie;
        moneyGainedText.text = "MONEY EARNED: " + gameManager.EarnedMoney;
        if (Data.instance.SurvivalLevel) {
            // Best survival time is stored per theme. GetFloat returns 0 when the key is missing,
            // so the first positive run is always saved.
            if(gameManager.TimePlayed > PlayerPrefs.GetFloat(Data.instance.theme.ToString() + "_Time")) {
                PlayerPrefs.SetFloat(Data.instance.theme.ToString() + "_Time", gameManager.TimePlayed);
            }
            enemiesLeftText.text = "TOTAL TIME: " + FloatToTimeString(gameManager.TimePlayed);
        }
        else {
            enemiesLeftText.text = "ENEMIES LEFT: " + gameManager.EnemiesLeft;
        }

        // The continue button is enabled only when GameManager allows the level to resume.
        continueGameButton.interactable = gameManager.CanContinueLevel;
    }

    private string FloatToTimeString(float time) {
        // Whole minutes, then seconds padded to two digits: 125.7 becomes "2:05".
        return string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);
    }

    public void FadeOutGameOverPanel() {
        tableGameOverFader.SetFadingOut(.12f);
    }

    public void UpdateHealthSlider(float currentHealth, float maxHealth) {
        float healthRatio = currentHealth / maxHealth;
        // Each call starts a new drain from the current fill; the loop stops once fill goes below
        // the ratio, so the bar ends up to one barStep under it.
        healthBarCoroutine = StartCoroutine(HealthBarCoroutine(healthRatio));
    }

    public void RefillHealthSlider(float amountToFill) {
        maxHealthImage.fillAmount = amountToFill;
        // Setting the fill first and then stopping the stored drain keeps it from pulling the
        // refilled bar back down.
        StopCoroutine(healthBarCoroutine);
    }

    private IEnumerator HealthBarCoroutine(float purposeBarValue) {
        while (maxHealthImage.fillAmount >= purposeBarValue) {
            maxHealthImage.fillAmount -= barStep;
            yield return new WaitForEndOfFrame();
        }
    }

    public void UpdateArmorSlider(float actualArmor, float maxArmor) {
        float armorRatio = actualArmor / maxArmor;
        StartCoroutine(ArmorBarCoroutine(armorRatio));
    }

    private IEnumerator ArmorBarCoroutine(float purposeBarValue) {
        while (maxArmorImage.fillAmount >= purposeBarValue) {
            maxArmorImage.fillAmount -= barStep;
            yield return new WaitForEndOfFrame();
        }
    }

    public void UpdateWaveProgressBar(float actualProgress, float maxProgress) {
        float progressRatio = actualProgress / maxProgress;
        StartCoroutine(WaveProgressBarCoroutine(progressRatio));
    }

    private IEnumerator WaveProgressBarCoroutine(float purposeBarValue) {
        // The fill and the enemy-head slider move by the same step, so the head stays at the bar's
        // leading edge until the fill reaches the ratio.
        while (maxWaveProgressBarImage.fillAmount < purposeBarValue) {
            maxWaveProgressBarImage.fillAmount += barStep;
            enemyHeadSlider.value += barStep;
            yield return new WaitForEndOfFrame();
        }
    }

    public void EnemiesHeadsChange(Sprite sprite) {
        enemyHead.sprite = sprite;
    }

    /// <summary>
    /// Takes alpha by ref so the caller gets the stepped value back before checking bounds and
    /// writing the color.
    /// </summary>
    private void SetSoloBarAlpha(ref float alphaColor) {
        if (vocalistBarAlphaGoUp) {
            alphaColor += 1.5f * Time.deltaTime;
        }
        else {
            alphaColor -= 1.5f * Time.deltaTime;
        }
    }

    private void SetVocalistBarAlphaGoUp(float alphaColor) {
        if (alphaColor <= 0f) {
            vocalistBarAlphaGoUp = true;
        }

        if (alphaColor >= 1f) {
            vocalistBarAlphaGoUp = false;
        }
    }

    public void FacebookShare() {
        GameManager gm = FindObjectOfType<GameManager>();
        string fbAppId = "YOUR_FACEBOOK_APP_ID";
        string fbPostUrl = "http://www.facebook.com/dialog/feed";
        string appLinkUrl = "http://www.facebook.com";
        string name = "Music Defender!";
        string caption = "Wow! I killed " + gm.CountEnemyDie.ToString() + " and unlocked " + SavedGameProgress.instance.maxUnlockedLevel.ToString() + " enemies!";
        string description = "https://play.google.com/store/apps/details?id=com.DradeDor.MusicDefender";
        Application.OpenURL(fbPostUrl + "?app_id=" + fbAppId + "&link=" + WWW.EscapeURL(description) + "&caption=" + WWW.EscapeURL(name) + "&description=" + WWW.EscapeURL(caption) + "&redirect_uri=" + WWW.EscapeURL(appLinkUrl)); 
    }
}
