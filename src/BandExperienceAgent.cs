/*
 * Tracks band experience, levels the band up and hands out a random reward on each level-up,
 * writing every change into SavedPlayerVariables and saving straight away. SetBandExp is the entry
 * point. The static AddBandExperience scales the gain and stores it, SetBandExp reads the saved
 * total back, and reaching EXPERIENCE_MAX_AMOUNT runs IncrementBandLevel and then the level-up
 * banners and prize. Both banner images share one sprite, so the prize picture shows on the
 * level-cleared and game-over screens alike.
 */
using UnityEngine;
using UnityEngine.UI;

public class BandExperienceAgent : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's first frame has run.
    /// </summary>
    public static BandExperienceAgent instance;

    public const float EXPERIENCE_MAX_AMOUNT = 1000.0f;
    /// <summary>
    /// Only a third of raw experience is banked; e.g. a gain of 300 becomes 100 before RoundTo5.
    /// </summary>
    public const float EXPERIENCE_GROWTH_MULTIPLIER = 1 / 3f;
    public static string ANIM_BAND_LEVEL_INFO = "BandLevelInfo";

    [SerializeField]
    private Image experienceFillImage;
    [SerializeField]
    private Text bandLevelText;
    [SerializeField]
    private Image bandLevelIncrementInfoLevelCleared;
    [SerializeField]
    private Image bandLevelIncrementInfoGameOver;
    [SerializeField]
    private Sprite goldenRecordsRewardImage;
    [SerializeField]
    private Sprite moneyRewardImage;
    [SerializeField]
    private Sprite diamondsRewardImage;

    private enum PrizeType
    {
        Money,
        GoldenRecords,
        Diamonds
    }
    private float currentBandExperience;
    private int bandCurrentLevel;

    void Start()
    {
        instance = this;
    }

    public void SetBandExp(float bandExperienceGained)
    {
        AddBandExperience(bandExperienceGained);
        // Read back from the save rather than kept locally, because the static AddBandExperience
        // writes the saved value directly.
        currentBandExperience = SavedPlayerVariables.instance.bandExperience;
        PlayerProgress.SavePlayerProgress();

        // Checked once per call, so at most one level is gained here and anything above 1000 stays
        // banked.
        if (currentBandExperience >= EXPERIENCE_MAX_AMOUNT)
        {
            IncrementBandLevel();
            ActivateBandLevelInfo();
        }
    }

    private void ActivateBandLevelInfo()
    {
        bandLevelIncrementInfoLevelCleared.gameObject.SetActive(true);
        bandLevelIncrementInfoGameOver.gameObject.SetActive(true);
        bandLevelIncrementInfoLevelCleared.GetComponent<Animator>().SetTrigger(ANIM_BAND_LEVEL_INFO);
        bandLevelIncrementInfoGameOver.GetComponent<Animator>().SetTrigger(ANIM_BAND_LEVEL_INFO);
        IncrementBandLevelPrizeChooser();
    }

    public void IncrementBandLevelPrizeChooser()
    {
        // Random.Range with int arguments excludes the upper bound, so with three names this
        // yields 0, 1 or 2, mapping to Money, GoldenRecords and Diamonds in declaration order.
        int typeIndex = Random.Range(0, System.Enum.GetNames(typeof(PrizeType)).Length);

        switch ((PrizeType)typeIndex)
        {
            case PrizeType.GoldenRecords:
                ChangeBandLevelInfoSprite(goldenRecordsRewardImage);
                MoneyManager.AddGoldenRecord(3);
                break;
            case PrizeType.Money:
                ChangeBandLevelInfoSprite(moneyRewardImage);
                MoneyManager.AddMoney(25);
                break;
            case PrizeType.Diamonds:
                ChangeBandLevelInfoSprite(diamondsRewardImage);
                MoneyManager.AddDiamonds(1);
                break;
            default:
                break;
        }
    }

    private void ChangeBandLevelInfoSprite(Sprite bandLevelInfoSprite)
    {
        bandLevelIncrementInfoLevelCleared.sprite = bandLevelInfoSprite;
        bandLevelIncrementInfoGameOver.sprite = bandLevelInfoSprite;
    }

    public void IncrementBandLevel()
    {
        bandCurrentLevel = SavedPlayerVariables.instance.bandLevel;
        currentBandExperience = SavedPlayerVariables.instance.bandExperience;
        bandCurrentLevel++;
        SavedPlayerVariables.instance.bandLevel = bandCurrentLevel;
        // Surplus carries over: 1040 saved experience becomes the next level with 40 left.
        currentBandExperience -= EXPERIENCE_MAX_AMOUNT;
        SavedPlayerVariables.instance.bandExperience = currentBandExperience;
        PlayerProgress.SavePlayerProgress();
    }

    public static void AddBandExperience(float bandExperienceGained)
    {
        float bandExperience = SavedPlayerVariables.instance.bandExperience;

        bandExperience += (bandExperienceGained * EXPERIENCE_GROWTH_MULTIPLIER).RoundTo5();
        SavedPlayerVariables.instance.bandExperience = bandExperience;
        PlayerProgress.SavePlayerProgress();
    }
}
