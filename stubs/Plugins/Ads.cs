// Stand-in for the AdMob and Chartboost Android ad plugins: there is no ad network, so nothing is ever cached or shown and no event fires unless a test raises one.
using UnityEngine;
using System;
using System.Collections.Generic;

public enum AdMobAdPlacement { TopCenter, BottomCenter }

public class AdMobAndroidAd {
	public static readonly AdMobAndroidAd smartBanner = new AdMobAndroidAd();
}

public static class AdMobAndroid {
	/// <summary>What isInterstitalReady answers; only a test sets it.</summary>
	public static bool interstitialReady;
	/// <summary>Each call made, by name, e.g. "createBanner", "refreshAd", "destroyBanner".</summary>
	public static List<string> calls = new List<string>();

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) { calls.Add("createBanner"); }
	public static void destroyBanner() { calls.Add("destroyBanner"); }
	public static void refreshAd() { calls.Add("refreshAd"); }
	public static void hideBanner(bool shouldHide) { calls.Add("hideBanner " + shouldHide); }
	public static void requestInterstital(string interstitialUnitId) { calls.Add("requestInterstital"); }
	public static void displayInterstital() { calls.Add("displayInterstital"); }
	public static bool isInterstitalReady() { return interstitialReady; }
}

/// <summary>The plugin's event hub; plain fields so a test can raise an event.</summary>
public class AdMobAndroidManager : MonoBehaviour {
	public static Action receivedAdEvent;
	public static Action<string> failedToReceiveAdEvent;
	public static Action presentingScreenEvent;
	public static Action dismissingScreenEvent;
	public static Action leavingApplicationEvent;
	public static Action interstitialReceivedAdEvent;
	public static Action<string> interstitialFailedToReceiveAdEvent;
	public static Action interstitialPresentingScreenEvent;
	public static Action interstitialDismissingScreenEvent;
	public static Action interstitialLeavingApplicationEvent;
}

public static class ChartboostAndroid {
	/// <summary>What hasCachedInterstitial answers; only a test sets it.</summary>
	public static bool cachedInterstitial;
	/// <summary>Each call made, by name and location, e.g. "cacheInterstitial zhopa".</summary>
	public static List<string> calls = new List<string>();

	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) { calls.Add("init"); }
	public static void cacheInterstitial(string location) { calls.Add("cacheInterstitial " + location); }
	public static bool hasCachedInterstitial(string location) { return cachedInterstitial; }
	public static void showInterstitial(string location) { calls.Add("showInterstitial " + location); }
}

/// <summary>The plugin's event hub; plain fields so a test can raise an event.</summary>
public class ChartboostAndroidManager : MonoBehaviour {
	public static Action<string> didCacheInterstitialEvent;
	public static Action<string> didFailToCacheInterstitialEvent;
	public static Action<string, string> didFinishInterstitialEvent;
	public static Action<string> didCacheMoreAppsEvent;
	public static Action<string> didFailToCacheMoreAppsEvent;
	public static Action<string, string> didFinishMoreAppsEvent;
	public static Action<string> didCacheRewardedVideoEvent;
	public static Action<string> didFailToLoadRewardedVideoEvent;
	public static Action<string, string> didFinishRewardedVideoEvent;
	public static Action<int> didCompleteRewardedVideoEvent;
	public static Action<string> didFailToLoadUrlEvent;
}
