/*
 * Tests the task, buy-combo, weapon, recommend and coin-shop menus through MenuTests' static
 * helpers. Stage builds the scene and returns a probe of the messages sent; Open creates a menu
 * and runs its Init callback; Tap, Text and Child act on the menu's named children. Each test taps
 * buttons and then checks the account's coins, energy and weapons and which menus are active, so
 * menus hand control to one another by hiding themselves and showing the next.
 */
using System;
using UnityEngine;
using Xunit;
using static MenuTests;

public class ShopTests
{
	/// <summary>
	/// Builds a Money holding only n in-game coins.
	/// </summary>
	static Money Coins(int n) { return new Money { ingame = n }; }

	[Fact]
	public void TaskMenuShowsTheTaskAndStartSpendsOneEnergy()
	{
		MessageProbe probe = Stage();
		Solve(10);
		MenuTask m = Open<MenuTask>("MENU-TASK", t => t.Init("scene-02"));
		Assert.Equal("The gates are closed!", Text(m, "txt-title"));
		Assert.Equal("60 seconds", Text(m, "txt-task"));
		// Each wrapped line of the task title must be at most 29 characters; a failing line is
		// passed as the message.
		Assert.All(Text(m, "txt-task-title").Split('\n'), line => Assert.True(line.Length <= 29, line));
		Assert.False(Child(m, "button-more").activeSelf);
		// The same menu re-initialised for a steps scene shows a step count instead of seconds.
		m.Init("scene-01");
		Assert.Equal("10 steps", Text(m, "txt-task"));
		Tap(m, "button-start");
		// One start leaves 4 energy, sends GAME_MESSAGE_START and hides the task menu.
		Assert.Equal(4, ACCOUNT.GetEnergy());
		Assert.Contains("GAME_MESSAGE_START", probe.got);
		Assert.False(m.gameObject.activeSelf);
	}

	[Fact]
	public void ALongTaskShowsTheDefaultTextUntilMoreIsTapped()
	{
		Stage();
		// The task text of scene-07 is long, so the menu shows a default text and the more button.
		// Only tapping it reveals the full text and hides the button.
		MenuTask m = Open<MenuTask>("MENU-TASK", t => t.Init("scene-07"));
		Assert.True(Child(m, "button-more").activeSelf);
		Assert.DoesNotContain("bats", Text(m, "txt-task-title"));
		Tap(m, "button-more");
		Assert.Contains("bats", Text(m, "txt-task-title"));
		Assert.False(Child(m, "button-more").activeSelf);
	}

	[Fact]
	public void WithNoEnergyStartOpensTheEnergyComboWhichSellsFiveAndReturnsToTheTask()
	{
		MessageProbe probe = Stage();
		Solve(10);
		// Energy is 0 and coins are 30, so Start opens the energy combo instead of sending the
		// start message. The combo shows the WAIT group, a price of 20 and a pack of 5. Buying
		// leaves 30 − 20 = 10 coins and 5 energy, and reopens the task menu.
		GAME.currentScene = LEVELS.getSCENE(0);
		ACCOUNT.SetEnergy(0);
		ACCOUNT.AddMoney(Coins(30));
		MenuTask m = Open<MenuTask>("MENU-TASK", t => t.Init("scene-01"));
		Tap(m, "button-start");
		MenuBuyCombo buy = GameObject.Find("MENU-BUY-COMBO").GetComponent<MenuBuyCombo>();
		Assert.False(m.gameObject.activeSelf);
		Assert.DoesNotContain("GAME_MESSAGE_START", probe.got);
		Assert.True(Child(buy, "WAIT").activeSelf);
		Assert.False(Child(buy, "VALUE").activeSelf);
		Assert.Equal("20", Text(buy, "txt"));
		Assert.Equal("5", Text(buy, "txt-value"));
		Tap(buy, "button-buy");
		Assert.Equal(5, ACCOUNT.GetEnergy());
		Assert.Equal(10, ACCOUNT.GetMoney().ingame);
		Assert.False(buy.gameObject.activeSelf);
		Assert.True(m.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(MenuBuyCombo.Mode.TIME, 5, "5")]
	[InlineData(MenuBuyCombo.Mode.STEPS, 5, "3")]
	[InlineData(MenuBuyCombo.Mode.LEVEL, 30, "30")]
	[InlineData(MenuBuyCombo.Mode.ENERGY, 20, "5")]
	public void ComboBuyTakesThePriceAndRunsTheOkAction(MenuBuyCombo.Mode mode, int price, string count)
	{
		Stage();
		Solve(10);
		ACCOUNT.SetEnergy(0);
		ACCOUNT.AddMoney(Coins(50));
		bool ok = false, cancel = false;
		// LEVEL mode uses the Init overload that takes a price; the other modes take a mode. With
		// 50 coins, TIME and STEPS leave 45, LEVEL leaves 20 and ENERGY leaves 30. Energy starts
		// at 0, so only ENERGY ends at 5.
		MenuBuyCombo buy = Open<MenuBuyCombo>("MENU-BUY-COMBO", b => {
			if (mode == MenuBuyCombo.Mode.LEVEL) b.Init(() => ok = true, () => cancel = true, Coins(price));
			else b.Init(() => ok = true, () => cancel = true, mode);
		});
		Assert.Equal(count, Text(buy, "txt-value"));
		// The COST group is hidden only in LEVEL mode.
		Assert.Equal(mode != MenuBuyCombo.Mode.LEVEL, Child(buy, "COST").activeSelf);
		Tap(buy, "button-buy");
		Assert.True(ok);
		Assert.False(cancel);
		Assert.Equal(50 - price, ACCOUNT.GetMoney().ingame);
		Assert.Equal(mode == MenuBuyCombo.Mode.ENERGY ? 5 : 0, ACCOUNT.GetEnergy());
	}

	[Fact]
	public void WithoutCoinsTheComboSendsToTheCoinShopAndComesBackWhenItCloses()
	{
		Stage();
		// No coins were added, so the buy button is hidden and the no-money text shown. The
		// callbacks are null because buying cannot happen.
		MenuBuyCombo buy = Open<MenuBuyCombo>("MENU-BUY-COMBO", b => b.Init(null, null, MenuBuyCombo.Mode.TIME));
		Assert.False(Child(buy, "button-buy").activeSelf);
		Assert.True(Child(buy, "txt-nomoney").activeSelf);
		Tap(buy, "button-iap");
		MenuIAP shop = GameObject.Find("MENU-IAP").GetComponent<MenuIAP>();
		Assert.False(buy.gameObject.activeSelf);
		// Closing the coin shop brings the hidden combo back, and nothing is credited.
		Tap(shop, "button-close");
		Assert.True(buy.gameObject.activeSelf);
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
	}

	[Fact]
	public void WeaponShopCountsUpAndDownAndSellsCountTimesTheShopCost()
	{
		Stage();
		ACCOUNT.AddMoney(Coins(200));
		MenuBuyWeapon m = Open<MenuBuyWeapon>("MENU-BUY-WEAPON", w => w.Init("ID_SOLVER"));
		// The count starts at 1, so two adds give 3 at 50 each (150). One dec gives 2 (100), and
		// buying leaves 200 − 100 = 100 coins.
		Tap(m, "button-add");
		Tap(m, "button-add");
		Assert.Equal("3", Text(m, "txt-count"));
		Assert.Equal("150", Text(m, "txt-cost"));
		Tap(m, "button-dec");
		Assert.Equal("100", Text(m, "txt-cost"));
		Tap(m, "button-buy");
		Assert.Equal(2u, ACCOUNT.GetWeaponCount("ID_SOLVER"));
		Assert.Equal(100, ACCOUNT.GetMoney().ingame);
		Assert.False(m.gameObject.activeSelf);
	}

	[Fact]
	public void RecommendListsMissingWeaponsAndReturnsFromTheShopWithoutTheBoughtOne()
	{
		Stage();
		Solve(5);
		ACCOUNT.AddMoney(Coins(100));
		// Both prefabs are registered here; the collider size gives each weapon button an area
		// that a tap can hit.
		Host.MenuPrefab("MENU-RECOMMEND", typeof(MenuRecommend), true, "weapons", "button-close");
		EngineHost.RegisterPrefab("BUTTON-WEAPON", () => {
			GameObject b = Host.Obj("BUTTON-WEAPON", null, typeof(BoxCollider), typeof(ControlWeapon));
			((BoxCollider)b.collider).size = new Vector3(40, 40, 10);
			Host.Sprite(Host.Obj("pic", b, typeof(SpriteTextureMap2D)));
			Host.Obj("txt-count", b, typeof(ObjectText));
			return b;
		});
		MenuRecommend r = Open<MenuRecommend>("MENU-RECOMMEND");
		Transform weapons = Child(r, "weapons").transform;
		Assert.Equal(2, weapons.childCount);
		ControlWeapon first = weapons.GetChild(0).GetComponent<ControlWeapon>();
		string id = first.weapon_id;
		Host.Tap(first.gameObject);
		// After the tap and 25 frames the recommend menu is hidden and the weapon shop is open.
		// Buying one weapon brings the list back with only the other missing weapon.
		Host.Frames(25);
		Assert.False(r.gameObject.activeSelf);
		MenuBuyWeapon shop = GameObject.Find("MENU-BUY-WEAPON").GetComponent<MenuBuyWeapon>();
		Tap(shop, "button-buy");
		Assert.Equal(1u, ACCOUNT.GetWeaponCount(id));
		Assert.True(r.gameObject.activeSelf);
		Assert.Equal(1, weapons.childCount);
		Assert.NotEqual(id, weapons.GetChild(0).GetComponent<ControlWeapon>().weapon_id);
	}

	[Fact]
	public void TheCoinShopShowsStorePricesAndAnUnpaidPurchaseCreditsNothing()
	{
		Stage();
		// The store price is read from GoogleBilling.products and shown shortened in txt-usd.
		GoogleBilling.products[IAP.ID1] = "0.99 USD";
		MenuIAP shop = Open<MenuIAP>("MENU-IAP", s => s.Init("Coins", null));
		Assert.Equal("Coins", Text(shop, "txt-title"));
		Assert.Equal("250", Text(Child(shop, "IAP-1").transform, "txt"));
		Assert.Equal("for 0.99 U...", Text(Child(shop, "IAP-1").transform, "txt-usd"));
		Tap(shop, "IAP-1");
		// approvePurchases is not set, so after 30 frames the fail menu shows. No coins are
		// credited and the full version is not set.
		Host.Frames(30);
		Assert.True(Shown("MENU-IAP-FAIL"));
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		Assert.False(ACCOUNT.IsFull());
	}

	[Fact]
	public void AnApprovedPurchaseCreditsThePackAndShowsItThenReturnsToTheQueuedMenu()
	{
		Stage();
		// With approval on, the IAP-3 pack credits 800 coins and the success menu shows 800.
		// Closing it reactivates the queued menu that was passed to Init.
		GoogleBilling.products[IAP.ID3] = "2.99 USD";
		GoogleBilling.approvePurchases = true;
		Host.MenuPrefab("MENU-Q", typeof(Menu), true);
		GameObject queued = PUBLIC.OpenMenu("MENU-Q", true);
		MenuIAP shop = Open<MenuIAP>("MENU-IAP", s => s.Init("Coins", queued));
		Tap(shop, "IAP-3");
		Host.Frames(30);
		Assert.Equal(800, ACCOUNT.GetMoney().ingame);
		Assert.False(ACCOUNT.IsFull());
		Menu done = GameObject.Find("MENU-IAP-SUCCESS").GetComponent<Menu>();
		Assert.Equal("800", Text(Child(done, "MONEY").transform, "txt"));
		Tap(done, "button-close");
		Assert.True(queued.activeSelf);
	}

	[Fact]
	public void OfferWallPointsAreCreditedAndTheNextSceneUpdateShowsThem()
	{
		Stage();
		ACCOUNT.SetSex(RecordAccount.SEX.FEMALE);
		TapjoyAndroid.points = 40;
		GameObject scene = new GameObject("main");
		Host.Obj("PAGES", scene);
		scene.AddComponent<SceneMain>();
		// The points are credited during AddComponent, before any frame runs. The success menu and
		// the reset of tapJoyPoints follow within two frames.
		Assert.Equal(40, ACCOUNT.GetMoney().ingame);
		Assert.Equal(0, TapjoyAndroid.points);
		Host.Frames(2);
		Menu done = GameObject.Find("MENU-IAP-SUCCESS").GetComponent<Menu>();
		Assert.Equal("40", Text(Child(done, "MONEY").transform, "txt"));
		Assert.Equal(0, TapJoy.tapJoyPoints);
	}
}
