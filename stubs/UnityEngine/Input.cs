// Stand-in for the Unity engine: Time, Input (set by the host), Touch, Screen, Application (levels, platform, language, URLs) and their enums.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
public enum KeyCode { None = 0, Escape = 27, Home = 278, Menu = 319 }
public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
public enum SystemLanguage { Belarusian, English, Russian, Ukrainian, Unknown }

public sealed class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
	public static float timeScale { get; set; } = 1;
	public static int frameCount { get; internal set; }
}

public struct Touch {
	int finger;
	Vector2 pos, delta;
	TouchPhase ph;
	public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition) { finger = fingerId; pos = position; ph = phase; delta = deltaPosition; }
	public Vector2 position { get { return pos; } }
	public Vector2 deltaPosition { get { return delta; } }
	public TouchPhase phase { get { return ph; } }
}

public sealed class Input {
	static Touch[] touchList = new Touch[0];
	static bool mouseHeld, mouseDown;
	static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

	public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
	public static int touchCount { get { return touchList.Length; } }
	public static Touch GetTouch(int index) { return touchList[index]; }
	public static Vector3 mousePosition { get; private set; }
	/// <summary>
	/// Only button 0 is tracked, and any other button always reads false here. Unity reports the
	/// right and middle buttons too.
	/// </summary>
	public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
	public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	public static Vector3 acceleration { get; set; }
	public static DeviceOrientation deviceOrientation { get; set; }

	// Host setters: the input of the coming frame. Touches stay as set until set again.
	public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }
	public static void SetMouse(Vector3 position, bool buttonDown) {
		mousePosition = position;
		if (buttonDown && !mouseHeld) mouseDown = true;
		mouseHeld = buttonDown;
	}
	public static void SetKey(KeyCode key, bool down) {
		if (down && keys.Add(key)) keysDown.Add(key);
		if (!down) keys.Remove(key);
	}
	internal static void EndFrame() { mouseDown = false; keysDown.Clear(); }
	internal static void Reset() {
		touchList = new Touch[0];
		mouseHeld = false;
		mousePosition = new Vector3(0, 0, 0);
		keys.Clear();
		EndFrame();
		acceleration = new Vector3(0, 0, 0);
		deviceOrientation = DeviceOrientation.Unknown;
	}
}

public sealed class Screen {
	public static int width { get; set; } = 1024;
	public static int height { get; set; } = 768;
	public static float dpi { get; set; } = 160;
	public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	public static int sleepTimeout { get; set; }
}

public class AsyncOperation {
	internal string level;
	internal bool additive;
	public bool isDone { get; internal set; }
	public float progress { get; internal set; }
}

public sealed class Application {
	static string dataPath;
	public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
	public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
	public static string persistentDataPath {
		get {
			if (dataPath == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");
			return dataPath;
		}
		set { dataPath = value; Directory.CreateDirectory(value); }
	}
	public static string loadedLevelName { get; internal set; } = "";
	public static readonly List<string> openedURLs = new List<string>();
	public static bool quitRequested { get; internal set; }

	/// <summary>
	/// OpenURL and Quit only record the call for the host to read. Unity opens the address and
	/// closes the player.
	/// </summary>
	public static void OpenURL(string url) { openedURLs.Add(url); }
	public static void Quit() { quitRequested = true; }
	// Levels load after the current frame, from the builder the host registered under the name.
	public static void LoadLevel(string name) { Load(name, false); }
	public static void LoadLevelAdditive(string name) { Load(name, true); }
	/// <summary>
	/// The operation shows progress 0 until the end of the next frame, then jumps straight to 1 and
	/// isDone. Unity reports progress in between.
	/// </summary>
	public static AsyncOperation LoadLevelAsync(string levelName) { return Load(levelName, false); }
	static AsyncOperation Load(string name, bool additive) {
		var op = new AsyncOperation { level = name, additive = additive };
		Engine.loads.Add(op);
		return op;
	}
}
}
