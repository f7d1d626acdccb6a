/*
 * Wraps the Tapjoy Android plugin for the game, alongside a two-language string holder. Init
 * attaches a TapjoyListener to ObjBase.ROOT, starts the SDK and requests the point balance. Update
 * repeats that request every 30 seconds. Received points are credited as in-game money and then
 * spent on Tapjoy. CheckEngagements reports level or money milestones once and drops them from a
 * shared static list. The banner helpers choose an ad size from the screen width.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StringLocalized {
	/// <summary>
	/// Summ never copies key, so combined strings leave it null.
	/// </summary>
	public string key;
	public string en, ru;
	public StringLocalized() {}
	/// <summary>
	/// Appends the same suffix to both languages, e.g. en "Level " plus "3" gives "Level 3".
	/// </summary>
	public static StringLocalized Summ(StringLocalized strLoc, string suff)
	{
	    StringLocalized res = new StringLocalized();
	    res.en = strLoc.en + suff;
	    res.ru = strLoc.ru + suff;
	    return res;
	}
	public static StringLocalized Summ(StringLocalized strLoc1, StringLocalized strLoc2)
	{
		StringLocalized res = new StringLocalized();
		res.en = strLoc1.en + strLoc2.en;
		res.ru = strLoc1.ru + strLoc2.ru;
		return res;
		
	}
	/// <summary>
	/// Returns ru only when PUBLIC.language is Russian; every other language falls back to en.
	/// </summary>
	public string getString() {
		string res = en;
		switch (PUBLIC.language)
		{
			case Language.Russian:
				res = ru;
				break;
			default:
				res = en;
				break;
		}
		return res;
	}
	/// <summary>
	/// Order is fixed as en, then ru.
	/// </summary>
	public string[] getStringSet() {
		return new string[] {en, ru};
	}
	public override string ToString()
	{
		return "[" + en + ", " + ru + "]";
	}
}

public class TapJoy
{
	public static int tapJoyPoints = 0;
	private static TapjoyListener eventListener = null;
	private static float lastRefreshTime = 0.0f;

	public TapJoy () {
	}

	public static void Init() {
		// A second Init does not add another listener or restart the SDK; it only refreshes the
		// point balance.
		if (eventListener != null)
		{
			RequestTapPoints();
			return;
		}
		PUBLIC.OutDebug("xxxxxxxxxxxxx-----> TapJoy.Init");
		eventListener = ObjBase.ROOT.AddComponent("TapjoyListener") as TapjoyListener;
		
		TapjoyAndroid.init( "YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY" );
		RequestTapPoints();
	}

	/// <summary>
	/// Each entry completes when either of its thresholds is reached; a threshold of 0 disables
	/// that condition. The list is static, so removals last until the process restarts.
	/// </summary>
	private static TapjoyEngagement[] engagementList = {
		new TapjoyEngagement{name="Complete 3 levels", id="YOUR_TAPJOY_ACTION_ID_1", levels=3},
		new TapjoyEngagement{name="Complete 5 levels", id="YOUR_TAPJOY_ACTION_ID_2", levels=5}
		,new TapjoyEngagement{name="Complete 3 levels RU", id="YOUR_TAPJOY_ACTION_ID_3", levels=3}
		,new TapjoyEngagement{name="Complete 5 levels RU", id="YOUR_TAPJOY_ACTION_ID_4", levels=5}
	};


	public static void CheckEngagements() {
	    int money = ACCOUNT.GetMoney().ingame;
	    int level = ACCOUNT.GetSolvedNumber();
		PUBLIC.OutDebug("xxxxxxxxxxx-----> Tapjoy Engagement check: "
	        + "ingame=" + money + ", level=" + level);
	    
	    // Once every entry has been removed the list is null, and later calls skip straight past
	    // this guard.
	    if (engagementList != null && engagementList.Length > 0) {
		    for (int i = 0; i < engagementList.Length; i++) {
		        TapjoyEngagement tjEngagement = engagementList[i];
		        // Example: with 4 solved levels, both levels=3 entries fire and both levels=5
		        // entries stay.
		        if ((tjEngagement.ingame > 0 && money >= tjEngagement.ingame) ||
		        	(tjEngagement.levels > 0 && level >= tjEngagement.levels)) {
		            TapjoyAndroid.actionComplete(engagementList[i].id);
		            PUBLIC.OutDebug("xxxxxxxxxxx-----> Tapjoy Engagement complete: " + engagementList[i].ToString());
    			    // delete engagements from Array
    			    engagementList[i] = null;
		        }
		    }
		    ArrayList restOfEngagements = new ArrayList();
            foreach (TapjoyEngagement obj in engagementList) {
                if (obj != null) restOfEngagements.Add(obj);
            }
            if (restOfEngagements != null && restOfEngagements.Count > 0) {
                engagementList = new TapjoyEngagement[restOfEngagements.Count];
                for (int i = 0; i < restOfEngagements.Count; i++) engagementList[i] = ((TapjoyEngagement) restOfEngagements[i]);
            }
            else engagementList = null;
	    }
	}

	public static void Update() {
		// lastRefreshTime starts at 0, so the first request happens once Time.time passes 30
		// seconds, and then at most once per 30 seconds.
		if (Time.time - lastRefreshTime > 30.0f) {
			PUBLIC.OutDebug("............. TapJoy.Update.......");
			RequestTapPoints();
			lastRefreshTime = Time.time;
		}
	}

	// Tapjoy callback when user tap points have been successfully received
	//   . points - an integer containing amount of tap points
	// 
	public static void OnPointsReceived(int points) {
		PUBLIC.OutDebug("xxxxxxxxxxxxx-----> TapJoy.OnPointsReceived: " + points);
		// Zero or negative balances are ignored. A positive balance becomes in-game money, is
		// added to the session total and is then spent, so the same points are not credited again
		// after the next RequestTapPoints.
		if (points > 0) {
			ACCOUNT.AddMoney (new Money { ingame=points });
			tapJoyPoints += points;
			SpendPoints (points);
		}
	}

	// Call Tapjoy's spendTapPoints function to spend tap points
	//   . points - an integer containing the amount of points to spend
	// 
	public static void SpendPoints(int points) {
		PUBLIC.OutDebug("xxxxxxxxxxxxx-----> TapJoy.SpendPoints: " + points);
		TapjoyAndroid.spendTapPoints(points);
	}

	// Request the user's current tap points from Tapjoy
	// 
	public static void RequestTapPoints() {
		PUBLIC.OutDebug("xxxxxxxxxxxxx-----> TapJoy.RequestTapPoints .....");
		TapjoyAndroid.getTapPoints();
	}


	// Request size of ad banner
	//   . returns enum containing banner size constant
	// 
	public static TapjoyAd GetAdBannerSize() {
	    // Example: widths of 768 or more give 728x90, widths 640 to 767 give 468x60, and anything
	    // narrower gives 320x50.
	    if (Screen.width >= 768) {
	        return TapjoyAd.BANNER_728X90;
	    } else if (Screen.width >= 640) {
	        return TapjoyAd.BANNER_468X60;
	    } else {
	        return TapjoyAd.BANNER_320X50;
	    }
	}

	// Request size of ad banner
	// 
	public static Vector2 GetBannerSize() {
		// The 640x100 fallback is returned only for a banner value not matched by the cases below.
		Vector2 vect = new Vector2(640,100);
		switch (GetAdBannerSize())
		{
			case TapjoyAd.BANNER_320X50: return new Vector2(320, 50);
			case TapjoyAd.BANNER_468X60: return new Vector2(468, 60);
			case TapjoyAd.BANNER_728X90: return new Vector2(728, 90);
			default:
				return vect;
		}
	}

	// Launch the Tapjoy offer wall
	// 
	public static void ShowOffers() {
		PUBLIC.OutDebug("===>> TapJoy.ShowOffers");
		TapjoyAndroid.showOffers();
	}
	
}

// TapjoyEngagement
// 
public class TapjoyEngagement {
    
    public string id;
    public string name;
    public int ingame;
    public int levels;
    
    public string ToString() {
        return "TapjoyEngagement["
            + "name=" + name
            + ", id=" + id
            + ", ingame=" + ingame.ToString()
            + ", levels=" + levels
            + "]";
    }
}
