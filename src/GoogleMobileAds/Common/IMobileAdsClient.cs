namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Client for handling Mobile Ads Android/iOS library requests.
    /// </summary>
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}
