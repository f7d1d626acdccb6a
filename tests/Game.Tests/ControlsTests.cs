/*
 * Each test builds by hand what a scene would hold: a camera, ROOT's prefabs, and controls with
 * the child names their code looks up. It then steps frames so the controls' own updates run and
 * checks what they show. Setup must come first, because Host.Fresh resets the engine and the
 * account. Control places each control at its own x, and Text reads the English text of a named
 * child found at any depth.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlsTests
{
	// A fresh engine with ROOT's prefabs and a camera, as a scene that holds the controls.
	static void Setup()
	{
		Host.Fresh();
		Host.RootPrefabs();
		Host.Camera();
	}

	// A control with a "txt" child (or the named text children), at x on the screen.
	static GameObject Control(Type control, float x, params string[] texts)
	{
		// Every control sits at y 200 with a 40-unit box; separate x values keep the boxes apart,
		// so a tap hits only one.
		GameObject go = Host.Button(control.Name, null, new Vector3(x, 200, 0), control);
		// With no names given the control gets one "txt" child; otherwise it gets exactly the
		// names given.
		foreach (string t in texts.Length > 0 ? texts : new[] { "txt" }) Host.Obj(t, go, typeof(ObjectText));
		return go;
	}

	/// <summary>
	/// Host.Sprite gives the renderer a material, which alpha reads and dimming changes.
	/// </summary>
	static GameObject Sprite(string name, GameObject parent) { return Host.Sprite(Host.Obj(name, parent, typeof(SpriteTextureMap2D))); }

	static string Text(GameObject go, string name = "txt") { return ObjBase.findWithNameDeep(go, name).GetComponent<ObjectText>().text.en; }

	[Fact]
	public void TextControlsShowTheAccountsValues()
	{
		Setup();
		ACCOUNT.AddMoney(new Money { ingame = 120, real = 3 });
		ACCOUNT.AddResults("scene-01", 3, 30f, 10);
		ACCOUNT.AddPerson("PERSON_ID_GHOST");
		ACCOUNT.AddPerson("PERSON_ID_CHILD1");
		GameObject coins = Control(typeof(ControlMoneyIngame), -400), real = Control(typeof(ControlMoneyReal), -300);
		GameObject score = Control(typeof(ControlScore), -200), stars = Control(typeof(ControlStars), -100);
		// The rating control's text child is named "text", not "txt".
		GameObject rating = Control(typeof(ControlRating), 0, "text");
		GameObject number = Control(typeof(ControlSceneNumber), 100, "txt", "txt-max");
		number.GetComponent<ControlSceneNumber>().Init("scene-03");
		GameObject total = Control(typeof(ControlAchivements), 200);
		GameObject humans = Control(typeof(ControlAchivements), 300);
		humans.GetComponent<ControlAchivements>().type = ControlAchivements.Type.HUMAN;
		humans.GetComponent<ControlAchivements>().percent = false;
		// Two frames let each control's update fill in its text.
		Host.Frames(2);
		Assert.Equal(ACCOUNT.GetMoney().ingame.ToString(), Text(coins));
		Assert.Equal(ACCOUNT.GetMoney().real.ToString(), Text(real));
		Assert.EndsWith(": " + ACCOUNT.GetScore(), Text(score));
		Assert.Equal("3", Text(stars));
		// Three stars from scene-01 show as both the star count and the rating.
		Assert.Equal("3", Text(rating, "text"));
		Assert.Equal("3", Text(number));
		// The scene number is 3 of 45, the total in LEVELS.
		Assert.Equal("/45", Text(number, "txt-max"));
		Assert.Equal("20%", Text(total));
		// The HUMAN type with percent off shows a count over a total: 1 of 3, from the two persons
		// added.
		Assert.Equal("1/3", Text(humans));
		// Adding 2 more stars shows 5 after a single frame, so the controls refresh while running,
		// not only at start.
		ACCOUNT.AddResults("scene-02", 2, 30f, 10);
		Host.Frames();
		Assert.Equal("5", Text(stars));
		Assert.Equal("5", Text(rating, "text"));
	}

	[Fact]
	public void TappingTheCoinsOpensTheCoinShop()
	{
		Setup();
		Host.MenuPrefab("MENU-IAP", typeof(MenuIAP), false, "IAP-1", "IAP-3", "IAP-5", "TAPJOY", "txt-title");
		GameObject coins = Control(typeof(ControlMoneyIngame), 0);
		// No menu is open until the tap.
		Assert.Null(PUBLIC.GetActiveMenuList());
		Host.Tap(coins);
		Assert.Equal("MENU-IAP", PUBLIC.GetActiveMenuList().Single().name);
	}

	[Fact]
	public void TimeScaleShowsTheSegmentsLeftAndDimsTheStarsLost()
	{
		Setup();
		GameObject scale = Host.Obj("SCALE", null, typeof(ControlTimeScale));
		Host.Obj("icon-time", scale);
		Host.Obj("icon-steps", scale);
		Host.Sprite(Host.Obj("segment-time", scale, typeof(Sprite2D)));
		Host.Sprite(Host.Obj("segment-steps", scale, typeof(Sprite2D)));
		for (int i = 1; i <= 3; i++) Sprite("stars-" + i, scale);
		ControlTimeScale ts = scale.GetComponent<ControlTimeScale>();
		// Init(10, 7, 5, TIME) followed by SetValue(6): in TIME mode the steps icon is hidden,
		// four time segments stay lit, stars-3 dims to 0.3 and stars-2 stays at full alpha.
		ts.Init(10, 7, 5, ControlTimeScale.Type.TIME);
		ts.SetValue(6);
		Assert.False(ObjBase.findWithNameDeep(scale, "icon-steps").activeSelf);
		Assert.Equal(4, Enumerable.Range(0, scale.transform.childCount).Select(i => scale.transform.GetChild(i).gameObject)
			.Count(s => s.name.StartsWith("segment-time") && s.activeSelf));
		Assert.Equal(0.3f, ObjBase.findWithNameDeep(scale, "stars-3").GetComponent<SpriteTextureMap2D>().getAlpha(), 3);
		Assert.Equal(1f, ObjBase.findWithNameDeep(scale, "stars-2").GetComponent<SpriteTextureMap2D>().getAlpha());
	}

	[Fact]
	public void PortraitsShowOwnedPersonsAndDimTheOthers()
	{
		Setup();
		ACCOUNT.AddPerson("PERSON_ID_SISTERS");
		GameObject set = Host.Obj("PORTRAITS", null, typeof(ControlPortraitSet));
		// The portraits are made out of order; the checks below find them by name.
		foreach (int i in new[] { 2, 0, 1 }) {
			GameObject p = Host.Obj("portrait-" + i, set);
			Sprite("pic", p);
			Sprite("bg", p);
			Host.Obj("txt", p, typeof(ObjectText));
		}
		Host.Frames(2);
		GameObject owned = ObjBase.findWithNameDeep(set, "portrait-1"), other = ObjBase.findWithNameDeep(set, "portrait-0");
		Assert.Equal("Sisters", Text(owned));
		Assert.Equal("person-sisters.png", ObjBase.findWithNameDeep(owned, "pic").GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.False(ObjBase.findWithNameDeep(other, "pic").activeSelf);
		// A person not owned hides its picture and dims its background to 0.5.
		Assert.Equal(0.5f, ObjBase.findWithNameDeep(other, "bg").GetComponent<SpriteTextureMap2D>().getAlpha());
	}

	[Fact]
	public void MusicStartsFadesToTheNextTrackAndMutes()
	{
		Setup();
		// init creates SoundManager.MANAGER, which every later call uses.
		SoundManager.init();
		SoundManager sound = SoundManager.MANAGER;
		sound.startSound(Nav.Clip("a"));
		Host.Frames();
		Assert.Equal("a", sound.audio.clip.name);
		Assert.True(sound.audio.isPlaying);
		sound.startSound(Nav.Clip("b"));
		// Thirty frames after b is asked for, a still plays with its volume lowered; after 40
		// more, b has taken over.
		Host.Frames(30);
		Assert.Equal("a", sound.audio.clip.name);
		Assert.True(sound.audio.volume < 2f);
		Host.Frames(40);
		Assert.Equal("b", sound.audio.clip.name);
		sound.Mute();
		// Mute clears the clip within 70 frames, and Unmute plays b again.
		Host.Frames(70);
		Assert.Null(sound.audio.clip);
		sound.Unmute();
		Host.Frames();
		Assert.Equal("b", sound.audio.clip.name);
		Assert.True(sound.audio.isPlaying);
	}

	// Fault mended: the suffix was added to the already suffixed name ("x-ru-ru.png", or "x-ru.png" kept for English).
	[Fact]
	public void ALocalizedSpriteSwitchesToTheRussianPictureAndBack()
	{
		Setup();
		PUBLIC.language = Language.Russian;
		SpriteTextureMap2D spr = Sprite("logo", null).GetComponent<SpriteTextureMap2D>();
		spr.setPictureName("logo.png");
		spr.gameObject.AddComponent<ObjectLocalized>();
		Host.Frames();
		Assert.Equal("logo-ru.png", spr.getPictureName());
		PUBLIC.language = Language.English;
		Host.Frames();
		Assert.Equal("logo.png", spr.getPictureName());
		// A second switch to Russian must still give logo-ru.png, with the suffix added once to
		// the base name.
		PUBLIC.language = Language.Russian;
		Host.Frames();
		Assert.Equal("logo-ru.png", spr.getPictureName());
	}
}
