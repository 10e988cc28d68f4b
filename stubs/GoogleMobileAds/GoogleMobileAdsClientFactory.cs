// Stands in for the Google Mobile Ads plugin's client factory, which MobileAds looks up by reflection in
// Assembly-CSharp. It hands out the vendored Android client, whose AndroidJavaClass/AndroidJavaObject
// calls reach the engine stand-in and call nothing.
using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
    public class GoogleMobileAdsClientFactory
    {
        public static IMobileAdsClient MobileAdsInstance()
        {
            return GoogleMobileAds.Android.MobileAdsClient.Instance;
        }
    }
}
