// Stand-in for the Unity engine: Camera (orthographic screen/world conversions), colliders and Physics.Raycast picking.
using System;

namespace UnityEngine {

public class Camera : Behaviour {
	public bool orthographic;
	public float orthographicSize = 5f;
	public float nearClipPlane = 0.3f;

	// The first enabled camera of an active object tagged MainCamera.
	public static Camera main {
		get {
			foreach (var go in Engine.scene) {
				if (go.tag != "MainCamera" || !Engine.Live(go)) continue;
				var cam = go.GetComponent<Camera>();
				if ((object)cam != null && cam.enabled) return cam;
			}
			return null;
		}
	}

	// Orthographic: the screen's height spans 2 * orthographicSize world units; z is the distance along the view.
	public Vector3 ScreenToWorldPoint(Vector3 position) {
		// The orthographic field is never read. Both conversions and ScreenPointToRay always use
		// the orthographic mapping, so the ray always runs along transform.forward. Unity projects
		// through the perspective frustum when orthographic is false.
		float h2 = Screen.height / 2f;
		var local = new Vector3((position.x - Screen.width / 2f) / h2 * orthographicSize, (position.y - h2) / h2 * orthographicSize, position.z);
		var d = transform.rotation * local;
		var p = transform.position;
		return new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
	}
	public Vector3 WorldToScreenPoint(Vector3 position) {
		float h2 = Screen.height / 2f;
		var p = transform.position;
		var local = QMath.Inv(transform.rotation) * new Vector3(position.x - p.x, position.y - p.y, position.z - p.z);
		return new Vector3(local.x / orthographicSize * h2 + Screen.width / 2f, local.y / orthographicSize * h2 + h2, local.z);
	}
	public Ray ScreenPointToRay(Vector3 position) {
		return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
	}
}

public struct Ray {
	Vector3 o, d;
	public Ray(Vector3 origin, Vector3 direction) {
		o = origin;
		float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
		d = len > 0 ? new Vector3(direction.x / len, direction.y / len, direction.z / len) : direction;
	}
	public Vector3 origin { get { return o; } }
	public Vector3 direction { get { return d; } }
}

public struct RaycastHit {
	internal Collider col;
	public Collider collider { get { return col; } }
}

/// <summary>
/// Subclasses that do not override Hit are never struck by Physics.Raycast, and the stub has no
/// layer mask or trigger options. Unity raycasts every collider shape.
/// </summary>
public class Collider : Component {
	public bool enabled = true;
	public PhysicMaterial material { get; set; }
	// Distance along the ray to where it enters the collider; a ray that starts inside does not hit, as in Unity.
	internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
	internal Vector3 WorldCenter(Vector3 center, out Vector3 scale) {
		scale = transform.lossyScale;
		var p = transform.position;
		return new Vector3(p.x + center.x * scale.x, p.y + center.y * scale.y, p.z + center.z * scale.z);
	}
}

public class BoxCollider : Collider {
	public Vector3 center = new Vector3(0, 0, 0);
	public Vector3 size = new Vector3(1, 1, 1);
	// As Unity: a box added to an object fits the bounds of the mesh it holds then; with no mesh it stays 1x1x1.
	internal void FitToMesh() {
		var filter = GetComponent<MeshFilter>();
		var verts = filter != null && filter.sharedMesh != null ? filter.sharedMesh.vertices : new Vector3[0];
		if (verts.Length == 0) return;
		Vector3 min = verts[0], max = verts[0];
		foreach (var v in verts) {
			min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
			max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
		}
		center = (min + max) * 0.5f;
		size = max - min;
	}
	internal override bool Hit(Ray ray, out float distance) {
		Vector3 s;
		var c = WorldCenter(center, out s);
		float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
		float[] mid = { c.x, c.y, c.z }, half = { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2 };
		float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
		distance = 0;
		for (int i = 0; i < 3; i++) {
			float lo = mid[i] - half[i], hi = mid[i] + half[i];
			if (Math.Abs(d[i]) < 1e-9f) {
				if (o[i] < lo || o[i] > hi) return false;
				continue;
			}
			float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
			if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
			tmin = Math.Max(tmin, t1);
			tmax = Math.Min(tmax, t2);
			if (tmin > tmax) return false;
		}
		if (tmin < 0) return false;
		distance = tmin;
		return true;
	}
}

public class SphereCollider : Collider {
	public Vector3 center = new Vector3(0, 0, 0);
	public float radius = 0.5f;
	internal override bool Hit(Ray ray, out float distance) {
		Vector3 s;
		var c = WorldCenter(center, out s);
		float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		Vector3 o = ray.origin, d = ray.direction;
		float mx = o.x - c.x, my = o.y - c.y, mz = o.z - c.z;
		float b = mx * d.x + my * d.y + mz * d.z, cc = mx * mx + my * my + mz * mz - r * r;
		distance = 0;
		float disc = b * b - cc;
		if (cc < 0 || disc < 0) return false;
		float t = -b - (float)Math.Sqrt(disc);
		if (t < 0) return false;
		distance = t;
		return true;
	}
}

public sealed class Physics {
	public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
	// Nearest hit among the enabled Box and Sphere colliders of active scene objects.
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
		hitInfo = new RaycastHit();
		float best = distance;
		bool found = false;
		foreach (var go in Engine.scene) {
			if (!Engine.Live(go)) continue;
			foreach (var c in go.components) {
				var col = c as Collider;
				float t;
				if ((object)col == null || !col.enabled || !col.Hit(ray, out t) || t > best || (found && t == best)) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { col = col };
			}
		}
		return found;
	}
}
}
