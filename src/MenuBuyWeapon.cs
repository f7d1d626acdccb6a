/*
 * Lets the player choose how many of one shop weapon to buy and pay in in-game coins, or opens the
 * purchase menu when coins fall short. Init picks the lot and resets the count, and init wires the
 * buttons and draws once. Redraw fills the title, about text and picture, then RedrawCost shows
 * the total and switches between the buy and IAP buttons. Update_This redraws whenever either
 * money amount changes.
 */
using UnityEngine;


public class MenuBuyWeapon : Menu
{
	private RecordShop	lot;
	private GameObject	objButtonBuy;
	private GameObject	objButtonIAP;
	/// <summary>
	/// Set at the end of init, so an earlier Init call only stores the lot and leaves drawing to
	/// init.
	/// </summary>
	private bool		started   = false;
	private Money		lastMoney = null;

	public void Init( string weapon_id )
	{
		lot   = SHOP.GetItem(weapon_id);
		count = 1;
		if( started )
			Redraw();
	}

	// Override these for regular behaviours
	protected override void init()
	{
		objButtonBuy = findWithNameDeep("button-buy");
		objButtonIAP = findWithNameDeep("button-iap");

		attachTapAction("button-add", onAdd);
		attachTapAction("button-dec", onDec);
		attachTapAction("button-buy", onBuy);
		attachTapAction("button-iap", onIAP);
		Redraw();
		started = true;
	}

	private string GetTapMessage( string objName )
	{
		GameObject obj = findWithNameDeep(objName);
		if( obj == null )
			return null;
		TouchObject  to = obj.GetComponent<TouchObject>();
		if( to != null )
			return to.onTapMessage;
		return null;
	}

	private void Redraw()
	{
		Redraw(ACCOUNT.GetMoney());
	}

	private void Redraw( Money money )
	{
		lastMoney = money;
		string about = PUBLIC.formatString(RecordLocalization.getStringLoc(lot.id + "-about").getString(), 30);
		SetText("txt-title", RecordLocalization.getStringLoc(lot.id).getString());
		SetText("txt-about", about);
		SetPicture("pic", WEAPON.GetItem(lot.id).visual + ".png");
		RedrawCost();
	}

	private int count = 1;
	private void RedrawCost()
	{
		// For example, count 3 at 50 coins each costs 150; with 120 coins dif is 30, so the IAP
		// button shows with a shortfall of 30.
		int	cost  = count * lot.cost.ingame;
		int	dif   = cost - ACCOUNT.GetMoney().ingame;

		SetText("txt-cost", cost.ToString());
		SetText("txt-count", count.ToString());
		if( dif <= 0 )
		{
			if( objButtonBuy != null )
				objButtonBuy.SetActive(true);
			if( objButtonIAP != null )
				objButtonIAP.SetActive(false);
		}
		else
		{
			if( objButtonBuy != null )
				objButtonBuy.SetActive(false);
			if( objButtonIAP != null )
				objButtonIAP.SetActive(true);
			StringLocalized error = RecordLocalization.getStringLoc("missed");
			StringLocalized coins = RecordLocalization.getStringLoc("coins");
			SetText("txt-nomoney", error.getString() + " " + dif.ToString() + " " + coins.getString());
		}
	}

	private void Buy()
	{
		int	cost = lot.cost.ingame * count;
		// Checked again here because the balance can change after the last redraw; when short, the
		// purchase menu opens instead.
		if( cost <= ACCOUNT.GetMoney().ingame )
		{
			ACCOUNT.AddWeaponCount(lot.id, count);
			ACCOUNT.DecMoney(new Money { ingame = cost });
			PUBLIC.SendMessageDown(ControlWeapon.WEAPON_CHANGES);
			FLURRY.sendEvent("Buy " + lot.id, count.ToString());
		}
		else
		{
			PUBLIC.OpenMenu("MENU-IAP").GetComponent<MenuIAP>().Init(RecordLocalization.getStringLoc("nomoney").getString(), gameObject);
		}
	}

	private void onAdd()
	{
		++count;
		RedrawCost();
	}

	private void onDec()
	{
		// Keeps the count at 1 or more.
		count = Mathf.Max(1, count - 1);
		RedrawCost();
	}

	private void onBuy()
	{
		Buy();
		// The menu closes after any buy attempt, including one that only opened the purchase menu.
		toKill = true;
	}

	private void onIAP()
	{
		PUBLIC.OpenMenu("MENU-IAP").GetComponent<MenuIAP>().Init(RecordLocalization.getStringLoc("nomoney").getString(), gameObject);
		AddOnKillUnhide(null);
		toKill = true;
	}

	// Override these for regular behaviours
	protected override void Update_This()
	{
		Money	money = ACCOUNT.GetMoney();
		if( money != null )
			if( lastMoney == null || money.ingame != lastMoney.ingame || money.real != lastMoney.real )
				Redraw(money);
	}
}
