using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
    internal class GoogleMobileAdsClientFactory
    {
        internal static IBannerClient BuildBannerClient()
        {
#if UNITY_EDITOR || (!UNITY_ANDROID && !UNITY_IPHONE)
            return new GoogleMobileAds.Editor.BannerClient();
#elif UNITY_ANDROID
            return new GoogleMobileAds.Android.BannerClient();
#elif UNITY_IPHONE
            return new GoogleMobileAds.iOS.BannerClient();
#endif
        }

        internal static IInterstitialClient BuildInterstitialClient()
        {
#if UNITY_EDITOR || (!UNITY_ANDROID && !UNITY_IPHONE)
            return new GoogleMobileAds.Editor.InterstitialClient();
#elif UNITY_ANDROID
            return new GoogleMobileAds.Android.InterstitialClient();
#elif UNITY_IPHONE
            return new GoogleMobileAds.iOS.InterstitialClient();
#endif
        }

        internal static IRewardBasedVideoAdClient BuildRewardBasedVideoAdClient()
        {
#if UNITY_EDITOR || (!UNITY_ANDROID && !UNITY_IPHONE)
            return new GoogleMobileAds.Editor.RewardBasedVideoAdClient();
#elif UNITY_ANDROID
            return new GoogleMobileAds.Android.RewardBasedVideoAdClient();
#elif UNITY_IPHONE
            return new GoogleMobileAds.iOS.RewardBasedVideoAdClient();
#endif
        }
    }
}
