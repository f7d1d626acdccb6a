/*
 * Drives the game's menus on a staged ROOT. Stage resets the billing and offer-wall statics and
 * registers the IAP prefabs. Open opens a menu through PUBLIC.OpenMenu and waits out its slide-in.
 * The other helpers find children by name at any depth, to tap them or to read their text or
 * picture. Each test stages first, opens the menus it needs, then checks what they show, which
 * messages reach the probe, and how the pause count and the active menu list change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// ROOT (with the shared menus, DARKNESS and the offer-wall listener), the camera under it and a message probe.
	internal static MessageProbe Stage()
	{
		Host.Fresh();
		// These statics keep their values from one test to the next, so each stage clears the
		// products and points and turns purchase approval off.
		GoogleBilling.products.Clear();
		GoogleBilling.approvePurchases = false;
		TapjoyAndroid.points = 0;
		TapJoy.tapJoyPoints = 0;
		Host.RootPrefabs();
		// The third argument marks a hidable menu, as the MENU-B and MENU-Q tests show; the
		// remaining arguments are child names, used as they stand.
		Host.MenuPrefab("MENU-IAP", typeof(MenuIAP), false, "IAP-1!/txt", "IAP-1!/txt-usd", "IAP-3!/txt", "IAP-3!/txt-usd", "IAP-5!/txt", "IAP-5!/txt-usd",
			"TAPJOY!", "txt-title", "button-close");
		Host.MenuPrefab("MENU-IAP-SUCCESS", typeof(Menu), false, "MONEY/txt", "txt-title", "button-close");
		Host.MenuPrefab("MENU-IAP-FAIL", typeof(Menu), false, "button-close");
		GameObject cam = Host.Camera();
		ObjBase.initROOT();
		// The camera is parented only after initROOT, once the ROOT it hangs under exists.
		cam.transform.parent = ObjBase.ROOT.transform;
		// The probe's got list collects the messages the menus send; the result button test reads
		// it.
		return Host.Obj("PROBE", ObjBase.ROOT, typeof(MessageProbe)).GetComponent<MessageProbe>();
	}

	// Opens a menu as the game does and lets its slide-in finish.
	internal static T Open<T>(string name, Action<T> init = null) where T : Menu
	{
		T menu = PUBLIC.OpenMenu(name).GetComponent<T>();
		// init runs before the frames, so whatever it sets is already in place while the menu
		// slides in.
		if (init != null) init(menu);
		// 25 frames cover the slide: in the first test CONTENT starts at y -1000 and bg at alpha
		// 0, and both have settled at 0 and 1 after these frames.
		Host.Frames(25);
		return menu;
	}

	// n scenes solved with one star: the energy refill delay grows with it (0 solved refills at once).
	internal static void Solve(int n)
	{
		// The scene ids come from the first n entries of LEVELS, taken in order.
		for (int i = 0; i < n; i++) ACCOUNT.AddResults(LEVELS.getSCENE(i).id, 1, 30f, 5);
	}

	internal static void Tap(Component menu, string button)
	{
		Host.Tap(ObjBase.findWithNameDeep(menu.gameObject, button));
		// The frames after the tap let a closing menu finish, so that a deleted menu then compares
		// equal to null.
		Host.Frames(25);
	}

	internal static string Text(Component menu, string name)
	{
		return ObjBase.findWithNameDeep(menu.gameObject, name).GetComponent<ObjectText>().text.en;
	}

	internal static GameObject Child(Component menu, string name)
	{
		return ObjBase.findWithNameDeep(menu.gameObject, name);
	}

	internal static string Pic(Component menu, string name)
	{
		return Child(menu, name).GetComponent<SpriteTextureMap2D>().getPictureName();
	}

	internal static bool Shown(string name)
	{
		GameObject[] list = PUBLIC.GetActiveMenuList();
		// A null list means no menus at all, so nothing counts as shown.
		return list != null && Array.Exists(list, m => m.name == name);
	}

	[Fact]
	public void OpenMenuSlidesInAndACloseButtonDeletesTheMenuAndReshowsTheQueuedOne()
	{
		Stage();
		Host.MenuPrefab("MENU-A", typeof(Menu), false, "button-close");
		// MENU-Q is hidable, so it stays alive while hidden and can be shown again later.
		Host.MenuPrefab("MENU-Q", typeof(Menu), true);
		Menu first = Open<Menu>("MENU-Q");
		// It is hidden by hand, so only the close of MENU-A can make it active again.
		first.gameObject.SetActive(false);
		Menu a = PUBLIC.OpenMenu("MENU-A").GetComponent<Menu>();
		GameObject content = ObjBase.findWithNameDeep(a.gameObject, "CONTENT");
		Assert.Equal(-1000f, content.transform.localPosition.y);
		Assert.Equal(0f, Child(a, "bg").GetComponent<Sprite2D>().getAlfa());
		// Opening a menu that is already open returns the same object instead of a second copy.
		Assert.Same(a.gameObject, PUBLIC.OpenMenu("MENU-A"));
		Host.Frames(25);
		Assert.Equal(Vector3.zero, content.transform.localPosition);
		Assert.Equal(1f, Child(a, "bg").GetComponent<Sprite2D>().getAlfa());
		// Registers first to be set active again when a is destroyed.
		a.AddOnKillUnhide(first.gameObject);
		Tap(a, "button-close");
		Assert.True(a == null);
		Assert.True(first.gameObject.activeSelf);
		// After a closes, one pause remains.
		Assert.Equal(1, GAME.pauseCount);
	}

	[Fact]
	public void AHidebleMenuHidesOnBackAndIsReusedWhenOpenedAgain()
	{
		Stage();
		Host.MenuPrefab("MENU-B", typeof(Menu), true, "button-back");
		Menu b = Open<Menu>("MENU-B");
		Tap(b, "button-back");
		// Back on a hidable menu deactivates it instead of deleting it, drops it from the active
		// list and gives back its pause.
		Assert.False(b.gameObject.activeSelf);
		Assert.False(Shown("MENU-B"));
		Assert.Equal(0, GAME.pauseCount);
		// Opening it again reuses the same component and takes the pause again.
		Assert.Same(b, Open<Menu>("MENU-B"));
		Assert.True(Shown("MENU-B"));
		Assert.Equal(1, GAME.pauseCount);
	}

	[Theory]
	[InlineData("button-replay", 0, "MENU_MESSAGE_REPLAY")]
	[InlineData("button-next", 0, "MENU_MESSAGE_NEXT")]
	[InlineData("button-next", -1, "GAME_MESSAGE_EXIT")]
	[InlineData("button-exit", 0, "GAME_MESSAGE_EXIT")]
	public void ResultButtonsCloseTheMenuWithTheirMessage(string button, int scene, string message)
	{
		MessageProbe probe = Stage();
		Host.MenuPrefab("MENU-C", typeof(Menu), false, "button-replay", "button-next", "button-exit");
		// A scene of -1 selects the last scene of LEVELS; on that scene the next button sends the
		// exit message instead of MENU_MESSAGE_NEXT.
		GAME.currentScene = LEVELS.getSCENE(scene < 0 ? LEVELS.getSCENESLen() - 1 : scene);
		Menu c = Open<Menu>("MENU-C");
		Tap(c, button);
		Assert.True(c == null);
		Assert.Contains(message, probe.got);
	}

	[Theory]
	[InlineData("button-ammo", "MENU-RECOMMEND")]
	[InlineData("button-bank", "MENU-IAP")]
	[InlineData("button-settings", "MENU-SETTINGS")]
	public void AmmoBankAndSettingsButtonsCloseTheMenuAndOpenTheirMenu(string button, string opened)
	{
		Stage();
		Host.MenuPrefab("MENU-D", typeof(Menu), false, "button-ammo", "button-bank", "button-settings");
		Host.MenuPrefab("MENU-RECOMMEND", typeof(MenuRecommend), true, "weapons", "button-close");
		Host.MenuPrefab("MENU-SETTINGS", typeof(Menu), true, "button-close");
		Menu d = Open<Menu>("MENU-D");
		Tap(d, button);
		Assert.True(d == null);
		Assert.True(Shown(opened));
		// Only the bank menu's title is checked, found by name because MENU-IAP was registered in
		// Stage.
		if (opened == "MENU-IAP") Assert.Equal("BUY COINS", Text(GameObject.Find(opened).transform, "txt-title"));
	}

	[Fact]
	public void RiseAndDownDarknessRunTheirActionAfterTheFade()
	{
		Stage();
		bool up = false, down = false;
		PUBLIC.riseDarkness(() => up = true);
		// After 20 frames the fade is still running; the action comes within the next 30 frames.
		Host.Frames(20);
		Assert.False(up);
		Host.Until(() => up, 30);
		Assert.Equal(1f, PUBLIC.DARKNESS.renderer.material.color.a);
		PUBLIC.downDarkness(() => down = true);
		Host.Until(() => down, 40);
		Assert.Equal(0f, PUBLIC.DARKNESS.renderer.material.color.a);
		// One more frame after the fade down is needed before DARKNESS is deactivated.
		Host.Frames();
		Assert.False(PUBLIC.DARKNESS.gameObject.activeSelf);
	}

	[Fact]
	public void ResultMenuShowsStarsTimesAndAward()
	{
		Stage();
		// The current result has 2 stars in 12.34 seconds and the best result 3 stars in 9
		// seconds; the award is 7 ingame money and 9 score.
		MenuResult m = Open<MenuResult>("MENU-RESULT", r => r.Init(new RecordResult { scene_id = "scene-02", stars = 2, time = 12.34f },
			new RecordResult { scene_id = "scene-02", stars = 3, time = 9f }, new RecordAward { money = new Money { ingame = 7 }, score = 9 }));
		// With 2 stars, star-2 is full and star-3 empty, while the best result fills best-star-3.
		Assert.Equal("star-full.png", Pic(m, "star-2"));
		Assert.Equal("star-empty.png", Pic(m, "star-3"));
		Assert.Equal("star-full.png", Pic(m, "best-star-3"));
		// 12.34 is shown as whole seconds, 12, followed by the plural word.
		Assert.Equal("12 seconds", Text(m, "txt-res"));
		Assert.Equal("9 seconds", Text(m, "txt-best"));
		Assert.Equal("7", Text(m, "txt-award"));
		Assert.Equal("score: +9", Text(m, "txt-score"));
		Assert.Equal("The way is open!", Text(m, "txt-title"));
	}

	[Fact]
	public void FailAndAchievementMenusShowWhatTheyAreGiven()
	{
		Stage();
		Host.MenuPrefab("MENU-RESULT-FAIL", typeof(MenuResultFail), false, "txt-word", "txt-title");
		Host.MenuPrefab("MENU-ACHIVEMENT", typeof(MenuAchivement), false, "pic", "txt-name", "txt-task", "txt-next-name", "txt-next-task", "button-close");
		MenuResultFail f = Open<MenuResultFail>("MENU-RESULT-FAIL", r => r.Init("You lose!", "GHOST"));
		Assert.Equal("GHOST", Text(f, "txt-word"));
		Assert.Equal("You lose!", Text(f, "txt-title"));
		bool closed = false;
		// ids[0] is the person just reached, and ids[1] is the next one, shown in txt-next-name.
		string[] ids = LEVELS.GetPersonIds();
		MenuAchivement a = Open<MenuAchivement>("MENU-ACHIVEMENT", r => r.Init(ids[0], () => closed = true));
		Assert.Equal(PERSONS.getPerson(ids[0]).name.en, Text(a, "txt-name"));
		Assert.Equal(PERSONS.getPerson(ids[1]).name.en, Text(a, "txt-next-name"));
		// The picture name is built as pic-, then the person's visual, then .png.
		Assert.Equal("pic-" + PERSONS.getPerson(ids[0]).visual + ".png", Pic(a, "pic"));
		Tap(a, "button-close");
		Assert.True(closed);
	}

	[Theory]
	[InlineData(RecordAccount.SEX.MALE, "-MAN")]
	[InlineData(RecordAccount.SEX.FEMALE, "")]
	public void RatingUpShowsTheRankAndTheDollOfThePlayersSex(RecordAccount.SEX sex, string suffix)
	{
		Stage();
		ACCOUNT.SetSex(sex);
		RecordRating rating = RATINGS.getRating();
		// Both dolls are registered, each tagged with its own name, so the tag on the doll child
		// tells which one the menu took.
		foreach (string doll in new[] { rating.visual, rating.visual + "-MAN" }) {
			string n = doll;
			EngineHost.RegisterPrefab(n, () => { GameObject d = Host.Obj(n, null); d.tag = n; return d; });
		}
		MenuRatingUp m = Open<MenuRatingUp>("MENU-RATING-UP", r => r.Init(rating, null));
		// A male player gets the visual with -MAN, a female player the plain visual.
		Assert.Equal(rating.visual + suffix, Child(m, "doll").tag);
		Assert.Equal(rating.name.en, Text(m, "txt-name"));
	}

	[Fact]
	public void MessageMenuShowsItsValueAndRunsOkOrCancel()
	{
		Stage();
		Host.MenuPrefab("MENU-MESSAGE", typeof(MenuMessage), false, "txt-stars", "button-ok", "button-close");
		bool ok = false, cancel = false;
		MenuMessage m = Open<MenuMessage>("MENU-MESSAGE", x => x.Init("txt-stars", "3", () => ok = true, () => cancel = true));
		Assert.Equal("3", Text(m, "txt-stars"));
		Tap(m, "button-ok");
		Assert.True(ok);
		Assert.False(cancel);
		// This second ok action would set ok to false; ok still being true afterwards shows that
		// the close button ran only the cancel action.
		m = Open<MenuMessage>("MENU-MESSAGE", x => x.Init("txt-stars", "3", () => ok = false, () => cancel = true));
		Tap(m, "button-close");
		Assert.True(ok && cancel);
	}

	[Fact]
	public void ExitMenuQuitsTheApplication()
	{
		Stage();
		Host.MenuPrefab("MENU-EXIT", typeof(MenuExit), false, "button-exit", "button-close");
		MenuExit m = Open<MenuExit>("MENU-EXIT");
		Tap(m, "button-close");
		// Close leaves the application running; only the exit button asks it to quit.
		Assert.False(Application.quitRequested);
		Tap(Open<MenuExit>("MENU-EXIT"), "button-exit");
		Assert.True(Application.quitRequested);
	}

	[Theory]
	[InlineData(Language.English)]
	[InlineData(Language.Russian)]
	public void CrossPromoItemsOpenTheirStoreLinkInTheLanguage(Language language)
	{
		Stage();
		PUBLIC.language = language;
		EngineHost.RegisterPrefab("MENU-OTHERS", () => {
			GameObject root = new GameObject("MENU-OTHERS");
			GameObject promo = Host.Obj("PROMO", Host.Obj("CONTENT", root));
			Host.Sprite(Host.Obj("bg", root, typeof(Sprite2D)));
			for (int i = 1; i <= 3; i++) {
				// The three items sit at x -100, 0 and 100 (-200 plus 100 times 1, 2 and 3), so
				// item-2 is the middle one.
				GameObject item = Host.Button("item-" + i, promo, new Vector3(-200 + 100 * i, 0, 0), typeof(ObjectURL));
				Host.Sprite(Host.Obj("icon", item, typeof(SpriteTextureMap2D)));
				Host.Obj("txt-title", item, typeof(ObjectText));
				Host.Obj("txt-about", item, typeof(ObjectText));
			}
			root.AddComponent<MenuOthers>();
			return root;
		});
		MenuOthers m = Open<MenuOthers>("MENU-OTHERS");
		GameObject item2 = Child(m, "item-2");
		// The promo entry is found by the title that item-2 shows, so the check holds whichever
		// entry the menu puts in that slot.
		CrossPromoData data = Array.Find(CrossPromo.list, d => d.txtTitle.getString() == Text(item2.transform, "txt-title"));
		Assert.Equal(data.icon_name + ".png", Pic(item2.transform, "icon"));
		Host.Tap(item2);
		// Exactly one URL opens: the Android link of that entry, in the chosen language.
		Assert.Equal(new[] { data.urlAndroid.getString() }, Application.openedURLs);
	}

	[Fact]
	public void OutGlobalShowsTheMessageUntilBUTTONCLOSE()
	{
		Stage();
		EngineHost.RegisterPrefab("MESSAGE-FORM", () => {
			GameObject form = new GameObject("MESSAGE-FORM");
			Host.Sprite(Host.Obj("bg-black", form, typeof(Sprite2D)));
			Host.Obj("text", form, typeof(ObjectText));
			return form;
		});
		MESSAGE.OutGlobal("No stars yet");
		// The form is instantiated from the prefab, hence the (Clone) suffix on its name.
		GameObject shown = GameObject.Find("MESSAGE-FORM(Clone)");
		Assert.Equal("No stars yet", shown.transform.FindChild("text").GetComponent<ObjectText>().text.en);
		// The black background is set to half alpha behind the text.
		Assert.Equal(0.5f, shown.transform.FindChild("bg-black").renderer.material.color.a);
		PUBLIC.SendMessageDown("BUTTON-CLOSE");
		Host.Frames();
		Assert.True(shown == null);
	}

	[Fact]
	public void StartBannerRunsItsActionWhenNoInterstitialComesIn10Seconds()
	{
		Stage();
		bool ready = false;
		STARTBanner.Create(() => ready = true);
		// The action is still pending after 290 frames and comes within 30 more; one frame later
		// the banner object is gone.
		Host.Frames(290);
		Assert.False(ready);
		Host.Until(() => ready, 30);
		Host.Frames();
		Assert.Null(GameObject.Find("START-BANNER"));
	}

	[Fact]
	public void EnergyCountdownIsShownAgainWhenEnergyDropsBelowFull()
	{
		Stage();
		// With ten scenes solved the refill is not immediate, so a countdown has something to
		// show.
		Solve(10);
		GameObject panel = new GameObject("ENERGY");
		for (int i = 1; i <= 5; i++) Host.Sprite(Host.Obj("icon-" + i, panel, typeof(SpriteTextureMap2D)));
		GameObject time = Host.Obj("txt-time", panel, typeof(ObjectText));
		panel.AddComponent<ControlEnergy>();
		Host.Frames(2);
		// At full energy the countdown is hidden.
		Assert.False(time.activeSelf);
		ACCOUNT.SetEnergy(3);
		Host.Frames(2);
		Assert.True(time.activeSelf);
		// Dropping energy to 3 shows the countdown again, and its text starts with +1 at 1:00.
		Assert.StartsWith("+1 at 1:00", time.GetComponent<ObjectText>().text.en);
		// Three icons show full and two show empty, one per missing point of energy.
		Assert.Equal(new[] { "icon-energy.png", "icon-energy.png", "icon-energy.png", "icon-energy-empty.png", "icon-energy-empty.png" },
			Enumerable.Range(1, 5).Select(i => Pic(panel.transform, "icon-" + i)));
		ACCOUNT.SetEnergy(5);
		Host.Frames();
		Assert.Equal("icon-energy.png", Pic(panel.transform, "icon-5"));
		Assert.False(time.activeSelf);
	}
}
