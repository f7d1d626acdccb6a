/*
 * Sells three in-game money packs through the store. A pack button records its product id and
 * starts the purchase once the screen darkens; store results arrive as messages and open a success
 * or failure menu. The unhide stack holds the menu that opened this one: success hands it to the
 * success menu, while failure shows this menu again after the failure menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuIAP : Menu
{
	string purchaseId;

	string titleStr;
	public void Init(string title, GameObject nextMenu){
		PUBLIC.OutDebug("--- MenuIAP.Init: nextMenu="+nextMenu);
		titleStr = title;
		AddOnKillUnhide(nextMenu);
		Redraw();
	}
	
	protected override void init ()
	{
		attachTapAction("IAP-1", onBuy1);
		attachTapAction("IAP-3", onBuy3);
		attachTapAction("IAP-5", onBuy5);
		
		attachTapAction("TAPJOY", onTapjoy);
		
		
		Redraw();
	}
	
	void Redraw(){
		SetItem("IAP-1", IAP.MONEY_ID1);
		SetItem("IAP-3", IAP.MONEY_ID3);
		SetItem("IAP-5", IAP.MONEY_ID5);
		SetText("txt-title", titleStr);
	}
	
	void SetItem(string objName, Money money){
		GameObject objItem = findWithNameDeep(objName);
		string strIngame = money.ingame.ToString();
		string strValue = RecordLocalization.getStringLoc("for").getString() + " " + getPrice(money.ingame);
		// Labels longer than 10 characters are cut to 10 and end with three dots.
		if (strValue.Length>10) strValue = strValue.Remove(10) + "...";
		PUBLIC.OutDebug("------- strItem: "+objName + " ingame="+strIngame +" cost=" + strValue);
		
		SetText(objItem, "txt", strIngame);
		SetText(objItem, "txt-usd", strValue);
	}
	
	/// <summary>
	/// Maps a pack back to its product by its ingame amount; other amounts give null.
	/// </summary>
	string getPrice(int ingame){
		if (ingame == IAP.MONEY_ID1.ingame) return IAB.GetProductPrice("ru.daldaza.superwords.1usd");
		if (ingame == IAP.MONEY_ID3.ingame) return IAB.GetProductPrice("ru.daldaza.superwords.3usd");
		if (ingame == IAP.MONEY_ID5.ingame) return IAB.GetProductPrice("ru.daldaza.superwords.5usd");
		return null;
	}
	
	void onBuy1(){ onBuy(1); }
	void onBuy3(){ onBuy(3); }
	void onBuy5(){ onBuy(5); }
	
	void onBuy(int usd){
		// This default covers values other than 1, 3 and 5.
		purchaseId= "ru.daldaza.superwords.1usd";
		if (usd==1) purchaseId= "ru.daldaza.superwords.1usd";
		if (usd==3) purchaseId= "ru.daldaza.superwords.3usd";
		if (usd==5) purchaseId= "ru.daldaza.superwords.5usd";
		
		PUBLIC.riseDarkness(StartPurchase);
	}
	
	void onTapjoy(){ TapJoy.ShowOffers(); }
	
	void StartPurchase(){
		PUBLIC.OutDebug("=== StartPurchase: "+purchaseId);
		if (IAB.Available())
			IAB.Purchase(purchaseId);
		else
			onPurchaseFail();
	}

	void onPurchaseFail(){
		PUBLIC.OutDebug("---->> MENU-IAP: PurchaseFailed");
		PUBLIC.downDarkness(null);
		PUBLIC.OpenMenu("MENU-IAP-FAIL").GetComponent<Menu>().AddOnKillUnhide(gameObject);
		// Pushes null so this Kill reactivates nothing; the failure menu reactivates this one,
		// with the opener still beneath on the stack.
		AddOnKillUnhide(null);
		toKill = true;
	}
	
	void onPurchaseSuccess(){
		PUBLIC.OutDebug("--->> MENU-IAP: Purchase Succeded");
		PUBLIC.downDarkness(null);
		GameObject objMenu = PUBLIC.OpenMenu("MENU-IAP-SUCCESS");
		
		SetPrice(objMenu, "MONEY", IAP.purchasedMoney);
		// The opener moves from this stack to the success menu's, so it reappears only after the
		// success menu closes.
		objMenu.GetComponent<Menu>().AddOnKillUnhide(GetOnKillUnhide());

		WithdrawOnKillUnhide();

		toKill = true;
	}
	
	/// <summary>
	/// Replaces the base handler, so messagesToClose and CatchMessage_This play no part here.
	/// </summary>
	protected override void CatchMessage(string message ){
		switch (message){
			case "IAP_PURCHASE_FAILED":	onPurchaseFail();	break;
			case "IAP_PURCHASE_COMPLETE": onPurchaseSuccess();	break;
		}
	}
}
