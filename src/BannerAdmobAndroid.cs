using UnityEngine;

#if UNITY_ANDROID

public class BannerAdmobAndroid : BANNER
{
	AlignType align = AlignType.BOTTOM;
	
	string interstitial_id = null;
	string banner_id;
	
	bool visible = false;

	void OutDebug (object obj)
	{
	}
	void OutDebugWarning (object obj)
	{
	}

	public  override void init (string publisher_id, string banner_id, string interstitial_id, AlignType align)
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.init --- IOS BANNER INIT");
		this.align = align;
		this.interstitial_id = interstitial_id;
		this.banner_id = banner_id;
	}

	private static float densityAndroid () 
	{
		return Screen.dpi / 164.83f;
	}	
	private static float getBannerH(int screenWidth)
	{
		if (Screen.width > Screen.height) return 32f; // LANDSCAPE
		return 90f; // PORTRAIT
	}
	private void calcBannerSize ()
	{
		float density = densityAndroid();
		this.bannerW = Screen.width;
		this.bannerH = getBannerH(Screen.width);
		this.bannerH *= density;
	}
				
	public override void showBanner()
	{
		lastRequestTime = Time.time;
		calcBannerSize();
	
		if (!visible)
		{
			AdMobAdPlacement placement = AdMobAdPlacement.BottomCenter;
			if (align == AlignType.TOP) placement = AdMobAdPlacement.TopCenter;
			
			AdMobAndroid.createBanner(banner_id, AdMobAndroidAd.smartBanner, placement);
			
			visible = true;	
		}
		else
		{
			AdMobAndroid.refreshAd();
		}
		
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.showBanner...");
	}
	
	public override void hideBanner ()
	{
		if (visible)
		{
			AdMobAndroid.destroyBanner();
			visible = false;
			OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.hideBanner - BANNER OFF");
		}
	}
	
	public override void refreshAd ()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.refreshAd");
		showBanner();
	}
	
	//	INTERSTITIAL
	public override void requestInterstitial ()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.requestInterstitial");
		lastInterstitialRequestTime = Time.time;
		if (interstitial_id != null) AdMobAndroid.requestInterstital(interstitial_id);
	}
	
	public override void showInterstitial ()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.showInterstitial");
		if (interstitial_id != null) AdMobAndroid.displayInterstital();
	}
	
	public override bool hasInterstitial ()
	{
		if (interstitial_id != null) return AdMobAndroid.isInterstitalReady();
		return false;
	}
	
	public override bool isVisible () 
	{
		return visible;
	}

	#region LISTENER
	void OnEnable()
	{
		AdMobAndroidManager.dismissingScreenEvent += dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent += leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent += presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;

		AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent += interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
	}
	
	void OnDisable()
	{
		AdMobAndroidManager.dismissingScreenEvent -= dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent -= leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent -= presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
		
		AdMobAndroidManager.interstitialDismissingScreenEvent -= interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent -= interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent -= interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
	}
  	
	// BANNER
	private void receivedAdEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.receivedAdEvent ++ RECEIVED ++");
		AdMobAndroid.hideBanner(false);
		lastRequestTime = -1.0f;
	}
	private void failedToReceiveAdEvent (string error)
	{
		OutDebugWarning("ad-ad-ad-ad-ad BannerAdmobAndroid.failedToReceiveAdEvent -- FAILED RECEIVE -- error=" + error);
		visible = false;
		lastRequestTime = Time.time;
	}
	private void dismissingScreenEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.dismissingScreenEvent");
	}
	private void leavingApplicationEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.leavingApplicationEvent");
	}
	private void presentingScreenEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.presentingScreenEvent");
	}
	
	// INTERSTITIAL
	private void interstitialDismissingScreenEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialDismissingScreenEvent");
		requestInterstitial();
		SendMessage (MESSAGE_INTERSTITIAL_FINISHED);
	}
	private void interstitialLeavingApplicationEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialLeavingApplicationEvent");
		requestInterstitial();
		SendMessage (MESSAGE_INTERSTITIAL_FINISHED);
	}
	private void interstitialPresentingScreenEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialPresentingScreenEvent");
	}
	private void interstitialReceivedAdEvent()
	{
		OutDebug("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialDidReceiveAdEvent: success");
	}
	private void interstitialFailedToReceiveAdEvent(string error)
	{
		OutDebugWarning("ad-ad-ad-ad-ad BannerAdmobAndroid.interstitialFailedToReceiveAdEvent: fail " + error);
		lastInterstitialRequestTime = Time.time;
	}
	#endregion
	

}

#endif
