// Stands in for the Google Mobile Ads SDK's ad formats (banner, interstitial, rewarded video) and its
// ad request. No ad network is reached from here: every ad is requested, shown and destroyed with no
// ad in it, and each step says so in the log.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        private readonly int width;
        private readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return width + "x" + height;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ads stand-in: banner " + adUnitId + " (" + size + ", " + position + ") requested; no ad served");
        }

        public void Destroy()
        {
            Debug.Log("Ads stand-in: banner " + adUnitId + " destroyed; no ad was shown");
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ads stand-in: interstitial " + adUnitId + " requested; no ad served");
        }

        public void Show()
        {
            Debug.Log("Ads stand-in: interstitial " + adUnitId + " shown; no ad to show");
        }

        public void Destroy()
        {
            Debug.Log("Ads stand-in: interstitial " + adUnitId + " destroyed");
        }
    }

    /// <summary>The one rewarded-video client of the app, as the SDK gives it.</summary>
    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private string adUnitId;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log("Ads stand-in: reward video " + adUnitId + " requested; no ad served");
        }

        public void Show()
        {
            Debug.Log("Ads stand-in: reward video " + adUnitId + " shown; no ad to show, no reward");
        }
    }
}
