using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared builders: a fresh engine and save folder, frames, taps, and the objects a scene or prefab would hold.
public static class Host
{
	// A new engine state and an empty save folder; the game's statics that outlive a scene are put back.
	public static string Fresh()
	{
		EngineHost.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		ACCOUNT.Reset();
		ObjBase.mute = false;
		PUBLIC.language = Language.English;
		GAME.gameState = GAME.GameState.STOP;
		GAME.pauseCount = 0;
		GAME.currentScene = null;
		return dir;
	}

	public static void Frames(int n = 1, float dt = 1f / 30f)
	{
		for (int i = 0; i < n; i++) EngineHost.Frame(dt);
	}

	// Runs frames until the condition holds; fails after max frames.
	public static void Until(Func<bool> done, int max = 600, float dt = 1f / 30f)
	{
		for (int i = 0; i < max && !done(); i++) EngineHost.Frame(dt);
		Assert.True(done(), "condition not reached in " + max + " frames");
	}

	// The main camera of a 1024x768 scene, as the game's scenes hold it.
	public static GameObject Camera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent("Camera2D");
		cam.transform.position = new Vector3(0, 0, -100);
		return cam;
	}

	// An object named name under parent, with the given components added in order.
	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// A tappable button: a TouchObject (or subclass) with a box collider of the given size.
	public static GameObject Button(string name, GameObject parent, Vector3 localPosition, Type touch = null)
	{
		GameObject go = Obj(name, parent, typeof(BoxCollider), touch ?? typeof(TouchObject));
		go.transform.localPosition = localPosition;
		((BoxCollider)go.collider).size = new Vector3(40, 40, 10);
		return go;
	}

	public static Vector3 ScreenPoint(GameObject go)
	{
		return UnityEngine.Camera.main.WorldToScreenPoint(go.transform.position);
	}

	// A press and release over the object, as a player's tap; the frames around let the touch controller see it.
	public static void Tap(GameObject go)
	{
		Frames();
		Vector3 p = ScreenPoint(go);
		Input.SetMouse(p, true);
		Frames();
		Input.SetMouse(p, false);
		Frames(2);
	}

	// A press at from, moved to to over a few frames, then released.
	public static void Drag(Vector3 from, Vector3 to, int steps = 5)
	{
		Frames();
		Input.SetMouse(from, true);
		Frames();
		for (int i = 1; i <= steps; i++) {
			Input.SetMouse(Vector3.Lerp(from, to, (float)i / steps), true);
			Frames();
		}
		Input.SetMouse(to, false);
		Frames(2);
	}

	// A sprite's renderer gets a blank material, as a prefab's sprite has one (Sprite2D alpha lives there).
	public static GameObject Sprite(GameObject go)
	{
		go.renderer.material = new Material();
		return go;
	}

	// The DARKNESS prefab that PUBLIC.createDarkness loads: a Sprite2D faded by Darkness.
	public static void Darkness()
	{
		EngineHost.RegisterPrefab("DARKNESS", () => Sprite(Obj("DARKNESS", null, typeof(Sprite2D), typeof(global::Darkness))));
	}

	// The prefabs ROOT.Awake opens: DARKNESS and the five shared menus with the child names their code looks up.
	public static void RootPrefabs()
	{
		Darkness();
		MenuPrefab("MENU-TASK", typeof(MenuTask), true, "txt-title", "txt-task", "txt-task-title", "button-start", "button-more", "button-close");
		MenuPrefab("MENU-RESULT", typeof(MenuResult), false, "star-1", "star-2", "star-3", "best-star-1", "best-star-2", "best-star-3",
			"txt-res", "txt-best", "txt-award", "txt-score", "txt-title", "button-replay", "button-next", "button-exit");
		MenuPrefab("MENU-BUY-COMBO", typeof(MenuBuyCombo), true, "COST/txt", "VALUE/txt-value", "VALUE-ENERGY", "VALUE-LEVEL", "WAIT/txt-time",
			"txt-nomoney", "txt-title", "txt-info", "txt-name", "button-buy", "button-iap", "button-close");
		MenuPrefab("MENU-BUY-WEAPON", typeof(MenuBuyWeapon), true, "txt-title", "txt-about", "pic", "txt-cost", "txt-count", "txt-nomoney",
			"button-add", "button-dec", "button-buy", "button-iap", "button-close");
		MenuPrefab("MENU-RATING-UP", typeof(MenuRatingUp), false, "doll", "txt-name", "button-close");
	}

	// A menu prefab: root with the Menu subclass (hideble as given), bg (Sprite2D) and CONTENT; each path
	// "A/b" makes its chain under CONTENT. Leaves: "button-*" or "X!" a button, "txt*" an ObjectText,
	// "pic", "star-*", "coin" a SpriteTextureMap2D.
	public static void MenuPrefab(string name, Type menu, bool hideble, params string[] paths)
	{
		EngineHost.RegisterPrefab(name, () => {
			GameObject root = new GameObject(name);
			GameObject content = Obj("CONTENT", root);
			Sprite(Obj("bg", root, typeof(Sprite2D)));
			int i = 0;
			foreach (string path in paths) {
				GameObject parent = content;
				foreach (string part in path.Split('/')) {
					string n = part.TrimEnd('!');
					Transform old = parent.transform.FindChild(n);
					if (old != null) { parent = old.gameObject; continue; }
					if (part.EndsWith("!") || n.StartsWith("button-")) {
						parent = Button(n, parent, new Vector3(-450 + 90 * (i % 10), 300 - 90 * (i / 10), 0));
						i++;
					} else if (n.StartsWith("txt")) parent = Obj(n, parent, typeof(ObjectText));
					else if (n == "pic" || n == "coin" || n.Contains("star-")) { parent = Obj(n, parent, typeof(SpriteTextureMap2D)); Sprite(parent); }
					else parent = Obj(n, parent);
				}
			}
			((Menu)root.AddComponent(menu)).hideble = hideble;
			return root;
		});
	}
}

// Catches every message ROOT broadcasts down, as a scene's objects would.
public class MessageProbe : ObjBase
{
	public List<string> got = new List<string>();
	protected override void CatchMessage(string message) { got.Add(message); }
}
