/*
 * Shows the ads that players ask for: a reward video from the map and an interstitial from the menu's
 * "more games" button. Instance gives the scene's copy, or makes one when the scene has none; it
 * survives scene loads. Each ad is requested when the last one was shown, so the next is on its way.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsControl : MonoBehaviour
{
    private static AdsControl internalInstance;

    [SerializeField] private string interstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    [SerializeField] private string rewardVideoId = "YOUR_REWARD_VIDEO_AD_UNIT_ID";

    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardVideo;

    public static AdsControl Instance
    {
        get
        {
            if (internalInstance == null)
            {
                internalInstance = new GameObject("AdsControl").AddComponent<AdsControl>();
            }

            return internalInstance;
        }
    }

    private void Awake()
    {
        if (internalInstance == null)
        {
            internalInstance = this;
            DontDestroyOnLoad(gameObject);
            rewardVideo = RewardBasedVideoAd.Instance;
            RequestRewardVideo();
            RequestInterstitial();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void RequestRewardVideo()
    {
        rewardVideo.LoadAd(new AdRequest.Builder().Build(), rewardVideoId);
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowRewardVideo()
    {
        rewardVideo.Show();
        RequestRewardVideo();
    }

    public void showAds()
    {
        interstitial.Show();
        interstitial.Destroy();
        RequestInterstitial();
    }
}
