/*
 * Runs a daily-reward calendar: it reads the saved day index, ticks the days already claimed, dims
 * later days, and allows one claim per calendar date. A claim pays the reward chosen by the sprite
 * name of the claimed day's image, doubled if an ad watch was registered while connected. It then
 * advances the day index and saves it together with today's date. A coroutine fades the reward
 * panel layers in one after another, shimmers them, holds, and fades them out. The speed and delay
 * fields are shared between that coroutine and SpeedUpRewardShowing, which can shorten a showing
 * while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyRewards : MonoBehaviour
{
    [SerializeField]
    private Image[] daysImages;
    [SerializeField]
    private GameObject[] rewardReceivedTickImages;
    [SerializeField]
    private GameObject glowEffect;
    [SerializeField]
    private Button getRewardButton;
    [SerializeField]
    private Button adBonusButton;
    [SerializeField]
    private GameObject background;
    [SerializeField]
    private GameObject receiveRewardPanel;

    [Header("Received reward UI")]
    [SerializeField]
    private Image receivedRewardCaseImage;
    [SerializeField]
    private Image receivedRewardImageBackground;
    [SerializeField]
    private Image receivedRewardImage;
    [SerializeField]
    private Image receivedRewardTextImage;
    [SerializeField]
    private Image receivedBonusImage;

    private const string SMALL_AWARD_MONEY_NAME = "SmallMoney";
    private const string BIG_AWARD_MONEY_NAME = "BigMoney";
    private const string SMALL_AWARD_GOLDEN_RECORDS_NAME = "SmallGoldenRecords";
    private const string BIG_AWARD_GOLDEN_RECORDS_NAME = "BigGoldenRecords";
    private const string SMALL_AWARD_DIAMONDS_NAME = "SmallDiamonds";
    private const string BIG_AWARD_DIAMONDS_NAME = "BigDiamonds";
    private const string SUPRISE_AWARD_NAME = "SupriseAward";

    private const int SMALL_MONEY_AWARD = 100;
    private const int BIG_MONEY_AWARD = 500;
    private const int SMALL_DIAMONDS_AWARD = 1;
    private const int BIG_DIAMONDS_AWARD = 3;
    private const int SMALL_GOLDEN_RECORDS_AWARD = 5;
    private const int BIG_GOLDEN_RECORDS_AWARD = 10;

    private const int MONEY_TOSS_AWARD = 100;
    private const int DIAMONDS_TOSS_AWARD = 2;
    private const int GOLDEN_RECORDS_TOSS_AWARD = 10;

    private AmountTextProvider dailyRewardsTextProvider;
    /// <summary>
    /// Zero-based index of the next day to claim, running 0 to 27 before wrapping to 0, and saved
    /// to SavedAchievements on each claim.
    /// </summary>
    private int currentDay;
    /// <summary>
    /// Cleared after a claim or when the saved claim date is today; it decides whether the glow and
    /// the claim buttons are offered on load.
    /// </summary>
    private bool rewardNotReceivedYet = true;
    /// <summary>
    /// Set only by AdIsWatched when a connection check passes; it doubles every payout through
    /// GetDailyRewardFactor and lets the bonus image fade in.
    /// </summary>
    private bool adWatched;

    /// <summary>
    /// Per-frame alpha steps and hold time for ShowReceivedReward, reset at the start of each
    /// showing and scaled by SpeedUpRewardShowing.
    /// </summary>
    private float alphaInSpeed;
    private float alphaOutSpeed;
    private float timeToWaitWhileShowing;
    /// <summary>
    /// Makes SpeedUpRewardShowing act once per showing, and also decides whether the bonus image
    /// gets its own shimmer.
    /// </summary>
    private bool isBeingRewinded;
    private WaitForSeconds rewardShowingDelay;

    private void Awake()
    {
        dailyRewardsTextProvider = GetComponent<AmountTextProvider>();

        currentDay = SavedAchievements.instance.dailyRewardsCurrentDay;
        SetDayImagesView();
        // Ticks every day before the current one, e.g. currentDay 3 ticks indices 2, 1 and 0.
        for (int i = currentDay - 1; i >= 0; i--)
        {
            rewardReceivedTickImages[i].SetActive(true);
        }

        SetNotReceivedYetReward();
    }

    private void OnDisable()
    {
        receivedRewardCaseImage.gameObject.SetActive(false);
        receivedRewardImageBackground.gameObject.SetActive(false);
        receivedRewardCaseImage.gameObject.SetActive(false);
    }

    public void ReceiveReward()
    {
        SoundManager.instance.PlayClaimSound();
        int dailyRewardFactor = GetDailyRewardFactor();

        // SetRewardReceived advances currentDay, so GetReceivedDayImage below resolves to the day
        // just claimed rather than the next one.
        SetRewardReceived();

        // The claimed image's sprite name picks currency and amount, and unmatched names pay
        // nothing; e.g. BigMoney after an ad pays 500 × 2 = 1000.
        switch (GetReceivedDayImage().sprite.name)
        {
            case SMALL_AWARD_MONEY_NAME:
                {
                    MoneyManager.AddMoney(SMALL_MONEY_AWARD * dailyRewardFactor);
                    break;
                }
            case BIG_AWARD_MONEY_NAME:
                {
                    MoneyManager.AddMoney(BIG_MONEY_AWARD * dailyRewardFactor);
                    break;
                }
            case SMALL_AWARD_DIAMONDS_NAME:
                {
                    MoneyManager.AddDiamonds(SMALL_DIAMONDS_AWARD * dailyRewardFactor);
                    break;
                }
            case BIG_AWARD_DIAMONDS_NAME:
                {
                    MoneyManager.AddDiamonds(BIG_DIAMONDS_AWARD * dailyRewardFactor);
                    break;
                }
            case SMALL_AWARD_GOLDEN_RECORDS_NAME:
                {
                    MoneyManager.AddGoldenRecord(SMALL_GOLDEN_RECORDS_AWARD * dailyRewardFactor);
                    break;
                }
            case BIG_AWARD_GOLDEN_RECORDS_NAME:
                {
                    MoneyManager.AddGoldenRecord(BIG_GOLDEN_RECORDS_AWARD * dailyRewardFactor);
                    break;
                }
            case SUPRISE_AWARD_NAME:
                {
                    // Uses the already incremented currentDay, the same value TossTextAmountAward
                    // reads, so the paid currency matches the amount shown.
                    TossSupriseAward(dailyRewardFactor);
                    break;
                }
            default:
                {
                    break;
                }
        }

        PlayerProgress.SavePlayerProgress();

        // Shows the panel that the coroutine fades in and hides again when it ends.
        receiveRewardPanel.SetActive(true);
        StartCoroutine(ShowReceivedReward());
    }

    private void TossSupriseAward(int dailyRewardFactor)
    {
        // Picks the currency by currentDay % 3 and adds to SavedPlayerVariables directly; e.g.
        // claiming index 4 leaves currentDay 5, 5 % 3 = 2, giving 10 golden records, or 20 after
        // an ad.
        switch (currentDay % 3)
        {
            case 0:
                {
                    // Money
                    SavedPlayerVariables.instance.earnedMoney += MONEY_TOSS_AWARD * dailyRewardFactor;
                    break;
                }
            case 1:
                {
                    // Diamonds
                    SavedPlayerVariables.instance.earnedDiamonds += DIAMONDS_TOSS_AWARD * dailyRewardFactor;
                    break;
                }
            case 2:
                {
                    // GoldenRecords
                    SavedPlayerVariables.instance.earnedGoldenRecords += GOLDEN_RECORDS_TOSS_AWARD * dailyRewardFactor;
                    break;
                }
            default:
                {
                    break;
                }
        }
        PlayerProgress.SavePlayerProgress();
    }

    private IEnumerator ShowReceivedReward()
    {
        // Reset for every showing so a speed-up from the previous one does not carry over.
        alphaInSpeed = .03f;
        alphaOutSpeed = .045f;
        timeToWaitWhileShowing = 2f;
        isBeingRewinded = false;
        rewardShowingDelay = new WaitForSeconds(timeToWaitWhileShowing);

        // Lets the background catch pointer raycasts for the whole showing; it is turned off again
        // at the end.
        background.GetComponent<Image>().raycastTarget = true;

        // Once the reward is being shown, the ad bonus can no longer be applied.
        LockWatchAdButton();
        receivedRewardImage.sprite = GetReceivedDayImage().sprite;
        SetReceivedRewardText();
        glowEffect.SetActive(false);

        // Advances one layer per frame in order: background up to its target alpha at half speed
        // (.015 per frame by default), then the case, then image and text together with the bonus
        // at double speed; the hold starts only once all are opaque.
        while (true)
        {
            if (receivedRewardImageBackground.color.a < .5882353f)
            {
                receivedRewardImageBackground.color = Color.black.SetAlpha(receivedRewardImageBackground.color.a + alphaInSpeed * .5f);
            }
            else if (receivedRewardCaseImage.color.a < 1f)
            {
                receivedRewardCaseImage.color = Color.white.SetAlpha(receivedRewardCaseImage.color.a + alphaInSpeed);
            }
            else if (receivedRewardImage.color.a < 1f)
            {
                receivedRewardImage.color = Color.white.SetAlpha(receivedRewardImage.color.a + alphaInSpeed);
                receivedRewardTextImage.color = Color.white.SetAlpha(receivedRewardTextImage.color.a + alphaInSpeed);
                if (adWatched)
                {
                    receivedBonusImage.color = Color.white.SetAlpha(receivedBonusImage.color.a + alphaInSpeed * 2);
                }
            }
            else
            {
                // rewardShowingDelay is read when this line is reached, so a speed-up before that
                // shortens the hold from 2 s to about 0.83 s.
                yield return rewardShowingDelay;
                break;
            }

            yield return null;
        }

        // Snaps the stepped alphas to opaque white before the shimmer.
        if (adWatched)
        {
            receivedBonusImage.color = Color.white;
        }
        receivedRewardImage.color = Color.white;
        receivedRewardCaseImage.color = Color.white;
        Shimmer imageShimmer = receivedRewardImage.GetComponent<Shimmer>();
        imageShimmer.enabled = true;
        imageShimmer.ForcePlay();
        // Suspends until the single pass started by ForcePlay raises StoppedPlayingOnce.
        yield return new WaitForShimmer(imageShimmer);
        imageShimmer.enabled = false;
        imageShimmer.ResetMaterial();

        // The bonus image gets its own shimmer only when an ad was watched and the showing was
        // sped up.
        if (adWatched && isBeingRewinded)
        {
            Shimmer imageBonusShimmer = receivedBonusImage.GetComponent<Shimmer>();
            imageBonusShimmer.enabled = true;
            imageBonusShimmer.ForcePlay();
            yield return new WaitForShimmer(imageBonusShimmer);
            imageBonusShimmer.enabled = false;
            imageBonusShimmer.ResetMaterial();
        }

        if (adWatched)
        {
            receivedBonusImage.color = receivedBonusImage.color.SetAlpha(1f);
        }

        // Fades case, image, text and bonus together by .045 per frame, then the background at
        // half that rate, then stops.
        while (true)
        {
            if (receivedRewardCaseImage.color.a > 0f)
            {
                receivedRewardCaseImage.color = Color.white.SetAlpha(receivedRewardCaseImage.color.a - alphaOutSpeed);
                receivedRewardImage.color = Color.white.SetAlpha(receivedRewardImage.color.a - alphaOutSpeed);
                receivedRewardTextImage.color = Color.white.SetAlpha(receivedRewardTextImage.color.a - alphaOutSpeed);
                if (adWatched)
                {
                    receivedBonusImage.color = Color.white.SetAlpha(receivedBonusImage.color.a - alphaOutSpeed);
                }
            }
            else if (receivedRewardImageBackground.color.a > 0f)
            {
                receivedRewardImageBackground.color = Color.black.SetAlpha(receivedRewardImageBackground.color.a - alphaOutSpeed * .5f);
            }
            else
            {
                break;
            }

            yield return null;
        }

        // Stops catching raycasts and hides the panel, ending the showing.
        background.GetComponent<Image>().raycastTarget = false;
        receiveRewardPanel.SetActive(false);
    }

    private void SetReceivedRewardText()
    {
        int dailyRewardFactor = GetDailyRewardFactor();

        int reward = 0;
        // The text shows the base amount, not multiplied by the ad factor; a sprite name that
        // matches no case leaves it at 0.
        switch (GetReceivedDayImage().sprite.name)
        {
            case SMALL_AWARD_MONEY_NAME:
                {
                    reward = SMALL_MONEY_AWARD;
                    break;
                }
            case BIG_AWARD_MONEY_NAME:
                {
                    reward = BIG_MONEY_AWARD;
                    break;
                }
            case SMALL_AWARD_DIAMONDS_NAME:
                {
                    reward = SMALL_DIAMONDS_AWARD;
                    break;
                }
            case BIG_AWARD_DIAMONDS_NAME:
                {
                    reward = BIG_DIAMONDS_AWARD;
                    break;
                }
            case SMALL_AWARD_GOLDEN_RECORDS_NAME:
                {
                    reward = SMALL_GOLDEN_RECORDS_AWARD;
                    break;
                }
            case BIG_AWARD_GOLDEN_RECORDS_NAME:
                {
                    reward = BIG_GOLDEN_RECORDS_AWARD;
                    break;
                }
            case SUPRISE_AWARD_NAME:
                {
                    reward = TossTextAmountAward();
                    break;
                }
        }

        AdjustAmountSpriteSize(reward);
        receivedRewardTextImage.sprite = dailyRewardsTextProvider.GetSprite(reward);
    }

    private Image GetReceivedDayImage()
    {
        // Returns the day just claimed: currentDay - 1, or the last image when currentDay has
        // wrapped to 0.
        int receivedDay = currentDay > 0 ? currentDay - 1 : daysImages.Length - 1;
        return daysImages[receivedDay];
    }

    private void AdjustAmountSpriteSize(int amount)
    {
        const int SIZE = 70;
        // Amounts 1 to 6 get a fixed 70 × 70 text size; other amounts keep whatever size is
        // already set.
        if (amount == 1 || amount == 2 || amount == 3 || amount == 4 || amount == 5 || amount == 6)
        {
            receivedRewardTextImage.rectTransform.sizeDelta = new Vector2(SIZE, SIZE);
        }
    }

    private int TossTextAmountAward()
    {
        // Same currency choice as TossSupriseAward but returns the base amount for the text, e.g.
        // currentDay 6 gives 6 % 3 = 0, which is 100 money.
        switch (currentDay % 3)
        {
            case 0:
                {
                    // Money
                    return MONEY_TOSS_AWARD;
                }
            case 1:
                {
                    // Diamonds
                    return DIAMONDS_TOSS_AWARD;
                }
            case 2:
                {
                    // GoldenRecords
                    return GOLDEN_RECORDS_TOSS_AWARD;
                }
            default:
                {
                    return 0;
                }
        }
    }

    private void SetRewardReceived()
    {
        rewardNotReceivedYet = false;
        // The tick uses the index before IncrementDay, while the saved index is the incremented
        // one, so the next session starts on the following day.
        rewardReceivedTickImages[currentDay].SetActive(true);
        LockWatchAdButton();
        LockRewardButton();
        IncrementDay();

        SavedAchievements.instance.lastDailyRewardReceivedDate = DateTime.Today;
        SavedAchievements.instance.dailyRewardsCurrentDay = currentDay;
        PlayerProgress.SaveAchievements();
    }

    private void IncrementDay()
    {
        currentDay++;
        // Indices run 0 to 27, so after the 28th day the calendar starts again at 0.
        const int LAST_DAY = 27;
        if (currentDay > LAST_DAY)
        {
            currentDay = 0;
        }
    }

    private void SetDayImagesView()
    {
        int len = daysImages.Length;
        // Dims every day after the current one to half alpha; the current day is brightened
        // separately when it is still claimable.
        for (int i = currentDay + 1; i < len; i++)
        {
            daysImages[i].color = daysImages[i].color.SetAlpha(.5f);
        }
    }

    private int GetDailyRewardFactor()
    {
        // 2 after a registered ad watch, otherwise 1.
        return adWatched ? 2 : 1;
    }

    public void AdIsWatched()
    {
        // The ad counts only when the connection check succeeds; otherwise the button stays
        // usable.
        NetworkConnection.CheckNetworkConnection();
        if (NetworkConnection.isConnected)
        {
            adWatched = true;
            LockWatchAdButton();
        }
    }

    private void SetNotReceivedYetReward()
    {
        // Comparing with DateTime.Today limits claims to one per local calendar date, however many
        // hours have passed since the last claim.
        if(SavedAchievements.instance.lastDailyRewardReceivedDate == DateTime.Today)
        {
            rewardNotReceivedYet = false;
        }

        if (rewardNotReceivedYet)
        {
            // Opens this panel for the unclaimed reward and places the glow over today's day
            // image.
            gameObject.SetActive(true);

            glowEffect.SetActive(true);
            glowEffect.transform.position = daysImages[currentDay].transform.position;
            daysImages[currentDay].color = new Color(255, 255, 255, 1);
        }
        else
        {
            LockWatchAdButton();
            LockRewardButton();
        }
    }

    private void LockRewardButton()
    {
        // Disables the claim button and drops its shimmer and material so it stops glinting.
        getRewardButton.interactable = false;
        getRewardButton.GetComponent<Shimmer>().enabled = false;
        getRewardButton.GetComponent<Image>().material = null;
    }

    private void LockWatchAdButton()
    {
        adBonusButton.interactable = false;
        Shimmer shimmer = adBonusButton.GetComponent<Shimmer>();
        shimmer.enabled = false;
        adBonusButton.GetComponent<Image>().material = null;
    }

    public void SpeedUpRewardShowing()
    {
        // Multiplies the speeds and divides the hold by 2.4, e.g. .03 becomes .072 per frame and 2
        // s becomes about 0.83 s; later calls do nothing until the next showing resets the values.
        if (!isBeingRewinded)
        {
            isBeingRewinded = true;
            const float SPEED_UP_FACTOR = 2.4f;

            alphaInSpeed *= SPEED_UP_FACTOR;
            alphaOutSpeed *= SPEED_UP_FACTOR;
            timeToWaitWhileShowing /= SPEED_UP_FACTOR;
            rewardShowingDelay = new WaitForSeconds(timeToWaitWhileShowing);
        }
    }
}
