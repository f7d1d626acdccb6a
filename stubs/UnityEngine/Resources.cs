// Stand-in for the Unity engine: Resources (host-registered prefabs, else blank assets for the files of Assets/Resources) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

public class TextAsset : Object {
	string content;
	public TextAsset(string text) { content = text; }
	public string text { get { return content; } }
}

public sealed class Resources {
	internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

	public static Object Load(string path) {
		Object o;
		if (cache.TryGetValue(path, out o) && o != null) return o;
		Func<GameObject> build;
		if (Engine.prefabs.TryGetValue(path, out build)) {
			var go = Engine.BuildPrefab(build);
			if (go != null) go.name = Path.GetFileName(path);
			o = go;
		}
		else o = LoadFile(path);
		if (o != null) cache[path] = o;
		return o;
	}
	public static Object Load(string path, Type systemTypeInstance) {
		var o = Load(path);
		return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
	}
	/// <summary>
	/// Nothing is unloaded here; Unity frees unreferenced assets.
	/// </summary>
	public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }

	// A file named path plus an extension under the Resources folder (names compared ignoring case), as a blank asset of its kind.
	static Object LoadFile(string path) {
		var dir = EngineHost.ResourcesFolder;
		if (dir == null) return null;
		var parts = path.Split('/');
		for (int i = 0; i < parts.Length - 1 && dir != null; i++) {
			string next = null;
			foreach (var d in Directory.GetDirectories(dir))
				if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
			dir = next;
		}
		if (dir == null) return null;
		var name = parts[parts.Length - 1];
		foreach (var file in Directory.GetFiles(dir)) {
			if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
			Object o;
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".mat":
					var tex = new Texture2D(1, 1);
					tex.name = name;
					var mat = new Material();
					mat.mainTexture = tex;
					o = mat;
					break;
				// A .png gives a blank 1×1 texture here and a .wav an empty clip; Unity loads the
				// file's own pixels and sound.
				case ".png": o = new Texture2D(1, 1); break;
				case ".wav": o = new AudioClip(); break;
				case ".plist": case ".txt": case ".xml": o = new TextAsset(File.ReadAllText(file)); break;
				default: continue;
			}
			o.name = name;
			return o;
		}
		return null;
	}
}
}
