using UnityEngine;

#if UNITY_ANDROID

public class BannerChartBoostAndroid : BANNER
{
	private void OutDebug (object obj)
	{
	}
	private void OutDebugWarning (object obj)
	{
	}

	private static string mainLocation = "zhopa";

	public  override void init (string app_id, string app_key)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   BannerChartBoostAndroid.init");
		ChartboostAndroid.init(app_id, app_key, true);
	}
		
	public override bool isVisible ()
	{
		return true;
	}

	//	INTERSTITIAL 	CHARTBOOST
	public override bool hasInterstitial ()
	{
		return ChartboostAndroid.hasCachedInterstitial(mainLocation);
	}

	public override void showInterstitial ()
	{
		OutDebug("cha-cha-cha-cha-cha-cha   BannerChartBoostAndroid.ShowInterstitial");
		ChartboostAndroid.showInterstitial(mainLocation);
	}

	public override void requestInterstitial ()
	{
		OutDebug("cha-cha-cha-cha-cha-cha   BANNERChartBoost CacheInterstitial");
		ChartboostAndroid.cacheInterstitial(mainLocation);
	}

	#region LISTENER
	void OnEnable()
	{
		// Register for the basic events we're most likely interested in at the very least
		ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToLoadInterstitialEvent;
		ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;

		ChartboostAndroidManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent += didFailToLoadMoreAppsEvent;
		ChartboostAndroidManager.didFinishMoreAppsEvent += didFinishMoreAppsEvent;

		ChartboostAndroidManager.didCacheRewardedVideoEvent += didCacheRewardedVideoEvent;
		ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += didFailToLoadRewardedVideoEvent;
		ChartboostAndroidManager.didFinishRewardedVideoEvent += didFinishRewardedVideoEvent;
		ChartboostAndroidManager.didCompleteRewardedVideoEvent += didCompleteRewardedVideoEvent;

		ChartboostAndroidManager.didFailToLoadUrlEvent += didFailToLoadUrlEvent;
	}

	void OnDisable()
	{
		// Remove event handlers
		ChartboostAndroidManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent-= didFailToLoadInterstitialEvent;
		ChartboostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;

		ChartboostAndroidManager.didCacheMoreAppsEvent -= didCacheMoreAppsEvent;
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent -= didFailToLoadMoreAppsEvent;
		ChartboostAndroidManager.didFinishMoreAppsEvent -= didFinishMoreAppsEvent;

		ChartboostAndroidManager.didCacheRewardedVideoEvent -= didCacheRewardedVideoEvent;
		ChartboostAndroidManager.didFailToLoadRewardedVideoEvent -= didFailToLoadRewardedVideoEvent;
		ChartboostAndroidManager.didFinishRewardedVideoEvent -= didFinishRewardedVideoEvent;
		ChartboostAndroidManager.didCompleteRewardedVideoEvent -= didCompleteRewardedVideoEvent;

		ChartboostAndroidManager.didFailToLoadUrlEvent -= didFailToLoadUrlEvent;
	}

	private void didFailToLoadMoreAppsEvent(string location)
	{
		OutDebugWarning("cha-cha-cha-cha-cha-cha   didFailToLoadMoreAppsEvent");
	}

	private void didCacheInterstitialEvent(string location)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didCacheInterstitialEvent ++ READY ++ : " + location + ", has=" + BANNER.HasInterstitial());
		Debug.LogWarning("didCacheInterstitial - success");
		lastInterstitialRequestTime = Time.time;
	}

	private void didCacheMoreAppsEvent(string location)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didCacheMoreAppsEvent");
	}

	private void didFinishInterstitialEvent(string location, string reason)
	{
		OutDebug ("cha-cha-cha-cha-cha-cha   didFinishInterstitialEvent: " + location + " reason=" + reason);
		lastInterstitialRequestTime = Time.time;

		requestInterstitial();
		SendMessage (MESSAGE_INTERSTITIAL_FINISHED);
	}

	void didCloseMoreAppsEvent() 
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didCloseMoreAppsEvent");
	}

	private void didFinishMoreAppsEvent(string location, string reason)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didFinishMoreAppsEvent: " + reason);
	}

	private void didCacheRewardedVideoEvent(string location)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didCacheRewardedVideoEvent: " + location);
	}

	private void didFailToLoadRewardedVideoEvent(string location)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didFailToLoadRewardedVideoEvent: " + location);
	}

	private void didFinishRewardedVideoEvent(string location, string reason)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didFinishRewardedVideoEvent. Location: " + location + ", reason: " + reason);
	}

	private void didCompleteRewardedVideoEvent(int reward)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didCompleteRewardedVideoEvent. Reward: " + reward);
	}

	private void didFailToLoadInterstitialEvent (string location)
	{
		OutDebugWarning("cha-cha-cha-cha-cha-cha  didFailToLoadInterstitialEvent: -- FAILED CACHE -- " + location);
		Debug.LogWarning("didFailToCacheInterstitial - fail");
		lastInterstitialRequestTime = Time.time;
	}

	private void didShowInterstitialEvent(string location)
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didShowInterstitialEvent: " + location);
	}

	void didShowMoreAppsEvent ()
	{
		OutDebug("cha-cha-cha-cha-cha-cha   didShowMoreAppsEvent");
	}

	void didFailToLoadUrlEvent (string url)
	{
		OutDebug ("cha-cha-cha-cha-cha-cha   didFailToLoadUrlEvent: " + url);
	}
	#endregion
}

#endif
