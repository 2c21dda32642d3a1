// Stand-in for the Google Mobile Ads SDK's MobileAds: there is no ad network; it only notes the app.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[ads] initialized for app " + appId);
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }
}
