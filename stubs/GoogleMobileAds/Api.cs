// Stand-in for the Google Mobile Ads SDK's in-app purchase types (GoogleMobileAds.Api) that
// GoogleMobileAds.Android.CustomInAppPurchase implements and uses; only the types are named.
namespace GoogleMobileAds.Api
{
	public interface ICustomInAppPurchase
	{
	}

	public enum PurchaseResolutionType
	{
	}
}
