using UnityEngine;

/// <summary>
/// Base for ad providers. The static members route banner calls to provider and interstitial calls
/// to providerInterstitial. The virtual members do nothing unless a subclass overrides them.
/// </summary>
public class BANNER : ObjBase
{
	public enum AlignType {BOTTOM, TOP, CENTER, CUSTOM};
	public enum Orientation {PORTRAIT, LANDSCAPE};

	public const string MESSAGE_INTERSTITIAL_FINISHED = "MESSAGE_INTERSTITIAL_FINISHED";
	public const int maxRounds = 5;
	
	const string id_Android = "YOUR_ADMOB_PUBLISHER_ID";
	const string id_Android_banner = "YOUR_ADMOB_ANDROID_BANNER_ID";
	const string id_Android_interstitial = null;
	const string id_Android_ChartBoost = "YOUR_CHARTBOOST_ANDROID_APP_ID";
	const string id_Android_ChartBoostKey = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";
	
	const string id_iOS = "YOUR_ADMOB_PUBLISHER_ID";
	const string id_iOS_banner = "YOUR_ADMOB_IOS_BANNER_ID";
	const string id_iOS_interstitial = null;
	const string id_iOS_ChartBoost = "YOUR_CHARTBOOST_IOS_APP_ID";
	const string id_iOS_ChartBoostKey = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";

	const string id_Amazon = "YOUR_AMAZON_APP_KEY";
	const string id_Amazon_ChartBoost = "YOUR_CHARTBOOST_AMAZON_APP_ID";
	const string id_Amazon_ChartBoostKey = "YOUR_CHARTBOOST_AMAZON_APP_SIGNATURE";
		
	protected float bannerW;
	protected float bannerH;
	public static BANNER provider = null;
	public static BANNER providerInterstitial = null;
	private static int countRound = 0;
	protected float lastRequestTime = -1.0f;
	protected float lastInterstitialRequestTime = 0.0f;
	private DeviceOrientation orient;

	public static void Init()
	{
		// Both providers are created together, and only when neither exists, so repeat calls do
		// nothing. On Android banners go through AdMob and interstitials through ChartBoost; other
		// builds get the no-op providers.
		if (provider == null && providerInterstitial == null)
		{
#if UNITY_ANDROID
			provider = ROOT.AddComponent<BannerAdmobAndroid>();

			provider.init(id_Android, id_Android_banner, id_Android_interstitial, AlignType.BOTTOM);
			providerInterstitial = ROOT.AddComponent<BannerChartBoostAndroid>();
			providerInterstitial.init(id_Android_ChartBoost, id_Android_ChartBoostKey);
#else
			provider = ROOT.AddComponent<BannerAdmobIOS>();
			providerInterstitial = ROOT.AddComponent<BannerChartBoostiOS>();
#endif
		}
	}	
	public static Vector2 getSize()
	{
		if (provider != null) return provider.bannerSize();
		return Vector2.zero;
	}	

	public static void Create()
	{
		if (provider != null) provider.showBanner();
		else
		{
			Init();
			provider.showBanner();
		}
	}

	public static void Close()
	{
		if (provider != null) provider.hideBanner();
	}

	public static bool HasInterstitial()
	{
		if (providerInterstitial != null) return providerInterstitial.hasInterstitial();
		return false;
	}
	public static void RequestInterstitial()
	{
		Init();
		if (providerInterstitial != null) 
		{
			providerInterstitial.requestInterstitial();
		}
	}
	public static void ShowInterstitial()
	{
		if (providerInterstitial != null) providerInterstitial.showInterstitial();
	}
	/// <summary>
	/// Call this once per finished round. The counter grows on every call and resets only when an
	/// interstitial is both due and cached. With maxRounds 5, the fifth call returns true if one is
	/// cached; otherwise each later call returns true as soon as one is.
	/// </summary>
	public static bool RequiredInterstitial()
	{
		countRound++;
		if (countRound >= maxRounds && HasInterstitial()) 
		{
			countRound = 0;
			return true;
		}
		return false;
	}
	
	public static bool IsVisible()
	{
		if (provider != null) return provider.isVisible();
		return false;
	}
	
	void Update()
	{
		// Update runs on each BANNER component, and each uses its own isVisible() here.
		if (isVisible()) 
		{
			DeviceOrientation currentOrientation = Input.deviceOrientation;
			// The ad is refreshed only on a real orientation change. Unknown, FaceUp and FaceDown
			// are ignored, so laying the device flat does not re-request.
			if (currentOrientation != orient)
				if (currentOrientation != DeviceOrientation.Unknown)
					if (currentOrientation != DeviceOrientation.FaceUp)
						if (currentOrientation != DeviceOrientation.FaceDown)		
			{
				refreshAd();
				orient = Input.deviceOrientation;
			}
		}

		// A negative lastRequestTime means no banner request is pending. While one is pending, it
		// is retried every 7 seconds.
		if (lastRequestTime >= 0.0f && (Time.time - lastRequestTime) > 7.0f)
		{
			lastRequestTime = Time.time;
			refreshAd();
		}

		// This is gated on the static banner visibility, but it checks this component's own cache.
		// An interstitial is requested at most every 10 seconds while none is ready.
		if (IsVisible() && !hasInterstitial() && (Time.time - lastInterstitialRequestTime) > 10.0f)
		{
			requestInterstitial();		
			lastInterstitialRequestTime = Time.time;
		}

	}
		
	
	//	PUBLIC
	public virtual void init(string publisher_id, string banner_id, string interstitial_id, AlignType align) {}
	public virtual void init(string app_id, string app_key) {}
	
	public virtual void showBanner() {}	
	public virtual void hideBanner() {}	
	
	public virtual void requestInterstitial() {}
	public virtual void showInterstitial () {}
	public virtual bool hasInterstitial() { return false; }
	
	public virtual bool isVisible() { return true; }
	
	public Vector2 bannerSize()
	{
		return new Vector2 (bannerW, bannerH);
	}

	public virtual void refreshAd () {}
}
