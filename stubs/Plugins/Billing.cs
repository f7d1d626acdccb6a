// Stand-in for the Google Play billing plugin: answers unpaid; purchases fail unless a test approves them, and prices come from a list that is empty unless a test fills it.
using System;
using System.Collections.Generic;

public static class GoogleBilling {
	/// <summary>Product id to price text; empty unless a test sets it.</summary>
	public static Dictionary<string, string> products = new Dictionary<string, string>();
	/// <summary>False: every purchase fails; only a test's own call sets it.</summary>
	public static bool approvePurchases;

	public static bool IsSupported() { return true; }

	public static string GetPrice(string productId) {
		string price;
		return productId != null && products.TryGetValue(productId, out price) ? price : null;
	}

	public static void Purchase(string productId, Action<string> onSuccess, Action<string> onFailure) {
		if (approvePurchases && productId != null && products.ContainsKey(productId)) onSuccess(productId);
		else onFailure(productId);
	}
}
