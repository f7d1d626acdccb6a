using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The letter containers of a round, each driven as a player would, and leaving the round through ROOT.
public class ContainerTests
{
	// The atlas names a container's pieces, states, frames and lit overlay use; Obryvok and States show frames on their own sprite.
	static void Setup(GameObject c)
	{
		Component k = c.GetComponent<FontContainer>();
		foreach (string f in new[] { "pieceName", "stateName", "caderName", "spriteOnName" })
			if (k.GetType().GetField(f) != null) k.GetType().GetField(f).SetValue(k, f == "spriteOnName" ? "num-0" : "num-");
		if (k is FontContainerObryvok || k is FontContainerStates) c.AddComponent<SpriteTextureMap2D>().setPictureName("num-0.png");
	}

	// A press on the object, moved dx screen pixels sideways, then released.
	static void Slide(GameObject go, float dx)
	{
		Vector3 p = Host.ScreenPoint(go);
		Host.Drag(p, p + new Vector3(dx, 0, 0));
	}

	[Theory]
	[InlineData(typeof(FontContainerTouch))]
	[InlineData(typeof(FontContainerExplosion))]
	[InlineData(typeof(FontContainerPulsar))]
	[InlineData(typeof(FontContainerFlicker))]
	[InlineData(typeof(FontContainerObryvok))]
	[InlineData(typeof(FontContainerStates))]
	public void EachContainerFreesItsLetterOnlyTheWayItsCodeSays(Type kind)
	{
		Host.Fresh();
		GAME game = RoundScene.Load("scene-02", kind, Setup);
		RoundScene.TapMenu("MENU-TASK", "button-start");
		Host.Until(() => GAME.gameState == GAME.GameState.LETTERS);
		FontContainer c = GameObject.FindGameObjectsWithTag("CRASH").Select(o => o.GetComponent<FontContainer>()).First(f => f.hasChar());
		bool blinks = kind == typeof(FontContainerPulsar) || kind == typeof(FontContainerFlicker);
		// What must not free it: a tap while dark, a tap or a slide the wrong way, a tap per state.
		if (blinks) { Host.Until(() => !c.collider.enabled); Host.Tap(c.gameObject); }
		if (kind == typeof(FontContainerObryvok)) { Host.Tap(c.gameObject); Slide(c.gameObject, -150); }
		if (kind == typeof(FontContainerStates)) { Host.Tap(c.gameObject); Host.Tap(c.gameObject); }
		Assert.True(c.hasChar());
		// The way that frees it: a tap (once lit), or a slide the right way.
		if (blinks) Host.Until(() => c.collider.enabled);
		if (kind == typeof(FontContainerObryvok)) Slide(c.gameObject, 150); else Host.Tap(c.gameObject);
		Assert.False(c.hasChar());
		List<Transform> pieces = UnityEngine.Object.FindObjectsOfType(typeof(ObjectFallSimple)).Select(p => ((Component)p).transform).ToList();
		List<float> y = pieces.Select(p => p.position.y).ToList();
		Host.Until(() => RoundScene.Cells(game).getCurrWord().Length == 1);
		// Bursting kinds throw pieces that fall; the others none.
		Assert.Equal(kind.IsSubclassOf(typeof(FontContainerExplosionClass)) || kind == typeof(FontContainerStates), pieces.Count > 0);
		for (int i = 0; i < pieces.Count; i++) if (pieces[i] != null) Assert.True(pieces[i].position.y < y[i]);
		// A Touch or Flicker container stays; the rest go.
		Assert.Equal(kind == typeof(FontContainerTouch) || kind == typeof(FontContainerFlicker), c != null);
	}

	// Records what ROOT's MessageManager is sent.
	class RootProbe : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();
		void MessageManager(string message) { got.Add(message); }
	}

	[Theory]
	[InlineData("close", PUBLIC.MESSAGE_MAINMENU, "main")]
	[InlineData("button-next", PUBLIC.MESSAGE_NEXT_LEVEL, "scene-03-ghost")]
	[InlineData("button-replay", PUBLIC.MESSAGE_REPLAY, "scene-02-gates")]
	public void LeavingTheRoundSendsRootItsMessageAndLoadsTheLevel(string button, string message, string level)
	{
		Host.Fresh();
		ACCOUNT.AddResults(LEVELS.getSCENE(0).id, 1, 30f, 5);
		GAME game = RoundScene.Load("scene-02");
		RootProbe probe = ObjBase.ROOT.AddComponent<RootProbe>();
		if (button == "close") {
			RoundScene.FreeLetters(game);
			Host.Tap(game.GetComponentsInChildren<TouchObject>().First(t => t.onTapMessage == GAME.MESSAGE_ABORT).gameObject);
		} else {
			RoundTests.Win(game);
			RoundScene.TapMenu("MENU-RESULT", button);
		}
		Host.Until(() => probe.got.Contains(message));
		Host.Frames(2);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.True(game == null);
		// Replay builds the level scene again, with a new GAME.
		Assert.Equal(button == "button-replay", PUBLIC.game != null);
	}
}
