/*
 * Tests scene navigation: messages sent up to ROOT, the main menu, journal, avatar and intro
 * scenes, and the back key. Nav registers a factory per level with EngineHost, so each scene is
 * built in code only when a test loads it. A test calls Nav.Setup, then Nav.Load, and then
 * inspects the built objects by name through Find, Text and Picture. Setup must come first because
 * Load only finds a Scene that a registered factory built. ACCOUNT, GAME.currentScene and LEVELS
 * are static and shared, so every test begins with Host.Fresh, directly or through Nav.Setup.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The scenes a test loads, built in code with the objects their Scene subclass looks up.
static class Nav
{
	/// <summary>
	/// Only the clip's name is ever asserted, as music-main in the music test.
	/// </summary>
	public static AudioClip Clip(string name) { return new AudioClip { name = name, length = 100 }; }

	// A fresh engine with ROOT's prefabs, MENU-SEX, the dolls and the scenes registered; the sex is chosen unless told not to.
	public static void Setup(bool sexChosen = true)
	{
		Host.Fresh();
		Host.RootPrefabs();
		// With sexChosen false, the main menu is expected to open this menu and no other.
		Host.MenuPrefab("MENU-SEX", typeof(Menu), false, "button-male", "button-female");
		// All four doll prefabs build the same bare object, so the avatar test can tell them apart
		// only by the instance names it asserts.
		foreach (string doll in new[] { "DOLL-0", "DOLL-0-MAN", "DOLL-1", "DOLL-1-MAN" })
			EngineHost.RegisterPrefab(doll, () => new GameObject("doll-skin"));
		if (sexChosen) ACCOUNT.SetSex(RecordAccount.SEX.FEMALE);
		// The main scene gets 16 tiles and the journal 12; the avatar and intro scenes are built
		// without the tile grid.
		EngineHost.RegisterScene("main", () => Pages("main", typeof(SceneMain), 16, MainTile));
		EngineHost.RegisterScene("journal", () => Pages("journal", typeof(SceneJournal), 12, JournalTile));
		EngineHost.RegisterScene("avatar", Avatar);
		// The prologue, epilogue and intro levels build the same SceneIntro scene and differ only
		// in its mode.
		EngineHost.RegisterScene("scene-01-prologue", () => Intro(SceneIntro.MODE.PROLOGUE));
		EngineHost.RegisterScene("scene-01-epilogue", () => Intro(SceneIntro.MODE.EPILOGUE));
		EngineHost.RegisterScene("intro", () => Intro(SceneIntro.MODE.INTRO));
	}

	// Loads a level as the first scene and lets its Start run.
	public static Scene Load(string level)
	{
		Application.LoadLevel(level);
		// The two frames let the level load and the new scene's Start run before it is looked up.
		Host.Frames(2);
		return UnityEngine.Object.FindObjectsOfType(typeof(Scene)).Cast<Scene>().Last();
	}

	/// <summary>
	/// Every scene adds its own camera, so the one-camera test can check that only one survives a
	/// scene change; the Scene's soundEnvironment is named music-&lt;name&gt;.
	/// </summary>
	static GameObject Root(string name, Type scene)
	{
		Host.Camera();
		GameObject root = new GameObject(name);
		((Scene)root.AddComponent(scene)).soundEnvironment = Clip("music-" + name);
		return root;
	}

	static GameObject Sprite(string name, GameObject parent) { return Host.Sprite(Host.Obj(name, parent, typeof(SpriteTextureMap2D))); }

	// A scene with PAGES of ITEM-tagged tiles and the page buttons button-1..4 (ObjectButtonText with a txt child).
	static void Pages(string name, Type scene, int tiles, Action<GameObject> fill)
	{
		GameObject root = Root(name, scene);
		GameObject pages = Host.Obj("PAGES", root);
		for (int i = 0; i < tiles; i++) {
			GameObject tile = Host.Obj("item-" + (i + 1), pages, typeof(BoxCollider));
			// Tiles form a grid of 6 columns spaced 100 units apart, starting at (-250,150); for
			// example, index 15 (item-16) sits at column 3, row 2, which is (50,-50).
			tile.transform.localPosition = new Vector3(-250 + 100 * (i % 6), 150 - 100 * (i / 6), 0);
			((BoxCollider)tile.collider).size = new Vector3(60, 60, 10);
			tile.tag = "ITEM";
			// fill runs after the tag and collider are set, so it only adds the child objects a
			// tile needs.
			fill(tile);
		}
		for (int i = 1; i <= 4; i++) {
			// button-1 to button-4 sit at x = -50, 50, 150 and 250 on the line y = -300.
			GameObject b = Host.Button("button-" + i, root, new Vector3(-150 + 100 * i, -300, 0), typeof(ObjectButtonText));
			b.AddComponent<SpriteTextureMap2D>();
			Host.Obj("txt", b, typeof(ObjectText));
		}
		Host.Button("button-journal", root, new Vector3(400, 300, 0));
		Host.Button("button-avatar", root, new Vector3(400, 200, 0));
		Host.Button("button-main", root, new Vector3(400, 100, 0));
	}

	/// <summary>
	/// These are the child names the main-menu test reads: txt holds the level number, star-1..3
	/// and bg are sprites, and stars-required holds txt-stars.
	/// </summary>
	static void MainTile(GameObject tile)
	{
		Host.Obj("txt", tile, typeof(ObjectText));
		for (int s = 1; s <= 3; s++) Sprite("star-" + s, tile);
		Sprite("bg", tile);
		Host.Obj("txt-stars", Host.Obj("stars-required", tile), typeof(ObjectText));
	}

	static void JournalTile(GameObject tile)
	{
		Sprite("pic", tile);
		Sprite("bg", tile);
		foreach (string t in new[] { "txt-name", "txt-state", "txt-task" }) Host.Obj(t, tile, typeof(ObjectText));
	}

	/// <summary>
	/// DOLL and STARS are placeholders; the avatar test expects both to be gone after load, with a
	/// doll instance under the root and under doll-control.
	/// </summary>
	static void Avatar()
	{
		GameObject root = Root("avatar", typeof(SceneAvatar));
		Host.Obj("PAGES", root);
		Host.Obj("DOLL", root);
		foreach (string t in new[] { "txt-name", "txt-score", "txt-stars" }) Host.Obj(t, root, typeof(ObjectText));
		Host.Obj("STARS", root);
		Host.Obj("slot", Host.Obj("doll-control", root, typeof(ControlDoll)));
	}

	static void Intro(SceneIntro.MODE mode)
	{
		GameObject root = Root("intro-" + mode, typeof(SceneIntro));
		// The mode is set in the same frame the component is added, which is before its Start
		// runs, so Start sees the intended mode.
		root.GetComponent<SceneIntro>().mode = mode;
		// The prologue test expects only page-1 active at first and the next page shown on each
		// tap of button-next.
		for (int i = 1; i <= 3; i++) Host.Obj("page-" + i, root).tag = "ITEM";
		Host.Button("button-next", root, new Vector3(300, -300, 0));
	}

	/// <summary>
	/// Find searches under ROOT, so it only reaches scenes that were reparented under ROOT, as the
	/// camera test checks.
	/// </summary>
	public static GameObject Find(string name) { return ObjBase.findWithNameDeep(ObjBase.ROOT, name); }

	public static string Text(GameObject parent, string name) { return ObjBase.findWithNameDeep(parent, name).GetComponent<ObjectText>().text.en; }

	public static string Picture(GameObject parent, string name) { return ObjBase.findWithNameDeep(parent, name).GetComponent<SpriteTextureMap2D>().getPictureName(); }
}

public class NavigationTests
{
	// Sends a message to ROOT (created with a camera of its own) and returns the level it loads.
	static string Route(string message)
	{
		ObjBase.SendMessageUp(message);
		// The level name is read after the send but before the frame runs, so a load applied
		// during Host.Frames counts as a change; when no level changes, Route returns null.
		string before = Application.loadedLevelName;
		Host.Frames();
		return Application.loadedLevelName == before ? null : Application.loadedLevelName;
	}

	[Fact]
	public void RootRoutesEachMessageToItsLevel()
	{
		Host.Fresh();
		Host.RootPrefabs();
		Host.Camera();
		// With no results recorded, MESSAGE_MAINMENU leads to scene-01; after the result added
		// further down, the same message leads to main.
		Assert.Equal("scene-01", Route("MESSAGE_MAINMENU"));
		Assert.Equal("scene-01-prologue", Route("STARTLEVEL"));
		Assert.Equal("scene-03-ghost", Route("STARTLEVEL:scene-03"));
		Assert.Equal("scene-04", Route("NEXT-LEVEL"));
		GAME.currentScene = LEVELS.getSCENE("scene-10");
		Assert.Equal("scene-10-epilogue", Route("NEXT-LEVEL"));
		// Replay loads scene-11, so the NEXT-LEVEL from scene-10 has already advanced the current
		// scene past the epilogue it loaded.
		Assert.Equal("scene-11", Route("MESSAGE_REPLAY"));
		GAME.currentScene = LEVELS.getSCENE(LEVELS.getSCENESLen() - 1);
		// At the last level, NEXT-LEVEL reloads scene-45 and leaves the current scene on it.
		Assert.Equal("scene-45", Route("NEXT-LEVEL"));
		Assert.Equal("scene-45", GAME.currentScene.id);
		Assert.Equal("journal", Route("MESSAGE_JOURNAL"));
		Assert.Equal("avatar", Route("MESSAGE_AVATARMENU"));
		ACCOUNT.AddResults("scene-01", 1, 30f, 10);
		Assert.Equal("main", Route("MESSAGE_MAINMENU"));
	}

	[Fact]
	public void RootSavesTheSexReachesGameScoreAndBroadcastsTheRest()
	{
		Host.Fresh();
		Host.RootPrefabs();
		Host.Camera();
		// Clearing the calls first lets the assertion below check exactly these two calls, in this
		// order.
		Social.calls.Clear();
		ObjBase.SendMessageUp("SEX-MALE");
		// The sex is read after ACCOUNT.Reset, so the test passes only if the message stored it in
		// a form that Reset keeps.
		ACCOUNT.Reset();
		Assert.Equal(RecordAccount.SEX.MALE, ACCOUNT.GetSex());
		ObjBase.SendMessageUp("SEX-FEMALE");
		ACCOUNT.Reset();
		Assert.Equal(RecordAccount.SEX.FEMALE, ACCOUNT.GetSex());
		ObjBase.SendMessageUp("GAMESCORE-ACHIEVEMENTS");
		ObjBase.SendMessageUp("GAMESCORE-BOARD");
		Assert.Equal(new[] { "ShowAchievementsUI", "ShowLeaderboardUI" }, Social.calls);
		Darkness fader = Host.Sprite(Host.Obj("fader", ObjBase.ROOT, typeof(Sprite2D), typeof(Darkness))).GetComponent<Darkness>();
		fader.setAlpha(1f);
		fader.messageToStart = "PLAY";
		// PLAY leaves the fader at alpha 1, while FADE-NOW brings it to 0 at once, with no frame
		// run in between.
		ObjBase.SendMessageUp("PLAY");
		Assert.Equal(1f, fader.getAlpha());
		fader.messageToStart = "FADE-NOW";
		ObjBase.SendMessageUp("FADE-NOW");
		Assert.Equal(0f, fader.getAlpha());
	}

	// Fault mended: a URL message opened the link twice.
	[Fact]
	public void AUrlMessageOpensTheLinkOnce()
	{
		Host.Fresh();
		Host.RootPrefabs();
		Host.Camera();
		ObjBase.SendMessageUp("http://example.org/page");
		// The comparison is exact, so opening the link a second time fails it.
		Assert.Equal(new[] { "http://example.org/page" }, Application.openedURLs);
	}

	[Fact]
	public void ASceneHangsUnderRootKeepsOneCameraStartsMusicAndShowsTheBanner()
	{
		Nav.Setup();
		Scene main = Nav.Load("main");
		Assert.Same(ObjBase.ROOT.transform, main.transform.parent);
		Assert.Equal("music-main", SoundManager.MANAGER.audio.clip.name);
		Nav.Load("journal");
		// Each scene adds a camera, yet only one may remain after the switch to the journal.
		Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
		Assert.True(BANNER.IsVisible());
		Assert.Null(PUBLIC.GetActiveMenuList());
	}

	[Fact]
	public void TheBackKeyEndsTheAnalyticsSessionGivesTheScreenTimeoutBackAndQuits()
	{
		Nav.Setup();
		Nav.Load("main");
		FlurryAndroid.log.Clear();
		Input.SetKey(KeyCode.Escape, true);
		// One frame with Escape held is enough for the analytics log, the sleep timeout and the
		// quit request.
		Host.Frames();
		Assert.Equal("Flurry: session end", FlurryAndroid.log.Last());
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void MusicOffMutesTheSceneAndNoSexOpensTheChooser()
	{
		Nav.Setup(sexChosen: false);
		ACCOUNT.SetMusicState(false);
		Nav.Load("main");
		Assert.True(SoundManager.MANAGER.isMuted());
		Assert.Equal("MENU-SEX", PUBLIC.GetActiveMenuList().Single().name);
	}

	[Fact]
	public void MainMenuNumbersTilesWithStarsLocksAndPulsesTheNewest()
	{
		Nav.Setup();
		// With 3 stars on scene-01 and 2 on scene-02, the expected results are: item-1 gets the
		// best background, item-2 two full stars, item-3 is the newest open level with a pulsing
		// bg, and item-4 is locked, with its collider off and its stars at alpha 0.5.
		ACCOUNT.AddResults("scene-01", 3, 30f, 10);
		ACCOUNT.AddResults("scene-02", 2, 30f, 10);
		Nav.Load("main");
		GameObject t1 = Nav.Find("item-1"), t2 = Nav.Find("item-2"), t3 = Nav.Find("item-3"), t4 = Nav.Find("item-4");
		Assert.Equal("1", Nav.Text(t1, "txt"));
		Assert.Equal("item-cell-best.png", Nav.Picture(t1, "bg"));
		Assert.Equal(new[] { "star-small-full.png", "star-small-full.png", "star-small-empty.png" },
			new[] { "star-1", "star-2", "star-3" }.Select(s => Nav.Picture(t2, s)));
		Assert.NotNull(ObjBase.findWithNameDeep(t3, "bg").GetComponent<ObjectScale>());
		Assert.Null(ObjBase.findWithNameDeep(t2, "bg").GetComponent<ObjectScale>());
		Assert.False(t4.collider.enabled);
		Assert.Equal(0.5f, ObjBase.findWithNameDeep(t4, "star-1").GetComponent<SpriteTextureMap2D>().getAlpha());
		Assert.False(ObjBase.findWithNameDeep(t3, "stars-required").activeSelf);
		Assert.Equal("35", Nav.Text(Nav.Find("item-16"), "txt-stars"));
		// With the current scene at index 14, the page row is expected to slide back to x = 0
		// within 40 frames.
		GAME.currentScene = LEVELS.getSCENE(14);
		Nav.Load("main");
		Host.Frames(40);
		Assert.Equal(0f, Nav.Find("PAGES").transform.position.x, 1);
	}

	[Fact]
	public void PageButtonsSlidePagesAndAnOpenTileStartsItsLevel()
	{
		Nav.Setup();
		Nav.Load("main");
		GameObject pages = Nav.Find("PAGES");
		Vector3 start = pages.transform.position;
		Host.Tap(Nav.Find("button-2"));
		Host.Frames(40);
		// Each page step slides PAGES 1100 units to the left.
		Assert.Equal(start.x - 1100, pages.transform.position.x, 1);
		Host.Tap(Nav.Find("button-1"));
		Host.Frames(40);
		// item-2 has no unlocked result, so tapping it keeps the main scene loaded.
		Host.Tap(Nav.Find("item-2"));
		Host.Frames(40);
		Assert.Equal("main", Application.loadedLevelName);
		// item-1 starts scene-01, which opens with its prologue, and the main scene is removed.
		Host.Tap(Nav.Find("item-1"));
		Host.Until(() => Application.loadedLevelName == "scene-01-prologue", 90);
		Assert.Null(Nav.Find("main"));
		Assert.Equal("scene-01", GAME.currentScene.id);
	}

	[Fact]
	public void AvatarShowsTheRanksDollForTheSexWithWhatIsStillNeeded()
	{
		Nav.Setup();
		ACCOUNT.SetSex(RecordAccount.SEX.MALE);
		// Five one-star results on the first five levels, with the male sex, are expected to give
		// the DOLL-1-MAN doll and the rank text Ghost Hunter, 1 level.
		for (int i = 0; i < 5; i++) ACCOUNT.AddResults(LEVELS.getSCENE(i).id, 1, 30f, 10);
		Nav.Load("avatar");
		GameObject root = Nav.Find("avatar"), doll = Nav.Find("doll-control");
		Assert.NotNull(ObjBase.findWithNameDeep(root, "DOLL-1-MAN(Clone)"));
		Assert.Null(ObjBase.findWithNameDeep(root, "DOLL"));
		Assert.Equal("Ghost Hunter\n1 level", Nav.Text(root, "txt-name"));
		Assert.EndsWith(": " + (LEVELS.GetScore(10) - ACCOUNT.GetScore()), Nav.Text(root, "txt-score"));
		Assert.Equal("---", Nav.Text(root, "txt-stars"));
		Assert.Null(ObjBase.findWithNameDeep(root, "STARS"));
		Assert.Equal("DOLL-1-MAN(Clone)", doll.transform.GetChild(0).name);
		ACCOUNT.SetSex(RecordAccount.SEX.FEMALE);
		// A change of sex replaces the doll within a single frame.
		Host.Frames();
		Assert.Equal("DOLL-1(Clone)", doll.transform.GetChild(0).name);
	}

	[Fact]
	public void JournalShowsOwnedPersonsAndDimsTheOthers()
	{
		Nav.Setup();
		ACCOUNT.AddPerson("PERSON_ID_GHOST");
		// A second level with the ghost: its id is in the level list twice.
		LEVELS.getSCENE("scene-45").person_id = "PERSON_ID_GHOST";
		// LEVELS is shared static data, so the change is undone in finally, even if loading
		// throws.
		try { Nav.Load("journal"); } finally { LEVELS.getSCENE("scene-45").person_id = null; }
		GameObject owned = Nav.Find("item-1"), other = Nav.Find("item-2");
		Assert.Equal("Ghost", Nav.Text(owned, "txt-name"));
		Assert.Equal("person-ghost.png", Nav.Picture(owned, "pic"));
		Assert.Equal("COMPLETE", Nav.Text(owned, "txt-state"));
		Assert.Equal("Banished", Nav.Text(owned, "txt-task"));
		Assert.Equal("- - -", Nav.Text(other, "txt-state"));
		Assert.Equal(0.3f, ObjBase.findWithNameDeep(other, "bg").GetComponent<SpriteTextureMap2D>().getAlpha(), 3);
		Assert.Equal(0f, ObjBase.findWithNameDeep(other, "pic").GetComponent<SpriteTextureMap2D>().getAlpha());
		Assert.False(Nav.Find("item-11").activeSelf);
		// Calling Init again with an unknown id turns the tile back to the empty state text.
		owned.GetComponent<SceneJournalItem>().Init("PERSON_ID_NONE");
		Assert.Equal("- - -", Nav.Text(owned, "txt-state"));
	}

	[Fact]
	public void PrologueShowsPagesOneAtATimeThenReplaysTheLevel()
	{
		Nav.Setup();
		GAME.currentScene = LEVELS.getSCENE(0);
		Nav.Load("scene-01-prologue");
		GameObject next = Nav.Find("button-next");
		Assert.Equal(new[] { true, false, false }, new[] { "page-1", "page-2", "page-3" }.Select(p => Nav.Find(p).activeSelf));
		Host.Tap(next);
		Assert.Equal(new[] { false, true, false }, new[] { "page-1", "page-2", "page-3" }.Select(p => Nav.Find(p).activeSelf));
		// The third tap, made on page-3, ends the prologue and loads the current level, scene-01.
		Host.Tap(next);
		Host.Tap(next);
		Host.Until(() => Application.loadedLevelName == "scene-01", 90);
	}

	[Fact]
	public void IntroEndsInTheMainMenu()
	{
		Nav.Setup();
		// Without this result, the route test shows that MESSAGE_MAINMENU leads to scene-01
		// instead of main.
		ACCOUNT.AddResults("scene-01", 1, 30f, 10);
		Nav.Load("intro");
		for (int i = 0; i < 3; i++) Host.Tap(Nav.Find("button-next"));
		Host.Until(() => Application.loadedLevelName == "main", 90);
	}
}
