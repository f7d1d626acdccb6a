// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform (scene graph, components, lifetime, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute {
	public Type m_Type0;
	public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}

public class Object {
	static int nextId;
	internal int id = ++nextId;
	internal bool destroyed;
	string objName = "";

	public string name {
		get { var c = this as Component; return (object)c != null && (object)c.go != null ? c.go.name : objName; }
		set { var c = this as Component; if ((object)c != null && (object)c.go != null) c.go.name = value; else objName = value; }
	}
	public int GetInstanceID() { return id; }
	public override string ToString() { return name + " (" + GetType().FullName + ")"; }

	// A destroyed object equals null and is false, as in Unity.
	public static bool operator ==(Object x, Object y) {
		bool xn = (object)x == null || x.destroyed, yn = (object)y == null || y.destroyed;
		if (xn || yn) return xn && yn;
		return ReferenceEquals(x, y);
	}
	public static bool operator !=(Object x, Object y) { return !(x == y); }
	public static implicit operator bool(Object exists) { return (object)exists != null && !exists.destroyed; }

	internal Object CloneAsset() {
		var o = (Object)MemberwiseClone();
		o.id = ++nextId;
		o.destroyed = false;
		o.objName = objName + "(Clone)";
		return o;
	}

	public static Object Instantiate(Object original) { return Engine.Clone(original, default(Vector3), default(Quaternion), false); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation, true); }
	public static void Destroy(Object obj) { Destroy(obj, 0f); }
	public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
	public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
	public static Object[] FindObjectsOfType(Type type) {
		var list = new List<Object>();
		foreach (var go in Engine.scene) {
			if (!Engine.Live(go)) continue;
			if (type.IsInstanceOfType(go)) list.Add(go);
			foreach (var c in go.components) if (type.IsInstanceOfType(c)) list.Add(c);
		}
		var arr = (Object[])Array.CreateInstance(type, list.Count);
		list.CopyTo(arr);
		return arr;
	}
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>(4);
	internal bool activeSelfF = true, isAsset, deferredWake;
	internal readonly Transform tr;

	public GameObject() : this("New Game Object") { }
	public GameObject(string name) {
		this.name = name;
		Engine.Register(this);
		tr = new Transform();
		tr.go = this;
		components.Add(tr);
	}

	/// <summary>
	/// Any string can be set as a tag here; Unity throws when the tag is not defined in the
	/// project.
	/// </summary>
	public string tag = "Untagged";
	public Transform transform { get { return tr; } }
	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return activeSelfF; } }
	public bool activeInHierarchy {
		get {
			for (var t = tr; (object)t != null; t = t.parentT)
				if (!t.go.activeSelfF) return false;
			return true;
		}
	}
	public void SetActive(bool value) {
		if (activeSelfF == value) return;
		bool was = activeInHierarchy;
		activeSelfF = value;
		Engine.ActiveChanged(this, was);
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(string className) {
		var t = Engine.FindType(className);
		if (t == null) { Debug.LogError("AddComponent: no component class named " + className); return null; }
		return AddComponent(t);
	}
	public Component AddComponent(Type componentType) {
		foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
		var c = (Component)Activator.CreateInstance(componentType, true);
		c.go = this;
		components.Add(c);
		if (c is BoxCollider) ((BoxCollider)c).FitToMesh();
		Engine.WakeAdded(c);
		return c;
	}

	public Component GetComponent(Type type) {
		foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
		return null;
	}
	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
	public T[] GetComponents<T>() where T : Component {
		var list = new List<T>();
		foreach (var c in components) if (c is T) list.Add((T)c);
		return list.ToArray();
	}
	public T GetComponentInChildren<T>() where T : Component { var all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : null; }
	public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
		var list = new List<T>();
		CollectInChildren(this, includeInactive, list);
		return list.ToArray();
	}
	static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list) where T : Component {
		if (!includeInactive && !go.activeInHierarchy) return;
		foreach (var c in go.components) if (c is T) list.Add((T)c);
		foreach (var ch in go.tr.children) CollectInChildren(ch.go, includeInactive, list);
	}

	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

	public void SendMessage(string methodName, object value) { Engine.Message(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
	public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Message(this, methodName, value, true, options, 0); }
	public void SendMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, null, false, options, 0); }
	public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.Message(this, methodName, value, true, options, 1); }
	public void BroadcastMessage(string methodName, object parameter) { Engine.Message(this, methodName, parameter, true, SendMessageOptions.RequireReceiver, 2); }
	public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Message(this, methodName, parameter, true, options, 2); }
	public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, null, false, options, 2); }

	public static GameObject Find(string name) {
		foreach (var go in Engine.scene)
			if (Engine.Live(go) && PathMatches(go, name)) return go;
		return null;
	}
	static bool PathMatches(GameObject go, string path) {
		bool rooted = path.StartsWith("/");
		var parts = path.Trim('/').Split('/');
		var t = go.tr;
		for (int i = parts.Length - 1; i >= 0; i--) {
			if ((object)t == null || t.go.name != parts[i]) return false;
			t = t.parentT;
		}
		return !rooted || (object)t == null;
	}
	/// <summary>
	/// An undefined tag gives null here, and an empty array in FindGameObjectsWithTag; Unity throws
	/// for a tag that is not defined.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag) {
		foreach (var go in Engine.scene)
			if (go.tag == tag && Engine.Live(go)) return go;
		return null;
	}
	public static GameObject[] FindGameObjectsWithTag(string tag) {
		var list = new List<GameObject>();
		foreach (var go in Engine.scene)
			if (go.tag == tag && Engine.Live(go)) list.Add(go);
		return list.ToArray();
	}
	/// <summary>
	/// Every shape but the sphere gets a BoxCollider here, and the MeshFilter is left with no mesh;
	/// Unity gives a capsule a CapsuleCollider and a plane a MeshCollider, and assigns the shape's
	/// mesh.
	/// </summary>
	public static GameObject CreatePrimitive(PrimitiveType type) {
		var go = new GameObject(type.ToString());
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
		else go.AddComponent<BoxCollider>();
		return go;
	}
}

public class Component : Object {
	internal GameObject go;
	internal bool awoken, started, enabledCalled;

	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.tr; } }
	public string tag { get { return go.tag; } set { go.tag = value; } }

	public Renderer renderer { get { return go.renderer; } }
	public Collider collider { get { return go.collider; } }
	public AudioSource audio { get { return go.audio; } }
	public Rigidbody rigidbody { get { return go.rigidbody; } }
	public Camera camera { get { return go.camera; } }
	public Animation animation { get { return go.animation; } }
	public HingeJoint hingeJoint { get { return go.hingeJoint; } }

	public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
	public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
	public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
	public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

	public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
	public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
	public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
	public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
}

public class Behaviour : Component {
	bool enabledF = true;
	public bool enabled {
		get { return enabledF; }
		set {
			if (enabledF == value) return;
			enabledF = value;
			if (value) Engine.WakeAdded(this); else Engine.Disable(this);
		}
	}
}

public class MonoBehaviour : Behaviour {
	public static void print(object message) { Debug.Log(message); }
}

public class Transform : Component {
	internal Transform parentT;
	internal readonly List<Transform> children = new List<Transform>();
	internal Vector3 lp;
	internal Quaternion lr = new Quaternion(0, 0, 0, 1);
	internal Vector3 ls = new Vector3(1, 1, 1);

	internal Transform() { }

	// Setting the parent keeps the world position, rotation and scale, as in Unity 4.
	public Transform parent {
		get { return parentT; }
		set {
			if (ReferenceEquals(value, parentT)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if ((object)parentT != null) parentT.children.Remove(this);
			parentT = value;
			if ((object)value != null) value.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = (object)value != null ? value.lossyScale : new Vector3(1, 1, 1);
			ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			Engine.ActiveChanged(go, was);
		}
	}
	static float Div(float a, float b) { return b == 0 ? a : a / b; }

	public int childCount { get { return children.Count; } }
	public Transform GetChild(int index) { return children[index]; }
	public Transform Find(string name) {
		Transform t = this;
		foreach (var part in name.Split('/')) {
			Transform found = null;
			foreach (var ch in t.children) if (ch.go.name == part) { found = ch; break; }
			if ((object)found == null) return null;
			t = found;
		}
		return t;
	}
	public Transform FindChild(string name) { return Find(name); }
	public Transform root { get { var t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }

	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Vector3 position {
		get { return (object)parentT == null ? lp : parentT.TransformPoint(lp); }
		set { lp = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return (object)parentT == null ? lr : parentT.rotation * lr; }
		set { lr = (object)parentT == null ? value : QMath.Inv(parentT.rotation) * value; }
	}
	public Vector3 lossyScale {
		get {
			if ((object)parentT == null) return ls;
			var p = parentT.lossyScale;
			return new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z);
		}
	}
	public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

	public Vector3 TransformPoint(Vector3 p) {
		var r = lr * new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z);
		r = new Vector3(r.x + lp.x, r.y + lp.y, r.z + lp.z);
		return (object)parentT == null ? r : parentT.TransformPoint(r);
	}
	public Vector3 InverseTransformPoint(Vector3 p) {
		if ((object)parentT != null) p = parentT.InverseTransformPoint(p);
		var r = QMath.Inv(lr) * new Vector3(p.x - lp.x, p.y - lp.y, p.z - lp.z);
		return new Vector3(Div(r.x, ls.x), Div(r.y, ls.y), Div(r.z, ls.z));
	}

	public void Rotate(Vector3 axis, float angle) { lr = lr * QMath.AngleAxis(angle, axis); }
	public void Rotate(float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)); }
}

// Quaternion inverse and axis rotation, which the scene graph needs (Unity's formulas).
internal static class QMath {
	internal static Quaternion Inv(Quaternion q) {
		float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
		if (n == 0) return new Quaternion(0, 0, 0, 1);
		return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
	}
	internal static Quaternion AngleAxis(float angle, Vector3 axis) {
		float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
		if (len == 0) return new Quaternion(0, 0, 0, 1);
		float half = angle * (float)Math.PI / 360f, s = (float)Math.Sin(half) / len;
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
	}
}
}
