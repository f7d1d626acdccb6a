/*
 * Drives the ad, analytics, offer-wall and game-service wrappers and checks what they pass to the
 * plugin classes, whose static lists (AdMobAndroid.calls, ChartboostAndroid.calls,
 * FlurryAndroid.log, TapjoyAndroid.actions, Social.calls) record each call as a string. Each test
 * begins with Fresh, and Dispose runs it again afterwards with TapJoy, so offer-wall points and a
 * cached ad cannot reach the next test. Time-driven behaviour is tested by running whole blocks of
 * 30 frames through Host.Frames and then comparing the recorded call lists in order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Ads, analytics, offer wall and game service, through the game's wrappers over the plugin stand-ins.
public class ServicesTests : IDisposable
{
	// A fresh engine; the wrappers' statics are set back to their start values (their static initialisers run again)
	// and the stand-ins' records, cached ads and event hubs emptied.
	static void Fresh(params Type[] wrappers)
	{
		Host.Fresh();
		// TypeInitializer is null for a type with no static initialiser, so every type passed here
		// must have one or this line throws.
		foreach (Type t in wrappers) t.TypeInitializer.Invoke(null, null);
		// Both ad flags start false, so no interstitial counts as cached until a test sets one.
		AdMobAndroid.calls.Clear(); AdMobAndroid.interstitialReady = false;
		ChartboostAndroid.calls.Clear(); ChartboostAndroid.cachedInterstitial = false;
		// The fields are set with a null target, so every public field of these classes must be
		// static; clearing them drops the handlers that earlier tests attached.
		foreach (Type hub in new[] { typeof(AdMobAndroidManager), typeof(ChartboostAndroidManager) })
			foreach (var f in hub.GetFields()) f.SetValue(null, null);
		FlurryAndroid.log.Clear();
		TapjoyAndroid.points = 0; TapjoyAndroid.actions.Clear(); TapjoyAndroid.offersShown = 0;
		Social.calls.Clear();
	}

	// What outlives a scene (offer-wall points and engagements, a cached ad) is put back for the tests that follow.
	public void Dispose() { Fresh(typeof(TapJoy)); }

	[Fact]
	public void AdsShowOneBottomBannerSizedByTheScreenUntilTheFullVersion()
	{
		Fresh();
		ObjBase.initROOT();
		// Called twice to show that a second check adds no second banner component and no second
		// createBanner or init call.
		PUBLIC.CheckBanner();
		PUBLIC.CheckBanner();
		Assert.Single(ObjBase.ROOT.GetComponents<BannerAdmobAndroid>());
		Assert.Single(ObjBase.ROOT.GetComponents<BannerChartBoostAndroid>());
		Assert.Equal(new[] { "createBanner", "refreshAd" }, AdMobAndroid.calls);
		Assert.Equal(new[] { "init" }, ChartboostAndroid.calls);
		// The expected height is 32 × 160 / 164.83, about 31.06, computed the same way so the
		// float comparison is exact.
		float density = 160 / 164.83f;
		Assert.Equal(new Vector2(1024, 32 * density), BANNER.getSize());
		Assert.True(BANNER.IsVisible());

		// After the switch, the next CheckBanner destroys the AdMob banner and the banner reports
		// itself hidden.
		PUBLIC.switchToFull();
		PUBLIC.CheckBanner();
		Assert.Equal("destroyBanner", AdMobAndroid.calls.Last());
		Assert.False(BANNER.IsVisible());
	}

	[Fact]
	public void AdsInterstitialIsDueFromTheFifthRoundOnlyWhenOneIsCached()
	{
		Fresh();
		ObjBase.initROOT();
		BANNER.Init();
		// Nothing is cached yet, so the first five calls are false; the sixth is true, the next
		// four false, and the eleventh true again.
		for (int i = 0; i < 5; i++) Assert.False(BANNER.RequiredInterstitial());
		ChartboostAndroid.cachedInterstitial = true;
		Assert.True(BANNER.RequiredInterstitial());
		for (int i = 0; i < 4; i++) Assert.False(BANNER.RequiredInterstitial());
		Assert.True(BANNER.RequiredInterstitial());
	}

	[Fact]
	public void AdProvidersRetryTheBannerAndRequestInterstitialsAsTimePasses()
	{
		Fresh();
		ObjBase.initROOT();
		BANNER.Create();
		// The banner is reported as received before time passes, so no retry createBanner should
		// follow.
		AdMobAndroidManager.receivedAdEvent();
		Host.Frames(11 * 30);
		// The banner came, so it is not re-requested; the interstitial is asked for once 10 s have passed.
		Assert.Equal(new[] { "createBanner", "hideBanner False" }, AdMobAndroid.calls);
		Assert.Equal(new[] { "init", "cacheInterstitial zhopa" }, ChartboostAndroid.calls);

		// After a failure, six blocks of 30 frames add no call, but two more blocks add a
		// createBanner as the third call.
		AdMobAndroidManager.failedToReceiveAdEvent("no fill");
		Host.Frames(6 * 30);
		Assert.Equal(2, AdMobAndroid.calls.Count);
		Host.Frames(2 * 30);
		Assert.Equal("createBanner", AdMobAndroid.calls[2]);

		// FaceUp adds no call (the count stays 3); turning back to Portrait adds a refreshAd.
		Input.deviceOrientation = DeviceOrientation.FaceUp;
		Host.Frames();
		Assert.Equal(3, AdMobAndroid.calls.Count);
		Input.deviceOrientation = DeviceOrientation.Portrait;
		Host.Frames();
		Assert.Equal("refreshAd", AdMobAndroid.calls.Last());
	}

	[Fact]
	public void StartBannerShowsTheInterstitialAndRunsItsActionWhenItFinishes()
	{
		Fresh();
		ObjBase.initROOT();
		int done = 0;
		// The action must run only when the finish event arrives, not when the interstitial is
		// shown; the START-BANNER object is gone two frames later.
		STARTBanner.Create(() => done++);
		Assert.Equal("cacheInterstitial zhopa", ChartboostAndroid.calls.Last());
		ChartboostAndroid.cachedInterstitial = true;
		Host.Frames(2);
		Assert.Equal("showInterstitial zhopa", ChartboostAndroid.calls.Last());
		Assert.Equal(0, done);

		ChartboostAndroidManager.didFinishInterstitialEvent("zhopa", "closed");
		Assert.Equal(1, done);
		Host.Frames(2);
		Assert.Null(GameObject.Find("START-BANNER"));
	}

	[Fact]
	public void AnalyticsLogsTheSessionAndLevelEventsWithBucketedValues()
	{
		// The second open logs a new session start but no second timed GameStart. Each
		// levelComplete logs two events with the same values, one named Scene Complete and one
		// named after the scene. Worked values: time 137 is logged as 15 and 20 as 0; score 157 as
		// 150 and 7 as 7.
		Fresh(typeof(FLURRY));
		FLURRY.open();
		FLURRY.open();
		FLURRY.levelComplete(new RecordResult { scene_id = "s1", time = 137, steps = 4, stars = 2 }, 157);
		FLURRY.levelComplete(new RecordResult { scene_id = "s2", time = 20, steps = 1, stars = 3 }, 7);
		FLURRY.levelTime("s1", 137f, 4, 2);
		FLURRY.levelFailed("s3");
		FLURRY.sendEvent("Buy Time", "s1");
		FLURRY.close();
		Assert.Equal(new[] {
			"Flurry: session start",
			"Flurry: event GameStart (timed)",
			"Flurry: session start",
			"Flurry: event Scene Complete {scene=s1, time=15, steps=4, stars=2, score=150}",
			"Flurry: event s1 {scene=s1, time=15, steps=4, stars=2, score=150}",
			"Flurry: event Scene Complete {scene=s2, time=0, steps=1, stars=3, score=7}",
			"Flurry: event s2 {scene=s2, time=0, steps=1, stars=3, score=7}",
			"Flurry: event Scene Time: s1 {time=15, steps=4, stars=2}",
			"Flurry: event Fail {scene=s3}",
			"Flurry: event Buy Time {value=s1}",
			"Flurry: session end",
		}, FlurryAndroid.log);
	}

	[Fact]
	public void OfferWallCreditsPointsOnceAndReportsEachEngagementOnce()
	{
		// Init moves the 40 pending points into coins and tapJoyPoints and zeroes the plugin's
		// points. It attaches exactly one listener.
		Fresh(typeof(TapJoy));
		int money = ACCOUNT.GetMoney().ingame;
		TapjoyAndroid.points = 40;
		ObjBase.initROOT();
		TapJoy.Init();
		Assert.Single(ObjBase.ROOT.GetComponents<TapjoyListener>());
		Assert.Equal(money + 40, ACCOUNT.GetMoney().ingame);
		Assert.Equal(40, TapJoy.tapJoyPoints);
		Assert.Equal(0, TapjoyAndroid.points);

		// With three scenes done, the first check reports actions 1 and 3 and the second adds
		// nothing. Two more scenes add only action 4.
		for (int i = 0; i < 3; i++) ACCOUNT.AddResults(LEVELS.getSCENE(i).id, 1, 30f, 10);
		TapJoy.CheckEngagements();
		TapJoy.CheckEngagements();
		Assert.Equal(new[] { "YOUR_TAPJOY_ACTION_ID_1", "YOUR_TAPJOY_ACTION_ID_3" }, TapjoyAndroid.actions);
		for (int i = 3; i < 5; i++) ACCOUNT.AddResults(LEVELS.getSCENE(i).id, 1, 30f, 10);
		TapJoy.CheckEngagements();
		TapJoy.CheckEngagements();
		Assert.Equal(4, TapjoyAndroid.actions.Count);
		Assert.Equal("YOUR_TAPJOY_ACTION_ID_4", TapjoyAndroid.actions[3]);

		TapJoy.ShowOffers();
		Assert.Equal(1, TapjoyAndroid.offersShown);
	}

	[Fact]
	public void GameServiceGetsReadyWithoutSignInAndReportsToSocial()
	{
		Fresh();
		// ready is cleared first, so the assertion shows that Init alone sets it, with no sign-in
		// step.
		GameScore.ready = false;
		GameScore.Init();
		Assert.True(GameScore.ready);

		for (int i = 0; i < 5; i++) ACCOUNT.AddResults(LEVELS.getSCENE(i).id, 1, 30f, 10);
		GameScore.ReportAchievements();
		GameScore.ReportScore(ACCOUNT.GetScore());
		// One ReportProgress at 100 per rating, numbered 1 to getRatingN in order, then a single
		// ReportScore.
		var expected = Enumerable.Range(1, RATINGS.getRatingN()).Select(n => "ReportProgress ACHIEVEMENT_ID_" + n + " 100").ToList();
		expected.Add("ReportScore " + ACCOUNT.GetScore() + " LEADERBOARD_ID");
		Assert.Equal(expected, Social.calls);
	}
}
