// Stand-in for the Google Mobile Ads SDK's client interfaces (GoogleMobileAds.Common) and the
// editor clients (GoogleMobileAds.Editor) that GoogleMobileAdsClientFactory builds off-device.
// No member of them is called; they show no ads.
namespace GoogleMobileAds.Common
{
	public interface IBannerClient
	{
	}

	public interface IInterstitialClient
	{
	}

	public interface IRewardBasedVideoAdClient
	{
	}
}

namespace GoogleMobileAds.Editor
{
	public class BannerClient : GoogleMobileAds.Common.IBannerClient
	{
	}

	public class InterstitialClient : GoogleMobileAds.Common.IInterstitialClient
	{
	}

	public class RewardBasedVideoAdClient : GoogleMobileAds.Common.IRewardBasedVideoAdClient
	{
	}
}
