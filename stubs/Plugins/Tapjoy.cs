// Stand-in for the Tapjoy Android offer-wall plugin: holds the player's point balance and answers point requests to the game's TapjoyListener.
using UnityEngine;
using System.Collections.Generic;

public enum TapjoyAd { BANNER_320X50, BANNER_468X60, BANNER_728X90 }

public static class TapjoyAndroid {
	/// <summary>The player's balance on the offer wall; 0 unless a test sets it.</summary>
	public static int points = 0;
	/// <summary>Action ids passed to actionComplete.</summary>
	public static List<string> actions = new List<string>();
	public static int offersShown = 0;

	public static void init(string appId, string secretKey) { }

	/// <summary>Answers at once, as the SDK's callback would, with the balance as text.</summary>
	public static void getTapPoints() {
		Object[] listeners = Object.FindObjectsOfType(typeof(TapjoyListener));
		if (listeners.Length > 0) {
			((Component) listeners[0]).gameObject.SendMessage("TapjoyPointsReceived", points.ToString());
		}
	}

	public static void spendTapPoints(int n) { points -= n; }
	public static void actionComplete(string actionId) { actions.Add(actionId); }
	public static void showOffers() { offersShown++; }
}
