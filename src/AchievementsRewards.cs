/*
 * Pays the prize of a claimed achievement and shows it over a darkened background. The kind of
 * prize is drawn at random, as for a band level-up; its amount grows with the tier being claimed
 * (tier 0 pays the base amount, tier 4 five times that). The amount is shown with the number
 * sprites of the AmountTextProvider beside it, as the daily rewards do.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsRewards : MonoBehaviour
{
    private enum PrizeType
    {
        Money,
        GoldenRecords,
        Diamonds
    }

    private const int MONEY_PRIZE = 100;
    private const int GOLDEN_RECORDS_PRIZE = 5;
    private const int DIAMONDS_PRIZE = 1;
    private const float PRIZE_SHOWING_TIME = 2f;

    [SerializeField]
    private CanvasFader background;
    [SerializeField]
    private Image prizeImage;
    [SerializeField]
    private Image prizeAmountImage;
    [SerializeField]
    private Sprite moneyRewardImage;
    [SerializeField]
    private Sprite goldenRecordsRewardImage;
    [SerializeField]
    private Sprite diamondsRewardImage;

    private AmountTextProvider amountTextProvider;

    private void Awake()
    {
        amountTextProvider = GetComponent<AmountTextProvider>();
    }

    public void AchievementPrizeChooser(int achievementLevel)
    {
        int tierFactor = achievementLevel + 1;
        int typeIndex = Random.Range(0, System.Enum.GetNames(typeof(PrizeType)).Length);

        switch ((PrizeType)typeIndex)
        {
            case PrizeType.Money:
                MoneyManager.AddMoney(MONEY_PRIZE * tierFactor);
                ShowPrize(moneyRewardImage, MONEY_PRIZE * tierFactor);
                break;
            case PrizeType.GoldenRecords:
                MoneyManager.AddGoldenRecord(GOLDEN_RECORDS_PRIZE * tierFactor);
                ShowPrize(goldenRecordsRewardImage, GOLDEN_RECORDS_PRIZE * tierFactor);
                break;
            case PrizeType.Diamonds:
                MoneyManager.AddDiamonds(DIAMONDS_PRIZE * tierFactor);
                ShowPrize(diamondsRewardImage, DIAMONDS_PRIZE * tierFactor);
                break;
            default:
                break;
        }
    }

    private void ShowPrize(Sprite prizeSprite, int amount)
    {
        prizeImage.sprite = prizeSprite;
        prizeAmountImage.sprite = amountTextProvider.GetSprite(amount);
    }

    public IEnumerator ActivateBackground()
    {
        background.GetComponent<CanvasGroup>().alpha = 0f;
        background.gameObject.SetActive(true);
        background.SetFadingIn();
        yield return new WaitForCanvasFader(background);
        yield return new WaitForSeconds(PRIZE_SHOWING_TIME);
    }

    public IEnumerator DeactivateBackground()
    {
        background.SetFadingOut();
        yield return new WaitForCanvasFader(background);
        background.gameObject.SetActive(false);
    }
}
