using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    /// <summary>
    /// Android implementation of the IMobileAdsClient for handling Mobile Ads SDK requests.
    /// </summary>
    public class MobileAdsClient : IMobileAdsClient
    {
        private static MobileAdsClient instance = new MobileAdsClient();

        /// <summary>
        /// Gets the single instance of the Android mobile ads client.
        /// </summary>
        /// <value>The instance.</value>
        public static MobileAdsClient Instance
        {
            get
            {
                return instance;
            }
        }

        private MobileAdsClient()
        {
        }

        /// <summary>
        /// Google Mobile Ads Android library's initialize.
        /// </summary>
        /// <param name="appId">Application identifier.</param>
        public void Initialize(string appId)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            // Get unity's activity context.
            AndroidJavaObject activity =
                unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            // Call static initialize method.
            AndroidJavaClass mobileAds =
                new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
            mobileAds.CallStatic("initialize", activity, appId);
        }
    }
}
