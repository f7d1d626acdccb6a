// Stand-in for the Unity engine: the host's side (EngineHost: frames, scenes, prefabs) and the engine's own bookkeeping (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

public static class EngineHost {
	static string resourcesFolder;

	// Destroys every scene object at once and puts the engine back to its starting state.
	public static void Reset() {
		Engine.assetMode = 0;
		Engine.deferDepth = 0;
		Engine.deferred.Clear();
		foreach (var go in Engine.scene.ToArray())
			if ((object)go.tr.parentT == null) Engine.DestroyNow(go);
		foreach (var go in Engine.scene) {
			go.destroyed = true;
			foreach (var c in go.components) c.destroyed = true;
		}
		Engine.scene.Clear();
		Engine.destroys.Clear();
		Engine.loads.Clear();
		Engine.scenes.Clear();
		Engine.prefabs.Clear();
		Resources.cache.Clear();
		Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.frameCount = 0;
		Input.Reset();
		Screen.width = 1024; Screen.height = 768; Screen.dpi = 160; Screen.orientation = ScreenOrientation.LandscapeLeft;
		Application.platform = RuntimePlatform.WindowsPlayer;
		Application.systemLanguage = SystemLanguage.English;
		Application.loadedLevelName = "";
		Application.openedURLs.Clear();
		Application.quitRequested = false;
	}

	// One frame: time advances, pending Starts, Update, then level loads and end-of-frame destroys.
	public static void Frame(float deltaTime = 1f / 30f) { Engine.Frame(deltaTime); }

	public static void RegisterScene(string levelName, Action build) { Engine.scenes[levelName] = build; }

	public static void RegisterPrefab(string name, Func<GameObject> build) { Engine.prefabs[name] = build; Resources.cache.Remove(name); }

	public static string ResourcesFolder {
		get {
			if (resourcesFolder == null)
				resourcesFolder = FindResources(AppDomain.CurrentDomain.BaseDirectory) ?? FindResources(Directory.GetCurrentDirectory());
			return resourcesFolder;
		}
		set { resourcesFolder = value; Resources.cache.Clear(); }
	}
	static string FindResources(string dir) {
		for (var d = new DirectoryInfo(dir); d != null; d = d.Parent) {
			var p = Path.Combine(Path.Combine(d.FullName, "Assets"), "Resources");
			if (Directory.Exists(p)) return p;
		}
		return null;
	}
}

internal static class Engine {
	internal static readonly List<GameObject> scene = new List<GameObject>();
	internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
	internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
	internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
	internal static int assetMode, deferDepth;
	internal static readonly List<GameObject> deferred = new List<GameObject>();

	internal static bool Live(GameObject go) { return !go.destroyed && !go.isAsset && go.activeInHierarchy; }
	static bool Enabled(Component c) { var b = c as Behaviour; return (object)b == null || b.enabled; }

	internal static void Register(GameObject go) {
		if (assetMode > 0) go.isAsset = true;
		else scene.Add(go);
	}

	// ---- lifetime messages
	static void Wake(GameObject go) {
		if (deferDepth > 0) {
			if (!go.deferredWake) { go.deferredWake = true; deferred.Add(go); }
			return;
		}
		foreach (var c in go.components.ToArray()) Wake(c);
	}
	static void Wake(Component c) {
		if (c.destroyed || !Live(c.go)) return;
		if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
		if (!c.enabledCalled && !c.destroyed && Enabled(c) && Live(c.go)) { c.enabledCalled = true; Call(c, "OnEnable"); }
	}
	// A component was added or enabled: Awake/OnEnable now if its object is active in the scene.
	internal static void WakeAdded(Component c) {
		if ((object)c.go == null || c.go.isAsset) return;
		if (deferDepth > 0) Wake(c.go); else Wake(c);
	}
	internal static void Disable(Component c) {
		if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
	}
	static void Activate(GameObject go) {
		if (!Live(go)) return;
		Wake(go);
		foreach (var ch in go.tr.children.ToArray()) if (ch.go.activeSelfF) Activate(ch.go);
	}
	static void Deactivate(GameObject go) {
		foreach (var c in go.components.ToArray()) Disable(c);
		foreach (var ch in go.tr.children.ToArray()) if (ch.go.activeSelfF) Deactivate(ch.go);
	}
	internal static void ActiveChanged(GameObject go, bool wasActive) {
		if (go.isAsset || go.destroyed) return;
		bool now = go.activeInHierarchy;
		if (now && !wasActive) Activate(go);
		else if (!now && wasActive) Deactivate(go);
	}
	static void Flush() {
		while (deferred.Count > 0) {
			var list = deferred.ToArray();
			deferred.Clear();
			foreach (var go in list) { go.deferredWake = false; if (Live(go)) Wake(go); }
		}
	}
	// Runs a scene builder: every object exists before any Awake, as when Unity loads a scene.
	static void BuildScene(Action build) {
		deferDepth++;
		try { build(); }
		finally { deferDepth--; if (deferDepth == 0) Flush(); }
	}
	// Builds a prefab: everything made during the build is an asset (not in the scene, no messages).
	internal static GameObject BuildPrefab(Func<GameObject> build) {
		assetMode++;
		try { return build(); }
		finally { assetMode--; }
	}

	// ---- destroying
	internal static void DestroyNow(Object o) {
		if (o == null) return;
		var go = o as GameObject;
		if ((object)go != null) {
			if (Live(go)) Deactivate(go);
			Kill(go);
			var p = go.tr.parentT;
			if ((object)p != null) { p.children.Remove(go.tr); go.tr.parentT = null; }
			return;
		}
		var c = o as Component;
		if ((object)c != null) {
			if (c is Transform) { Debug.LogError("Can't destroy Transform component of " + c.go.name); return; }
			Disable(c);
			if (c.awoken) Call(c, "OnDestroy");
			c.go.components.Remove(c);
			c.destroyed = true;
			return;
		}
		o.destroyed = true;
	}
	static void Kill(GameObject go) {
		if (go.destroyed) return;
		foreach (var ch in go.tr.children.ToArray()) Kill(ch.go);
		foreach (var c in go.components.ToArray()) {
			if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
			c.destroyed = true;
		}
		go.destroyed = true;
		if (!go.isAsset) scene.Remove(go);
	}

	// ---- Instantiate: deep copy of the object tree, references inside the tree point at the copies.
	internal static Object Clone(Object original, Vector3 pos, Quaternion rot, bool place) {
		if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
		var comp = original as Component;
		var src = original as GameObject ?? ((object)comp != null ? comp.go : null);
		if ((object)src == null) return original.CloneAsset();
		var map = new Dictionary<Object, Object>();
		var sources = new List<Component>();
		var copy = CloneTree(src, map, sources);
		foreach (var s in sources) {
			var d = map[s];
			// Every instance field is copied, private and non-serialized ones included. Arrays and
			// List<> are rebuilt with remapped references, and other objects are shared. Unity's
			// Instantiate copies only serialized fields.
			foreach (var f in Fields(s.GetType())) f.SetValue(d, Remap(f.GetValue(s), map));
		}
		copy.name = src.name + "(Clone)";
		copy.tr.lp = place ? pos : src.tr.position;
		copy.tr.lr = place ? rot : src.tr.rotation;
		if (copy.activeSelfF) Activate(copy);
		return (object)comp != null ? map[comp] : copy;
	}
	static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources) {
		var dst = new GameObject(src.name);
		dst.activeSelfF = src.activeSelfF;
		dst.tag = src.tag;
		map[src] = dst;
		map[src.tr] = dst.tr;
		dst.tr.lp = src.tr.lp; dst.tr.lr = src.tr.lr; dst.tr.ls = src.tr.ls;
		foreach (var c in src.components) {
			if (c is Transform) continue;
			var n = (Component)Activator.CreateInstance(c.GetType(), true);
			n.go = dst;
			dst.components.Add(n);
			map[c] = n;
			sources.Add(c);
		}
		foreach (var ch in src.tr.children) {
			var cd = CloneTree(ch.go, map, sources);
			cd.tr.parentT = dst.tr;
			dst.tr.children.Add(cd.tr);
		}
		return dst;
	}
	static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
	static FieldInfo[] Fields(Type t) {
		FieldInfo[] fs;
		if (fieldCache.TryGetValue(t, out fs)) return fs;
		var list = new List<FieldInfo>();
		for (var k = t; k != null && k != typeof(Component); k = k.BaseType)
			list.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
		return fieldCache[t] = list.ToArray();
	}
	static object Remap(object v, Dictionary<Object, Object> map) {
		var o = v as Object;
		if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
		var a = v as Array;
		if (a != null) {
			var n = (Array)a.Clone();
			if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
			return n;
		}
		if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
			var n = (IList)Activator.CreateInstance(v.GetType());
			foreach (var e in (IList)v) n.Add(Remap(e, map));
			return n;
		}
		return v;
	}

	// ---- messages: found by name on the runtime type (private ones too), the most derived declaration wins
	sealed class Msg { public MethodInfo m; public Type param; public bool hasParam; }
	static readonly Dictionary<Type, Dictionary<string, Msg[]>> methods = new Dictionary<Type, Dictionary<string, Msg[]>>();
	static Msg[] Methods(Type t, string name) {
		Dictionary<string, Msg[]> byName;
		if (!methods.TryGetValue(t, out byName)) methods[t] = byName = new Dictionary<string, Msg[]>();
		Msg[] ms;
		if (byName.TryGetValue(name, out ms)) return ms;
		for (var k = t; ms == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType) {
			var list = new List<Msg>();
			foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name != name || m.IsGenericMethodDefinition) continue;
				var ps = m.GetParameters();
				if (ps.Length > 1) continue;
				list.Add(new Msg { m = m, hasParam = ps.Length == 1, param = ps.Length == 1 ? ps[0].ParameterType : null });
			}
			if (list.Count > 0) ms = list.ToArray();
		}
		return byName[name] = ms;
	}
	// Sends to one component; false when it has no method of that name.
	static bool Send(Component c, string name, object value, bool hasValue) {
		if (!(c is MonoBehaviour)) return false;
		var ms = Methods(c.GetType(), name);
		if (ms == null) return false;
		Msg m0 = null, m1 = null;
		foreach (var m in ms) {
			if (!m.hasParam) m0 = m;
			else if (hasValue && (value == null ? !m.param.IsValueType : m.param.IsInstanceOfType(value))) m1 = m;
		}
		var use = m1 ?? m0;
		if (use == null) { Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name); return true; }
		try { use.m.Invoke(c, use == m1 ? new[] { value } : null); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		return true;
	}
	static void Call(Component c, string name) { Send(c, name, null, false); }
	static bool SendTo(GameObject go, string name, object value, bool hasValue) {
		if (!Live(go)) return false;
		bool any = false;
		foreach (var c in go.components.ToArray()) if (!c.destroyed) any |= Send(c, name, value, hasValue);
		return any;
	}
	static bool BroadcastTo(GameObject go, string name, object value, bool hasValue) {
		if (!Live(go)) return false;
		bool any = SendTo(go, name, value, hasValue);
		foreach (var ch in go.tr.children.ToArray()) any |= BroadcastTo(ch.go, name, value, hasValue);
		return any;
	}
	// mode 0: the object; 1: the object and its parents; 2: the object and its children.
	internal static void Message(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, int mode) {
		bool any = false;
		if (mode == 1) {
			var chain = new List<GameObject>();
			for (var t = go.tr; (object)t != null; t = t.parentT) chain.Add(t.go);
			foreach (var g in chain) any |= SendTo(g, name, value, hasValue);
		}
		else if (mode == 2) any = BroadcastTo(go, name, value, hasValue);
		else any = SendTo(go, name, value, hasValue);
		if (!any && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("SendMessage " + name + " has no receiver!");
	}

	// ---- frame loop
	internal static void Frame(float dt) {
		// Each frame sends only Start and Update. Unity also runs FixedUpdate, LateUpdate,
		// coroutines and rendering messages, none of which are called here.
		Time.frameCount++;
		Time.deltaTime = dt * Time.timeScale;
		Time.time += Time.deltaTime;
		var objs = scene.ToArray();
		foreach (var go in objs) {
			if (!Live(go)) continue;
			foreach (var c in go.components.ToArray())
				if (!c.started && c.enabledCalled && !c.destroyed && Live(go)) { c.started = true; Call(c, "Start"); }
		}
		foreach (var go in objs) {
			if (!Live(go)) continue;
			foreach (var c in go.components.ToArray())
				if (c.started && c.enabledCalled && !c.destroyed && Live(go)) Call(c, "Update");
		}
		var pending = loads.ToArray();
		loads.Clear();
		foreach (var op in pending) {
			// A non-additive load destroys every root object without exception, where Unity keeps
			// objects marked with DontDestroyOnLoad.
			if (!op.additive)
				foreach (var go in scene.ToArray())
					if ((object)go.tr.parentT == null) DestroyNow(go);
			Application.loadedLevelName = op.level;
			Action build;
			// A name with no registered builder still empties the scene and becomes
			// loadedLevelName, but nothing is built. Unity instead logs an error and leaves the
			// current level loaded.
			if (scenes.TryGetValue(op.level, out build)) BuildScene(build);
			op.progress = 1;
			op.isDone = true;
		}
		for (int i = 0; i < destroys.Count; ) {
			if (destroys[i].Value <= Time.time) { var o = destroys[i].Key; destroys.RemoveAt(i); DestroyNow(o); }
			else i++;
		}
		Input.EndFrame();
	}

	// ---- types by name (AddComponent(string))
	static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
	internal static Type FindType(string name) {
		Type t;
		if (types.TryGetValue(name, out t)) return t;
		foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
			var k = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
			if (k != null && typeof(Component).IsAssignableFrom(k)) { t = k; break; }
		}
		if (t != null) types[name] = t;
		return t;
	}
}
}
