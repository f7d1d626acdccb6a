using UnityEngine;

/// <summary>
/// Static wrapper of the Google Play billing plugin for the coin packs IAP.ID1/ID3/ID5. The result
/// of a purchase is broadcast through ROOT as IAP.MESSAGE_PURCHASE_COMPLETE or _FAILED.
/// </summary>
public class IAB
{
	// The billing plugin needs no set-up; support is asked for each time (Available).
	public static void Init()
	{
		PUBLIC.OutDebug("IAB.Init: supported=" + GoogleBilling.IsSupported());
	}

	public static bool Available()
	{
		return GoogleBilling.IsSupported();
	}

	// The store's price text, or null when the store does not know the product.
	public static string GetProductPrice(string productId)
	{
		return GoogleBilling.GetPrice(productId);
	}

	public static void Purchase(string productId)
	{
		PUBLIC.OutDebug("IAB.Purchase: " + productId);
		GoogleBilling.Purchase(productId, onPurchaseSuccess, onPurchaseFailure);
	}

	private static Money getMoney(string productId)
	{
		switch (productId)
		{
			case IAP.ID1: return IAP.MONEY_ID1;
			case IAP.ID3: return IAP.MONEY_ID3;
			case IAP.ID5: return IAP.MONEY_ID5;
		}
		return null;
	}

	private static void onPurchaseSuccess(string productId)
	{
		Money money = getMoney(productId);
		// A product that is not a coin pack credits nothing and counts as failed.
		if (money == null)
		{
			onPurchaseFailure("unknown product " + productId);
			return;
		}
		PUBLIC.OutDebug("IAB.onPurchaseSuccess: " + productId);
		ACCOUNT.AddMoney(money);
		IAP.purchasedMoney = money;
		FLURRY.onBuyEvent();
		ObjBase.SendMessageDown(IAP.MESSAGE_PURCHASE_COMPLETE);
	}

	private static void onPurchaseFailure(string error)
	{
		PUBLIC.OutDebug("IAB.onPurchaseFailure: " + error);
		ObjBase.SendMessageDown(IAP.MESSAGE_PURCHASE_FAILED);
	}
}
