using System;
using UnityEngine;

// The level scene and the prefabs a word round instantiates, built in code with the game's own components
// and the child names the code looks up.
public static class RoundScene
{
	// Registers the prefabs and the scene, then starts the level as the level menu does: STARTLEVEL:id to ROOT.
	// crash: the FontContainer kind of the CRASH objects, two more than the word length; setup sets their fields.
	public static GAME Load(string sceneId, Type crash = null, Action<GameObject> setup = null)
	{
		ACCOUNT.SetSex(RecordAccount.SEX.MALE);
		UnityEngine.Random.seed = 7;
		Prefabs();
		SceneData data = LEVELS.getSCENE(sceneId);
		EngineHost.RegisterScene(data.getVisual(), () => Build(data.wordLen + 2, crash ?? typeof(FontContainerSimple), setup));
		Host.Camera();
		ObjBase.SendMessageUp("STARTLEVEL:" + sceneId);
		Host.Until(() => PUBLIC.game != null);
		return PUBLIC.game;
	}

	// The level scene: its camera, the CRASH objects holding letters, the object that answers MESSAGE_STARTSAVE
	// with MESSAGE_ENDSAVE when its fade ends, and GAME on the root.
	static void Build(int crashCount, Type crash, Action<GameObject> setup)
	{
		Host.Camera();
		GameObject root = new GameObject("scene");
		for (int i = 0; i < crashCount; i++) {
			GameObject c = Host.Button("crash-" + i, root, new Vector3(-375 + 150 * (i % 6), 100 - 120 * (i / 6), 0), crash);
			c.tag = "CRASH";
			((BoxCollider)c.collider).size = new Vector3(80, 80, 10);
			c.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load("materials/interface") as Material;
			if (setup != null) setup(c);
		}
		ObjectFade save = Host.Obj("save", root, typeof(ObjectFade)).GetComponent<ObjectFade>();
		save.messageToStart = PUBLIC.MESSAGE_STARTSAVE;
		save.messageFadeFinish = "MESSAGE_ENDSAVE";
		save.oneWay = true;
		save.fadeTime = 0.5f;
		root.AddComponent<GAME>();
	}

	static GameObject Sprite(string name, GameObject parent)
	{
		GameObject go = ResourceManager.createSprite("interface", "num-0.png", name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// A Sprite2D quad with the interface material, as the time bars are.
	static GameObject Quad(string name, GameObject parent)
	{
		GameObject go = Host.Obj(name, parent, typeof(Sprite2D));
		go.renderer.sharedMaterial = Resources.Load("materials/interface") as Material;
		return go;
	}

	static void Prefab(string name, Func<GameObject> build) { EngineHost.RegisterPrefab(name, build); }

	public static void Prefabs()
	{
		Host.RootPrefabs();
		Prefab("FONT-CELL", () => { GameObject c = new GameObject("FONT-CELL"); Sprite("add", c); return c; });
		Prefab("BUTTON-ACTIVATE", () => Host.Button("BUTTON-ACTIVATE", null, Vector3.zero));
		Prefab("BUTTON-CLOSE", () => Host.Button("BUTTON-CLOSE", null, Vector3.zero));
		Prefab("BORDER", () => new GameObject("BORDER"));
		Prefab("GLOW", () => new GameObject("GLOW"));
		Prefab("INTERFACE-GAME", () => {
			GameObject ig = new GameObject("INTERFACE-GAME");
			GameObject scale = Host.Obj("TIME-SCALE", ig, typeof(ControlTimeScale));
			Host.Obj("icon-steps", scale);
			Host.Obj("icon-time", scale);
			Quad("segment-time", scale);
			Quad("segment-steps", scale);
			for (int i = 1; i <= 3; i++) Sprite("stars-" + i, scale);
			GameObject level = Host.Obj("level", ig);
			Host.Obj("txt", level, typeof(ObjectText));
			Host.Obj("txt-max", level, typeof(ObjectText));
			level.AddComponent<ControlSceneNumber>();
			ig.AddComponent<InterfaceGame>();
			return ig;
		});
		Prefab("BUTTON-WEAPON", () => {
			GameObject b = Host.Button("BUTTON-WEAPON", null, Vector3.zero, typeof(ControlWeapon));
			Sprite("pic", b);
			Host.Obj("txt-count", b, typeof(ObjectText));
			return b;
		});
		Host.MenuPrefab("MENU-RESULT-FAIL", typeof(MenuResultFail), false, "txt-word", "txt-title", "button-replay", "button-exit");
		Host.MenuPrefab("MENU-NO-STARS", typeof(MenuMessage), false, "txt-value", "button-ok", "button-close");
	}

	// The open menu of that prefab name, or null.
	public static GameObject OpenMenu(string name)
	{
		GameObject[] list = PUBLIC.GetActiveMenuList();
		if (list != null) foreach (GameObject m in list) if (m.name == name) return m;
		return null;
	}

	// Taps the named button of the open menu once its slide-in has ended.
	public static void TapMenu(string menu, string button)
	{
		Host.Until(() => OpenMenu(menu) != null);
		Host.Frames(25);
		Host.Tap(ObjBase.findWithNameDeep(OpenMenu(menu), button));
	}

	public static FontCells Cells(GAME game) { return game.GetComponentInChildren<FontCells>(); }

	// From the task menu: start, then tap every CRASH object and wait for the letters to land (WORD phase).
	public static void FreeLetters(GAME game)
	{
		TapMenu("MENU-TASK", "button-start");
		Host.Until(() => GAME.gameState == GAME.GameState.LETTERS);
		foreach (GameObject c in GameObject.FindGameObjectsWithTag("CRASH")) if (c.collider.enabled) Host.Tap(c);
		Host.Until(() => GAME.gameState == GAME.GameState.WORD);
		Host.Frames(40);
	}

	// Drags cells into the hidden word, one drop per misplaced letter; returns the number of drops.
	public static int Solve(GAME game)
	{
		FontCells cells = Cells(game);
		string word = GAME.hiddenWord;
		int drops = 0;
		for (int i = 0; i < word.Length; i++) {
			if (cells.getFontCell(i).getChar() == word[i]) continue;
			int j = i + 1;
			while (cells.getFontCell(j).getChar() != word[i]) j++;
			Host.Drag(At(cells, j), At(cells, i), 20);
			Host.Frames(40);
			drops++;
		}
		return drops;
	}

	// A wrong drop: the first cell dragged onto the second slot and back to its own place.
	public static void WrongDrop(GAME game)
	{
		FontCells cells = Cells(game);
		Host.Drag(At(cells, 0), At(cells, 0) + new Vector3(10, 0, 0), 2);
		Host.Frames(40);
	}

	// The screen point of the n-th cell (cells shake after a drop, so wait until they rest).
	static Vector3 At(FontCells cells, int n)
	{
		return Camera.main.WorldToScreenPoint(cells.getFontCell(n).transform.position);
	}
}
