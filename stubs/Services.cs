// Stand-ins for the ad, in-app billing and analytics services, which are not rebuilt here:
// they print what the service would do. The billing stand-in always answers unpaid.
using System.Linq;
using UnityEngine;

public enum BigBannerPosition { Left }

public interface RewardedVideoListenrer
{
	void RewardedVideoComplete();
}

public interface IGSSInAppPurchases
{
	void PurchaseSuccessful(string id);
	void PurchaseFailed(string id);
}

public static class AdsUtility
{
	public static void showAd(bool rewarded) { Debug.Log("Ads: interstitial shown"); }
	public static void showExitAd() { Debug.Log("Ads: exit ad shown"); }
	public static void hideBanner() { Debug.Log("Ads: banner hidden"); }
	public static void showBigBanner(BigBannerPosition position) { Debug.Log("Ads: big banner shown " + position); }
	public static void hideBigBanner() { Debug.Log("Ads: big banner hidden"); }
	public static void openRateApp() { Debug.Log("Ads: store page opened to rate the app"); }
	public static void removeAds() { PlayerPrefs.SetInt("RemoveAds", 1); }
	public static bool areAdsRemoved() { return PlayerPrefs.GetInt("RemoveAds", 0) == 1; }

	public static void showRewardedVideo(RewardedVideoListenrer listener)
	{
		Debug.Log("Ads: rewarded video watched");
		listener.RewardedVideoComplete();
	}
}

public class PELDERIXInAppPurchases
{
	public class SKU
	{
		public string ID;
	}

	public static PELDERIXInAppPurchases instance = new PELDERIXInAppPurchases();
	public SKU[] SKUS = Enumerable.Range(0, 19).Select(i => new SKU { ID = "product." + i }).ToArray();

	public static void PurchaseItem(string id, IGSSInAppPurchases listener)
	{
		Debug.Log("Billing: " + id + " not paid");
		listener.PurchaseFailed(id);
	}

	public static void restorePurchases(IGSSInAppPurchases listener)
	{
		Debug.Log("Billing: nothing to restore");
	}
}

public static class CustomAnalytics
{
	public static void logDesignEvent(string name) { Debug.Log("Analytics: " + name); }
	public static void logLevelStarted(string prefix, string level) { Debug.Log("Analytics: " + prefix + level); }
	public static void logLevelFailed(string prefix, string level) { Debug.Log("Analytics: " + prefix + level); }
	public static void logLevelCompleted(string prefix, string level) { Debug.Log("Analytics: " + prefix + level); }
}
