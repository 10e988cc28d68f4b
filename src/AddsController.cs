/*
 * Shows the ads of the menus and levels through the mobile ads SDK: a banner requested while a scene
 * loads and destroyed when the next one starts, and an interstitial requested at the start of a level
 * and shown when it is won (one that was never requested is not shown). The first instance to wake starts the SDK and survives scene loads; later
 * copies are destroyed.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AddsController : MonoBehaviour
{
    private static AddsController instance;

    [SerializeField] private string appId = "YOUR_ADMOB_APP_ID";
    [SerializeField] private string bannerId = "YOUR_BANNER_AD_UNIT_ID";
    [SerializeField] private string interstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private BannerView bannerView;
    public InterstitialAd interstitial;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            MobileAds.Initialize(appId);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void RequestBanner()
    {
        DestroyBannerAd();
        bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void DestroyBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitialLevelAd()
    {
        if (interstitial != null)
        {
            interstitial.Show();
        }
    }
}
