using System;
using System.IO;
using UnityEngine;

// The start: plays the host's part for the boot scene (the engine would load it from its scene file),
// then runs frames until START's level load is done.
public static class Boot
{
	// The boot scene: screen and platform, the main camera, and START with its loading texts and star.
	public static START BuildScene()
	{
		Screen.width = 1024;
		Screen.height = 768;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Application.platform = RuntimePlatform.Android;
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent("Camera2D");
		GameObject start = new GameObject("START");
		foreach (string name in new[] { "txt", "txt-percent", "star" }) {
			GameObject child = new GameObject(name);
			child.transform.parent = start.transform;
			if (name != "star") child.AddComponent<ObjectText>();
		}
		return start.AddComponent<START>();
	}

	public static int Main(string[] args)
	{
		string saves = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "word-game-saves");
		Directory.CreateDirectory(saves);
		Application.persistentDataPath = saves;
		START start = BuildScene();
		ObjectText txt = GameObject.Find("txt").GetComponent<ObjectText>();
		ObjectText percent = GameObject.Find("txt-percent").GetComponent<ObjectText>();
		string shown = null;
		for (int frame = 0; frame < 300; frame++) {
			EngineHost.Frame();
			string now = txt.text.getString() + " " + (percent.gameObject.activeSelf ? percent.text.getString() : "");
			if (now != shown) Console.WriteLine("boot: " + (shown = now));
			if (Application.loadedLevelName != "") {
				Console.WriteLine("boot: level loaded: " + Application.loadedLevelName);
				return 0;
			}
		}
		Console.WriteLine("boot: no level was loaded");
		return 1;
	}
}
