/*
 * Drives the shop panel that shows one pack's price, contents and best-price badge, and buys the
 * selected pack. UpdatePanels resets the pack buttons to their unclicked sprites, stores the new
 * values and starts fading the current texts and images out. It then runs two coroutines that wait
 * on a fader, swap in the stored values and fade back in. BuyPack picks the IAPManager purchase
 * from PackName, then refreshes the map UI's money and golden record displays. Start fetches the
 * faders that UpdatePanels uses, so it must have run first.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public string PackName
    {
        get;
        set;
    }

    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this component's Start has run.
    /// </summary>
    public static ShopManager instance;

    [SerializeField] private Text priceText;
    [SerializeField] private Text moneyText;
    [SerializeField] private Text goldenRecordsText;
    [SerializeField] private Text diamondsText;
    [SerializeField] private GameObject imagesParent;
    [SerializeField] private Image moneyImage;
    [SerializeField] private Image recordsImage;
    [SerializeField] private Image diamondsImage;
    [SerializeField] private Image bestPriceImage;

    [SerializeField] private Button starterPack;
    [SerializeField] private Button smallPack;
    [SerializeField] private Button mediumPack;
    [SerializeField] private Button largePack;
    [SerializeField] private Button hugePack;

    [SerializeField] private Sprite unclickedStarterPack;
    [SerializeField] private Sprite unclickedSmallPack;
    [SerializeField] private Sprite unclickedMediumPack;
    [SerializeField] private Sprite unclickedLargePack;
    [SerializeField] private Sprite unclickedHugePack;

    /// <summary>
    /// PackName must equal one of these strings exactly for BuyPack to find a purchase; the match
    /// is on the string value, not the constant's name.
    /// </summary>
    private const string STARTER_PACK = "starterPack";
    private const string SMALL_PACK = "smallPack";
    private const string MEDIUM_PACK = "mediumPack";
    private const string LARGE_PACK = "bigPack";
    private const string HUGE_PACK = "hugePack";

    private const float FADING_TIME = 0.12f;

    private CanvasFader priceFader;
    private CanvasFader moneyFader;
    private CanvasFader recordsFader;
    private CanvasFader diamondsFader;
    private CanvasFader imagesFader;

    /// <summary>
    /// Held until the fade-out wait ends, so the old images stay on screen while they fade and the
    /// new ones appear only as they fade in.
    /// </summary>
    private Sprite newMoneySprite;
    private Sprite newRecordsSprite;
    private Sprite newDiamondsSprite;

    private float price;
    private int money;
    private int goldenRecords;
    private int diamonds;

    private void Start()
    {
        instance = this;

        priceFader = priceText.GetComponent<CanvasFader>();
        moneyFader = moneyText.GetComponent<CanvasFader>();
        recordsFader = goldenRecordsText.GetComponent<CanvasFader>();
        diamondsFader = diamondsText.GetComponent<CanvasFader>();
        imagesFader = imagesParent.GetComponent<CanvasFader>();

        // Selects the starter pack by default, so BuyPack has a valid case before any other pack
        // is set.
        PackName = STARTER_PACK;
    }

    public void UpdatePanels(float price, int money, Sprite moneyImage, int goldenRecords, Sprite recordsImage, int diamonds, Sprite diamondsImage, bool isBestPrice)
    {
        ChangeButtonSprites();

        this.price = price;
        this.money = money;
        this.goldenRecords = goldenRecords;
        this.diamonds = diamonds;

        newMoneySprite = moneyImage;
        newRecordsSprite = recordsImage;
        newDiamondsSprite = diamondsImage;

        // Fading out starts before the coroutines, and each coroutine yields on a fader that was
        // just told to fade out.
        HideTexts();
        HideImages();
        StartCoroutine(ShowTexts());
        StartCoroutine(ShowImages(isBestPrice));
    }

    private void ChangeButtonSprites()
    {
        starterPack.GetComponent<Image>().sprite = unclickedStarterPack;
        smallPack.GetComponent<Image>().sprite = unclickedSmallPack;
        mediumPack.GetComponent<Image>().sprite = unclickedMediumPack;
        largePack.GetComponent<Image>().sprite = unclickedLargePack;
        hugePack.GetComponent<Image>().sprite = unclickedHugePack;
    }

    private void BestPriceImage(bool isBestPrice)
    {
        if (isBestPrice)
        {
            bestPriceImage.GetComponent<CanvasFader>().SetFadingIn(FADING_TIME);
        }
        else
        {
            bestPriceImage.GetComponent<CanvasFader>().SetFadingOut(FADING_TIME);
        }
    }

    #region Texts

    private IEnumerator ShowTexts()
    {
        // Only recordsFader is awaited; the other three text faders started their fade-out in the
        // same call with the same FADING_TIME.
        yield return new WaitForCanvasFader(recordsFader);
        ChangeTexts();
        priceFader.SetFadingIn(FADING_TIME);
        moneyFader.SetFadingIn(FADING_TIME);
        recordsFader.SetFadingIn(FADING_TIME);
        diamondsFader.SetFadingIn(FADING_TIME);
    }

    private void ChangeTexts()
    {
        priceText.text = price + " $";
        moneyText.text = money.ToString();
        diamondsText.text = diamonds.ToString();
        // A count of 0 or less leaves the field blank, so 0 shows nothing and 5 shows "5"; the
        // other counts always print, even 0.
        goldenRecordsText.text = goldenRecords > 0 ? goldenRecords.ToString() : string.Empty;
    }

    private void HideTexts()
    {
        priceFader.SetFadingOut(FADING_TIME);
        moneyFader.SetFadingOut(FADING_TIME);
        recordsFader.SetFadingOut(FADING_TIME);
        diamondsFader.SetFadingOut(FADING_TIME);
    }
    #endregion

    #region Images
    private IEnumerator ShowImages(bool isBestPrice)
    {
        yield return new WaitForCanvasFader(imagesFader);
        ChangeImages();
        imagesFader.SetFadingIn(FADING_TIME);

        // The badge fade starts after the images fade-in; HideImages always fades it out, so a
        // pack that is not best price keeps it hidden.
        BestPriceImage(isBestPrice);
    }

    private void ChangeImages()
    {
        moneyImage.sprite = newMoneySprite;
        recordsImage.sprite = newRecordsSprite;
        diamondsImage.sprite = newDiamondsSprite;
    }

    private void HideImages()
    {
        imagesFader.SetFadingOut(FADING_TIME);
        bestPriceImage.GetComponent<CanvasFader>().SetFadingOut(FADING_TIME);
    }
    #endregion

    public void BuyPack()
    {
        // Looked up before the purchase and used after it; the UI refresh runs whenever the switch
        // ends, including when PackName matches no case.
        var uiManager = FindObjectOfType<MapUIManager>();

        switch (PackName)
        {
            case STARTER_PACK:
                {
                    IAPManager.Instance.BuyStarterPack();
                    break;
                }
            case SMALL_PACK:
                {
                    IAPManager.Instance.BuySmallPack();
                    break;
                }
            case MEDIUM_PACK:
                {
                    IAPManager.Instance.BuyMediumPack();
                    break;
                }
            case LARGE_PACK:
                {
                    IAPManager.Instance.BuyLargePack();
                    break;
                }
            case HUGE_PACK:
                {
                    IAPManager.Instance.BuyHugePack();
                    break;
                }
        }

        uiManager.UpdateMoneyUI();
        uiManager.UpdateGoldenRecordsUI();
    }
}
