/*
 * Each test builds a mini-game's pieces as children of the GAME object, or of ROOT when the game
 * finds them by tag, then adds the game component and sets its public fields before any frame or
 * tap. Taps, drags and frames drive the game. The LOG probe under ROOT records the messages it
 * sends, and Count uses that record to show that a completion message went out exactly once.
 * Sprite, Animated, Card and Puzzle build the recurring pieces: atlas sprites, tappable animated
 * objects, two-state picture buttons and a two-piece puzzle.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The mini-games, each on a scene built in code under ROOT, driven by taps, drags and ROOT messages.
public class MiniGameTests
{
	MessageProbe log;

	// A fresh engine with a camera, ROOT and a message log under it; returns the game object, also under ROOT.
	GameObject Stage()
	{
		Host.Fresh();
		Host.Camera();
		Host.RootPrefabs();
		ObjBase.initROOT();
		// The log hangs under ROOT, so messages sent through ROOT reach it.
		log = Host.Obj("LOG", ObjBase.ROOT, typeof(MessageProbe)).GetComponent<MessageProbe>();
		return Host.Obj("GAME", ObjBase.ROOT);
	}

	/// <summary>
	/// Counts exact matches only, so a message sent twice counts 2.
	/// </summary>
	int Count(string message) { return log.got.FindAll(m => m == message).Count; }

	// A sprite of the interface atlas (each picture 32x48) under parent.
	static GameObject Sprite(string name, GameObject parent, Vector3 pos, string picture)
	{
		GameObject go = Host.Obj(name, parent, typeof(SpriteTextureMap2D));
		// The atlas material is loaded from Resources, and setPictureName then picks a picture
		// inside it.
		go.renderer.material = (Material)Resources.Load("materials/interface");
		go.GetComponent<SpriteTextureMap2D>().setPictureName(picture);
		go.transform.localPosition = pos;
		return go;
	}

	static string Picture(GameObject go) { return go.GetComponent<SpriteTextureMap2D>().getPictureName(); }

	static float Alpha(GameObject go) { return go.renderer.material.color.a; }

	// A tappable object whose Animation holds a clip of the given length, with the component t after it.
	static GameObject Animated(string name, GameObject parent, Vector3 pos, System.Type t, float length)
	{
		GameObject go = Host.Obj(name, parent, typeof(Animation));
		// The clip is named run; the tests only check animation.isPlaying.
		go.animation.AddClip(new AnimationClip { name = "run", length = length }, "run");
		go.transform.localPosition = pos;
		// The collider gives the object a 40 by 40 area that taps can hit.
		go.AddComponent<BoxCollider>().size = new Vector3(40, 40, 10);
		go.AddComponent(t);
		return go;
	}

	[Fact]
	public void SwitchersSendTheCompleteMessageOnceWhenAllReachTheState()
	{
		GameObject game = Stage();
		GameObject a = Host.Button("SW-A", game, new Vector3(-100, 0, 0), typeof(ObjectSwitcher));
		GameObject b = Host.Button("SW-B", game, new Vector3(100, 0, 0), typeof(ObjectSwitcher));
		// With three states each switcher cycles 0, 1, 2, and the game completes when both are in
		// state 2.
		a.GetComponent<ObjectSwitcher>().statesNumber = b.GetComponent<ObjectSwitcher>().statesNumber = 3;
		GameMiniSwitchersState s = game.AddComponent<GameMiniSwitchersState>();
		s.itemsNames = new[] { "SW-A", "SW-B" };
		s.completeState = 2;
		s.onCompleteMessage = "SWITCHERS-DONE";
		// Two taps put A at 2 and one tap puts B at 1, so nothing is sent yet; the next tap brings
		// B to 2.
		Host.Tap(a); Host.Tap(a); Host.Tap(b);
		Assert.Equal(0, Count("SWITCHERS-DONE"));
		Host.Tap(b);
		Assert.Equal(1, Count("SWITCHERS-DONE"));
		// Three more taps take A round its full cycle and back to 2, yet the message is not sent
		// again.
		Host.Tap(a); Host.Tap(a); Host.Tap(a);
		Assert.Equal(1, Count("SWITCHERS-DONE"));
	}

	[Fact]
	public void Game1TappingTheTaggedItemsInOrderRunsEachAndChangesTheBear()
	{
		GameObject game = Stage();
		GameObject bear = Sprite("BEAR", ObjBase.ROOT, new Vector3(0, 300, 0), "bear1.png");
		// The game finds the bear and the task text by tag, not by parent.
		bear.tag = "GAME1-BEAR";
		GameObject task = Host.Obj("TASK", ObjBase.ROOT);
		task.tag = "TEXT-TASK";
		GameObject apple = Animated("APPLE", ObjBase.ROOT, new Vector3(-200, 0, 0), typeof(TouchObjectTag), 5);
		GameObject pear = Animated("PEAR", ObjBase.ROOT, new Vector3(200, 0, 0), typeof(TouchObjectTag), 5);
		apple.tag = "ITEM-APPLE";
		pear.tag = "ITEM-PEAR";
		Game1 g = game.AddComponent<Game1>();
		g.textureName = "interface";
		g.tagList = new[] { "ITEM-APPLE", "ITEM-PEAR" };
		// One frame lets Game1 set up its hint, the first child of the game, which names the first
		// item in tagList.
		Host.Frames();
		System.Func<string> hint = () => Picture(game.transform.GetChild(0).gameObject);
		Assert.Equal("interface-text-apple.png", hint());
		// Pear is second in tagList, so tapping it first does nothing.
		Host.Tap(pear);
		Assert.False(pear.animation.isPlaying);
		Host.Tap(apple);
		Assert.True(apple.animation.isPlaying);
		Assert.Equal("interface-text-pear.png", hint());
		Host.Tap(pear);
		Assert.True(pear.animation.isPlaying);
		// After the last item the bear picture changes to bear2 and the task text is destroyed.
		Assert.Equal("bear2.png", Picture(bear));
		Assert.True(task == null);
	}

	// A TOP/BOTT button of Game2: its picture names end in the message.
	static GameObject Card(GameObject game, string message, float x, float y)
	{
		// The object's name, its tap message and its two picture names all carry the same string.
		GameObject go = Host.Obj(message, game, typeof(SpriteTextureMap2D), typeof(BoxCollider), typeof(ObjectButtonSprite));
		go.transform.localPosition = new Vector3(x, y, 0);
		((BoxCollider)go.collider).size = new Vector3(40, 40, 10);
		ObjectButtonSprite b = go.GetComponent<ObjectButtonSprite>();
		b.onTapMessage = message;
		b.stateNames = new[] { "off-" + message + ".png", "on-" + message + ".png" };
		return go;
	}

	[Fact]
	public void Game2MatchingPairsRemovesThemAndAWrongPairSwitchesOff()
	{
		GameObject game = Stage();
		GameObject task = Sprite("TASK", ObjBase.ROOT, new Vector3(0, 300, 0), "pageR-text1.png");
		task.tag = "TEXT-TASK";
		GameObject top1 = Card(game, "TOP-1", -100, 100), top2 = Card(game, "TOP-2", 100, 100);
		GameObject bott1 = Card(game, "BOTT-1", -100, -100), bott2 = Card(game, "BOTT-2", 100, -100);
		game.AddComponent<Game2>();
		Host.Tap(top1);
		// TOP-1 with BOTT-2 is a wrong pair: BOTT-2 lights up, then after 40 frames both cards are
		// switched off.
		Host.Tap(bott2);
		Assert.Equal("on-BOTT-2.png", Picture(bott2));
		Host.Frames(40);
		Assert.Equal("off-TOP-1.png", Picture(top1));
		Assert.Equal("off-BOTT-2.png", Picture(bott2));
		Host.Tap(top1);
		Host.Tap(bott1);
		Host.Frames(40);
		// A right pair destroys the BOTT card and turns the TOP card into pageR-1, while the task
		// keeps its first picture.
		Assert.True(bott1 == null);
		Assert.Equal("pageR-1.png", Picture(top1));
		Assert.Equal("pageR-text1.png", Picture(task));
		// This pair is tapped bottom first and still matches; with both pairs done, the task shows
		// pageR-text2.
		Host.Tap(bott2);
		Host.Tap(top2);
		Host.Frames(40);
		Assert.Equal("pageR-text2.png", Picture(task));
	}

	[Fact]
	public void GameIntroWaitsForDarknessThenClickFadesUpAndGoesToTheNextLevel()
	{
		GameObject game = Stage();
		// An empty BORDER prefab is registered for the intro to instantiate.
		EngineHost.RegisterPrefab("BORDER", () => new GameObject("BORDER"));
		GAME.currentScene = LEVELS.getSCENE(0);
		// The level loaded after the intro is the scene's epilogue if it has one, else the visual
		// of scene 1.
		string next = GAME.currentScene.epilogue ?? LEVELS.getSCENE(1).getVisual();
		GameIntro intro = game.AddComponent<GameIntro>();
		Host.Frames(40);
		// The intro stays frozen until DARKNESS-OFF, even after 40 frames.
		Assert.True(intro.frozen);
		ObjBase.SendMessageUp("DARKNESS-OFF");
		Assert.False(intro.frozen);
		Assert.Equal(0f, PUBLIC.DARKNESS.getAlpha());
		ObjBase.SendMessageUp("INTRO-CLICK");
		// The click raises the darkness, but the level changes only once DARKNESS-ON follows.
		Host.Until(() => Alpha(PUBLIC.DARKNESS.gameObject) == 1f);
		ObjBase.SendMessageUp("DARKNESS-ON");
		Host.Frames(2);
		Assert.Equal(next, Application.loadedLevelName);
		Assert.True(game == null);
	}

	[Fact]
	public void AssembleDropOnThePlacePlacesAMissFliesBackAllPlacedCompletes()
	{
		GameObject game = Stage();
		GameObject items = Host.Obj("ITEMS", game), places = Host.Obj("PLACES", game);
		GameObject a = Host.Button("PART-A", items, new Vector3(-300, -200, 0));
		GameObject b = Host.Button("PART-B", items, new Vector3(300, -200, 0));
		// Each place shares its name with the part that belongs on it.
		GameObject placeA = Host.Obj("PART-A", places), placeB = Host.Obj("PART-B", places);
		placeA.transform.localPosition = new Vector3(-50, 150, 0);
		placeB.transform.localPosition = new Vector3(50, 150, 0);
		GameMiniAssemble g = game.AddComponent<GameMiniAssemble>();
		g.itemsContainerName = "ITEMS";
		g.placesContainerName = "PLACES";
		g.onCompleteMessage = "ASSEMBLE-DONE";
		Host.Frames();
		// Places stay hidden until their part is dropped on them.
		Assert.False(placeA.activeSelf);
		Vector3 start = a.transform.position;
		// Dragging 150 pixels up leaves A far from its place, so it flies back to its start while
		// the game stays frozen.
		Host.Drag(Host.ScreenPoint(a), Host.ScreenPoint(a) + new Vector3(0, 150, 0));
		Host.Until(() => !g.frozen);
		Assert.Equal(start, a.transform.position);
		Assert.False(placeA.activeSelf);
		// A drop 30 pixels off the place's centre still counts: the place shows and the dragged
		// part is destroyed.
		Host.Drag(Host.ScreenPoint(a), Host.ScreenPoint(placeA) + new Vector3(30, 0, 0));
		Assert.True(placeA.activeSelf);
		Assert.True(a == null);
		Assert.Equal(0, Count("ASSEMBLE-DONE"));
		// Placing the last part sends the completion message once.
		Host.Drag(Host.ScreenPoint(b), Host.ScreenPoint(placeB));
		Assert.Equal(1, Count("ASSEMBLE-DONE"));
	}

	[Fact]
	public void CatchScoresCatchesAndLossesAndSendsWinThenFail()
	{
		GameObject game = Stage();
		GameObject rise = Host.Obj("RISE", ObjBase.ROOT, typeof(MeshRenderer));
		rise.renderer.material = new Material();
		// CAUGHT has a 5-second clip, and LOST a looping 2-second clip that plays on awake.
		GameObject caught = Animated("CAUGHT", game, new Vector3(-200, 0, 0), typeof(ObjectAnimator), 5);
		ObjectAnimator lost = Animated("LOST", game, new Vector3(200, 0, 0), typeof(ObjectAnimator), 2).GetComponent<ObjectAnimator>();
		lost.isLoop = lost.playOnAwake = true;
		GameMiniCatch g = game.AddComponent<GameMiniCatch>();
		g.riseNames = new[] { "RISE" };
		g.scoreWin = 2;
		g.messageOnGameWin = "CATCH-WIN";
		g.messageOnGameFail = "CATCH-FAIL";
		Host.Tap(caught);
		// Each catch raises RISE by 1/scoreWin: alpha 0.5 after the first catch and 1 after the
		// second, which is when the win message goes out.
		Assert.Equal(0.5f, Alpha(rise));
		Host.Tap(caught);
		Assert.Equal(1f, Alpha(rise));
		Assert.Equal(new[] { "CATCH-WIN" }, log.got.FindAll(m => m.StartsWith("CATCH-")));
		// With no more taps the fail message still comes once, and RISE drops back to alpha 0.
		Host.Until(() => Count("CATCH-FAIL") == 1);
		Assert.Equal(0f, Alpha(rise));
	}

	[Fact]
	public void MoveStepSendsTheCompleteMessageOnceWhenEveryItemIsOnItsBase()
	{
		GameObject game = Stage();
		GameObject a = Host.Button("STEP-A", game, new Vector3(-100, 0, 0), typeof(ObjectMoveStep));
		GameObject b = Host.Button("STEP-B", game, new Vector3(200, 0, 0), typeof(ObjectMoveStep));
		GameMiniMoveStep g = game.AddComponent<GameMiniMoveStep>();
		g.itemsNames = new[] { "STEP-A", "STEP-B" };
		g.messageOnComplete = "STEPS-DONE";
		Host.Tap(a);
		// One tap moves A from x -100 to -200.
		Assert.Equal(new Vector3(-200, 0, 0), a.transform.localPosition);
		Assert.Equal(0, Count("STEPS-DONE"));
		Host.Tap(b);
		Host.Frames(3);
		// After B's tap and three frames every item is on its base, and the message goes out once.
		Assert.Equal(1, Count("STEPS-DONE"));
	}

	[Fact]
	public void RotorsShowTheLettersAndCompleteWhenNoRotorIsTurned()
	{
		GameObject game = Stage();
		GameObject letter = Host.Obj("LETTER", game, typeof(FontContainer));
		GameObject r1 = Host.Button("ROTOR-1", game, new Vector3(-100, 0, 0), typeof(ObjectRotorTap));
		GameObject r2 = Host.Button("ROTOR-2", game, new Vector3(100, 0, 0), typeof(ObjectRotorTap));
		// R1 starts at 270 degrees and R2 at 180.
		r1.transform.Rotate(Vector3.forward, 270);
		r2.transform.Rotate(Vector3.forward, 180);
		game.AddComponent<GameMiniPuzzleRotors>().messageOnComplete = "ROTORS-DONE";
		Host.Frames(2);
		Assert.False(letter.activeSelf);
		Host.Tap(r1);
		// Each tap turns a rotor 90 degrees: R1 reaches 360 after one tap, but R2 only 270, so the
		// letter stays hidden.
		Host.Tap(r2);
		Assert.False(letter.activeSelf);
		Assert.Equal(0, Count("ROTORS-DONE"));
		Host.Tap(r2);
		// The second tap brings R2 to 360 too; the letter shows and the message is sent once.
		Assert.True(letter.activeSelf);
		Assert.Equal(1, Count("ROTORS-DONE"));
	}

	// A two-piece puzzle: piece-0 solved at x -100, piece-1 at 100, under container; seed picks the shuffle.
	GameMiniPuzzle Puzzle(GameObject game, GameObject container, int seed, out GameObject p0, out GameObject p1)
	{
		p0 = Sprite("piece-0", container, new Vector3(-100, 0, 0), "num-0.png");
		p1 = Sprite("piece-1", container, new Vector3(100, 0, 0), "num-1.png");
		GameMiniPuzzle g = game.AddComponent<GameMiniPuzzle>();
		g.onFinishMessage = "PUZZLE-DONE";
		g.remixButtonName = "REMIX";
		// The seed is set after AddComponent but before any frame, so the shuffle seen after the
		// first frames uses it.
		Random.seed = seed;
		return g;
	}

	[Fact]
	public void PuzzleShuffledSwapsByDragFadesOutWhenSolvedAndRemixes()
	{
		GameObject game = Stage(), p0, p1;
		GameObject pic = Sprite("PIC", game, new Vector3(0, 200, 0), "num-9.png");
		GameObject remix = Host.Button("REMIX", game, new Vector3(0, -250, 0));
		GameMiniPuzzle g = Puzzle(game, Host.Obj("PIECES", game), 6, out p0, out p1);	// seed 6: swapped, and swapped again by the remix
		g.itemsContainer = "PIECES";
		g.resultPictureName = "PIC";
		Host.Frames(2);
		// Two frames in, the result picture is hidden and seed 6 has swapped the pieces, so
		// piece-0 stands at 100.
		Assert.Equal(0f, Alpha(pic));
		Assert.Equal(100f, p0.transform.localPosition.x);
		// The piece takes hold on the frame after the press, so the press is held first; it is taken off its
		// centre, inside the box the game added to the piece's picture.
		Vector3 off = Host.ScreenPoint(p0) + new Vector3(10, 15, 0);
		Input.SetMouse(off, true);
		Host.Frames(2);
		Host.Drag(off, Host.ScreenPoint(p1));
		// Dropping piece-0 on piece-1 swaps them back; the solved pieces fade out, the picture
		// fades in, and PUZZLE-DONE is sent once.
		Host.Until(() => Alpha(p0) == 0f && Alpha(pic) == 1f);
		Assert.Equal(-100f, p0.transform.localPosition.x);
		Assert.Equal(1, Count("PUZZLE-DONE"));
		// The remix shuffles again; with this seed piece-0 ends at 100 again, while the pieces
		// fade back in and the picture fades out.
		Host.Tap(remix);
		Host.Until(() => Alpha(p0) == 1f && Alpha(pic) == 0f);
		Assert.Equal(100f, p0.transform.localPosition.x);
	}

	// Mended fault: restart faded findWithNameDeep(itemsContainer), null when the container is the game itself.
	[Fact]
	public void PuzzleRemixFadesThePiecesBackWhenTheGameItselfIsTheContainer()
	{
		GameObject game = Stage(), p0, p1;
		Puzzle(game, game, 2, out p0, out p1);	// seed 2: the shuffle leaves it solved, so it finishes at once
		// Every child of the game is a piece, so the remix button hangs under one.
		GameObject remix = Host.Button("REMIX", p1, new Vector3(0, -250, 0));
		Host.Until(() => Alpha(p0) == 0f);
		Assert.Equal(1, Count("PUZZLE-DONE"));
		Host.Tap(remix);
		// The remix fades the pieces back in even though their container is the game object
		// itself.
		Host.Until(() => Alpha(p0) == 1f);
	}
}
