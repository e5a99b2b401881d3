// Stand-in player's ads hook: a reset leaves every ad network fresh (no subscribers, nothing loaded, test switches off).
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        static partial void ResetAds()
        {
            MobileAds.FailLoadsForTests = false;
            RewardBasedVideoAd.Forget();
            Advertisement.Forget();
            global::Mintegral.Forget();
        }
    }
}
