using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The word round (GAME) from the task menu to the result, driven through ROOT's STARTLEVEL, frames and taps.
public class RoundTests
{
	static GameObject Activate(GAME game)
	{
		return game.GetComponentsInChildren<TouchObject>().First(t => t.onTapMessage == PUBLIC.MESSAGE_STARTSAVE).gameObject;
	}

	static string Text(GameObject parent, string name)
	{
		return ObjBase.findWithNameDeep(parent, name).GetComponent<ObjectText>().text.en;
	}

	// Frees the letters, waits wait seconds, solves the word and taps BUTTON-ACTIVATE; the scene's fade answers with
	// MESSAGE_ENDSAVE.
	internal static int Win(GAME game, float wait = 0)
	{
		RoundScene.FreeLetters(game);
		if (wait > 0) Host.Frames(1, wait);
		int drops = RoundScene.Solve(game);
		Assert.Equal(GAME.GameState.STOP, GAME.gameState);
		Host.Frames(20);
		Host.Tap(Activate(game));
		Host.Until(() => RoundScene.OpenMenu("MENU-RESULT") != null);
		return drops;
	}

	[Fact]
	public void AnyCrashObjectMayHoldALetter()
	{
		bool lastHolds = false;
		for (int seed = 1; seed <= 6 && !lastHolds; seed++) {
			Host.Fresh();
			RoundScene.Load("scene-02", null, c => UnityEngine.Random.seed = seed);
			Host.Frames(2);
			GameObject[] crash = GameObject.FindGameObjectsWithTag("CRASH");
			lastHolds = crash[crash.Length - 1].GetComponent<FontContainer>().hasChar();
		}
		Assert.True(lastHolds);
	}

	[Fact]
	public void RoundWonByTimeSavesStarsAwardAndScoreAndShowsTheResult()
	{
		Host.Fresh();
		FlurryAndroid.log.Clear();
		GAME game = RoundScene.Load("scene-02");
		int energy = ACCOUNT.GetEnergy();
		Win(game);
		Assert.Equal(energy - 1, ACCOUNT.GetEnergy());
		ACCOUNT.Reset();
		Assert.Equal(3, ACCOUNT.GetStars("scene-02"));
		Assert.True(ACCOUNT.GetMoney().ingame > 0);
		Assert.True(ACCOUNT.GetScore() > 0);
		// The first completion is reported (finishGame tested it after saving the stars).
		Assert.Contains(FlurryAndroid.log, l => l.StartsWith("Flurry: event Scene Complete"));
	}

	// Runs the round on scene-02 with the given copper time and no silver or gold time.
	static void WithCopperOnly(int copper, Action run)
	{
		SceneData scene = LEVELS.getSCENE("scene-02");
		int[] was = { scene.timeCooper, scene.timeSilver, scene.timeGolden };
		scene.timeCooper = copper; scene.timeSilver = scene.timeGolden = -1;
		try { run(); } finally { scene.timeCooper = was[0]; scene.timeSilver = was[1]; scene.timeGolden = was[2]; }
	}

	// A scene without time data was held to the default limits but scored no stars; a copper time alone left gold
	// at the default 30, as loose as silver.
	[Theory]
	[InlineData(-1, 3)]
	[InlineData(40, 2)]
	public void ATimeSceneWithoutSomeLimitsScoresOnTheDerivedOnes(int copper, int stars)
	{
		Host.Fresh();
		WithCopperOnly(copper, () => {
			Win(RoundScene.Load("scene-02"), 16f);
			Assert.Equal(stars, ACCOUNT.GetStars("scene-02"));
		});
	}

	// Lost on the default time limit, a scene without time data offered a continue of steps.
	[Fact]
	public void ASceneWithoutTimeDataLostOnTimeOffersTime()
	{
		Host.Fresh();
		WithCopperOnly(-1, () => {
			RoundScene.FreeLetters(RoundScene.Load("scene-02"));
			Host.Frames(1, 61f);
			Host.Until(() => RoundScene.OpenMenu("MENU-BUY-COMBO") != null);
			Host.Frames(2);
			Assert.Equal("TIME\nIS OVER!", Text(RoundScene.OpenMenu("MENU-BUY-COMBO"), "txt-title"));
		});
	}

	[Fact]
	public void RoundByStepsScoresTheDrops()
	{
		Host.Fresh();
		int drops = Win(RoundScene.Load("scene-04"));
		RecordResult result = ACCOUNT.GetResults("scene-04");
		Assert.Equal(drops, result.steps);
		Assert.Equal(drops <= 3 ? 3 : drops <= 5 ? 2 : 1, result.stars);
	}

	[Fact]
	public void RoundLostOnTimeOffersAContinueThenTheFailMenuWithTheWord()
	{
		Host.Fresh();
		ACCOUNT.AddMoney(new Money { ingame = 5 });
		RoundScene.FreeLetters(RoundScene.Load("scene-02"));
		Host.Frames(1, 61f);
		RoundScene.TapMenu("MENU-BUY-COMBO", "button-buy");
		Host.Until(() => GAME.gameState == GAME.GameState.WORD);
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		Host.Frames(1, 4f);
		Assert.Equal(GAME.GameState.WORD, GAME.gameState);
		Host.Frames(1, 2f);
		RoundScene.TapMenu("MENU-BUY-COMBO", "button-close");
		Host.Until(() => RoundScene.OpenMenu("MENU-RESULT-FAIL") != null);
		Assert.Equal(GAME.hiddenWord, Text(RoundScene.OpenMenu("MENU-RESULT-FAIL"), "txt-word"));
		Assert.Null(ACCOUNT.GetResults("scene-02"));
	}

	[Fact]
	public void RoundLostOnStepsBuysStepsBack()
	{
		Host.Fresh();
		ACCOUNT.AddMoney(new Money { ingame = 5 });
		GAME game = RoundScene.Load("scene-04");
		RoundScene.FreeLetters(game);
		for (int i = 0; i < 10; i++) RoundScene.WrongDrop(game);
		RoundScene.TapMenu("MENU-BUY-COMBO", "button-buy");
		Host.Until(() => GAME.gameState == GAME.GameState.WORD);
		RoundScene.WrongDrop(game);
		Assert.Equal(GAME.GameState.WORD, GAME.gameState);
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
	}

	// Scenes 36 and 41 had no level_cost, so MenuBuyCombo threw on them.
	[Theory]
	[InlineData("scene-36")]
	[InlineData("scene-41")]
	public void AGatedSceneIsBoughtWithCoinsAndOpensTheTask(string id)
	{
		Host.Fresh();
		ACCOUNT.AddMoney(new Money { ingame = 150 });
		RoundScene.Load(id);
		RoundScene.TapMenu("MENU-NO-STARS", "button-ok");
		RoundScene.TapMenu("MENU-BUY-COMBO", "button-buy");
		Host.Until(() => RoundScene.OpenMenu("MENU-TASK") != null);
		Assert.True(ACCOUNT.IsSceneUnlocked(id));
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
	}

	[Fact]
	public void FinderFreesEveryLetterAndSolverSolvesTheWord()
	{
		Host.Fresh();
		for (int i = 0; i < 5; i++) ACCOUNT.AddResults(LEVELS.getSCENE(i).id, 1, 30f, 5);
		ACCOUNT.AddWeaponCount(WEAPON.SOLVER, 2);
		ACCOUNT.AddWeaponCount(WEAPON.FINDER, 2);
		GAME game = RoundScene.Load("scene-02");
		RoundScene.TapMenu("MENU-TASK", "button-start");
		Host.Until(() => GAME.gameState == GAME.GameState.LETTERS);
		GameObject finder = ObjBase.findWithNameDeep(game.gameObject, "BUTTON-WEAPON-" + WEAPON.FINDER);
		GameObject solver = ObjBase.findWithNameDeep(game.gameObject, "BUTTON-WEAPON-" + WEAPON.SOLVER);
		Host.Tap(finder);
		Host.Until(() => GAME.gameState == GAME.GameState.WORD);
		Host.Frames(40);
		Host.Tap(solver);
		Assert.Equal(GAME.GameState.STOP, GAME.gameState);
		Assert.Equal(GAME.hiddenWord, RoundScene.Cells(game).getCurrWord());
		Assert.Equal(1u, ACCOUNT.GetWeaponCount(WEAPON.FINDER));
		Assert.Equal(1u, ACCOUNT.GetWeaponCount(WEAPON.SOLVER));
		Assert.Equal("1", Text(finder, "txt-count"));
		Assert.Equal("1", Text(solver, "txt-count"));
	}

	// FontContainerFlicker's own Start hid FontContainer's: the letter stayed visible and Ready never came.
	[Fact]
	public void AFlickerContainerHidesItsLetterAndIsReady()
	{
		Host.Fresh();
		RoundScene.Load("scene-02", typeof(FontContainerFlicker), c => c.GetComponent<FontContainer>().isVisible = false);
		Host.Frames(2);
		foreach (GameObject c in GameObject.FindGameObjectsWithTag("CRASH")) {
			Assert.True(c.GetComponent<FontContainer>().Ready());
			Assert.False(c.renderer.enabled);
		}
	}

	// The message path released the letter but never deleted the container.
	[Fact]
	public void ASimpleContainerOpenedByItsMessageFreesItsLetterAndGoes()
	{
		Host.Fresh();
		RoundScene.Load("scene-02", null, c => c.GetComponent<FontContainerSimple>().messageToStart = "OPEN");
		RoundScene.TapMenu("MENU-TASK", "button-start");
		Host.Until(() => GAME.gameState == GAME.GameState.LETTERS);
		ObjBase.SendMessageUp("OPEN");
		Host.Until(() => GAME.gameState == GAME.GameState.WORD);
		Assert.Empty(GameObject.FindGameObjectsWithTag("CRASH"));
	}

	// The int Random.Range excluded pieceNTo, so its frame was never picked; from the centre the first piece took
	// frame 0, below pieceNFrom.
	[Theory]
	[InlineData(typeof(FontContainerExplosion), false)]
	[InlineData(typeof(FontContainerStates), false)]
	[InlineData(typeof(ObjectExplosionSprite), false)]
	[InlineData(typeof(FontContainerExplosion), true)]
	[InlineData(typeof(FontContainerStates), true)]
	[InlineData(typeof(ObjectExplosionSprite), true)]
	public void ExplosionPiecesUseEveryFrameFromPieceNFromToPieceNTo(Type kind, bool fromCentre)
	{
		Host.Fresh();
		RoundScene.Prefabs();
		Host.Camera();
		ObjBase.initROOT();
		GameObject go = Host.Obj("box", ObjBase.ROOT, typeof(MeshRenderer), kind);
		go.renderer.sharedMaterial = Resources.Load("materials/interface") as Material;
		kind.GetField("pieceName").SetValue(go.GetComponent(kind), "num-");
		kind.GetField("startMessage").SetValue(go.GetComponent(kind), "BREAK");
		kind.GetField("startFromCenter").SetValue(go.GetComponent(kind), fromCentre);
		Host.Frames(2);
		ObjBase.SendMessageUp("BREAK");
		string[] frames = UnityEngine.Object.FindObjectsOfType(typeof(SpriteTextureMap2D)).Cast<SpriteTextureMap2D>()
			.Where(s => s.name.Contains(" piece")).Select(s => s.getPictureName()).Distinct().ToArray();
		Assert.Contains("num-1.png", frames);
		Assert.Contains("num-2.png", frames);
		Assert.Equal(2, frames.Length);
	}

	// The engine sends OnApplicationPause; GAME.OnPause received nothing, so paused time counted against the player.
	[Fact]
	public void PausedTimeDoesNotCountAgainstThePlayer()
	{
		Host.Fresh();
		GAME game = RoundScene.Load("scene-02");
		RoundScene.FreeLetters(game);
		game.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
		Host.Frames(1, 100f);
		game.gameObject.SendMessage("OnApplicationPause", false, SendMessageOptions.DontRequireReceiver);
		Host.Frames(2);
		Assert.Equal(GAME.GameState.WORD, GAME.gameState);
	}

	// A pause ended in the letters phase moved the unset startTime past zero, so the time limit ran before the word.
	[Fact]
	public void APauseInTheLettersPhaseStartsNoTimeLimit()
	{
		Host.Fresh();
		GAME game = RoundScene.Load("scene-02");
		RoundScene.TapMenu("MENU-TASK", "button-start");
		Host.Until(() => GAME.gameState == GAME.GameState.LETTERS);
		Host.Frames(1, 70f);
		game.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
		Host.Frames(1, 5f);
		game.gameObject.SendMessage("OnApplicationPause", false, SendMessageOptions.DontRequireReceiver);
		Host.Frames(2);
		Assert.Equal(GAME.GameState.LETTERS, GAME.gameState);
		ObjBase.SendMessageUp("TIME_PAUSE");
		Host.Frames(1, 5f);
		ObjBase.SendMessageUp("TIME_GO");
		Host.Frames(2);
		Assert.Equal(GAME.GameState.LETTERS, GAME.gameState);
	}
}
