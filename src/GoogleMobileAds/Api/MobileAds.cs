using System;
using System.Reflection;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The entry point for the Google Mobile Ads plugin to initialize the Mobile Ads SDK.
    /// </summary>
    public class MobileAds
    {
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        public static void Initialize(string appId)
        {
            client.Initialize(appId);
        }

        /// <summary>
        /// Retrieves the platform's mobile ads client from the client factory.
        /// </summary>
        private static IMobileAdsClient GetMobileAdsClient()
        {
            Type type = Type.GetType("GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
            MethodInfo method = type.GetMethod("MobileAdsInstance",
                BindingFlags.Public | BindingFlags.Static);
            return (IMobileAdsClient)method.Invoke(null, null);
        }
    }
}
