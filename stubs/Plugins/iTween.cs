// Stand-in for the iTween tween library: a small own replacement with only MoveTo, ScaleTo, RotateTo, FadeTo and Hash as the game calls them.
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One running tween, held as a component on the tweened object. It advances in Update by
/// Time.deltaTime; when done it sets the exact end value, sends "oncomplete" to
/// "oncompletetarget" (default: the tweened object) and destroys itself.
/// Keys read: position, scale, rotation (euler angles), alpha/amount, islocal, time, easetype/easeType
/// (linear, easeInCubic, easeInOutCubic; anything else eases out exponentially, iTween's
/// default), oncomplete, oncompletetarget.
/// </summary>
public class iTween : MonoBehaviour {

	enum Kind { Move, Scale, Rotate, Fade }

	Kind kind;
	Vector3 to;				// Fade: alpha in x
	bool isLocal;
	float time;
	string easeType;
	string onComplete;
	GameObject onCompleteTarget;

	bool started;
	bool stopped;
	float elapsed;
	Vector3 from;
	Material[] fadeMats;
	float[] fadeFrom;

	public static Hashtable Hash(params object[] args) {
		Hashtable res = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			res[args[i]] = args[i + 1];
		}
		return res;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		MoveTo(target, Hash("position", position, "time", time));
	}
	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Move, (Vector3) args["position"], args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) {
		Launch(target, Kind.Scale, scale, Hash("time", time));
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time) {
		Launch(target, Kind.Rotate, rotation, Hash("time", time));
	}

	public static void FadeTo(GameObject target, float alpha, float time) {
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}
	public static void FadeTo(GameObject target, Hashtable args) {
		object a = args.ContainsKey("alpha") ? args["alpha"] : args["amount"];
		Launch(target, Kind.Fade, new Vector3(Convert.ToSingle(a), 0, 0), args);
	}

	static float GetFloat(Hashtable args, string key, float def) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : def;
	}

	static void Launch(GameObject target, Kind kind, Vector3 to, Hashtable args) {
		if (target == null) return;
		bool isLocal = args.ContainsKey("islocal") && (bool) args["islocal"];
		float time = GetFloat(args, "time", 1.0f);

		// An identical running tween of the same kind is kept; any other of that kind is replaced.
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.stopped || old.kind != kind) continue;
			if (old.to == to && old.time == time && old.isLocal == isLocal) return;
			old.stopped = true;
			Destroy(old);
		}

		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.to = to;
		tw.isLocal = isLocal;
		tw.time = time;
		tw.easeType = (args["easetype"] ?? args["easeType"]) as string;
		tw.onComplete = args["oncomplete"] as string;
		tw.onCompleteTarget = args["oncompletetarget"] as GameObject;
		if (tw.onCompleteTarget == null) tw.onCompleteTarget = target;
	}

	float Ease(float t) {
		switch (easeType) {
		case "linear":			return t;
		case "easeInCubic":		return t * t * t;
		case "easeInOutCubic":	return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(2 - 2 * t, 3) / 2;
		default:				return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		}
	}

	Vector3 GetValue() {
		switch (kind) {
		case Kind.Move:		return isLocal ? transform.localPosition : transform.position;
		case Kind.Scale:	return transform.localScale;
		case Kind.Rotate:	return (isLocal ? transform.localRotation : transform.rotation).eulerAngles;
		}
		return Vector3.zero;
	}

	// Angle from a to b the short way round, as a fraction e of the turn.
	static float LerpAngle(float a, float b, float e) {
		float d = (b - a) % 360;
		if (d > 180) d -= 360;
		if (d < -180) d += 360;
		return a + d * e;
	}

	// e is the eased fraction; 1 sets the exact end value.
	void SetValue(float e) {
		bool end = e == 1;
		switch (kind) {
		case Kind.Move:
			Vector3 p = end ? to : from + (to - from) * e;
			if (isLocal) transform.localPosition = p; else transform.position = p;
			break;
		case Kind.Scale:
			transform.localScale = end ? to : from + (to - from) * e;
			break;
		case Kind.Rotate:
			Quaternion q = new Quaternion();
			q.eulerAngles = end ? to : new Vector3(LerpAngle(from.x, to.x, e), LerpAngle(from.y, to.y, e), LerpAngle(from.z, to.z, e));
			if (isLocal) transform.localRotation = q; else transform.rotation = q;
			break;
		case Kind.Fade:
			for (int i = 0; i < fadeMats.Length; i++) {
				Color c = fadeMats[i].color;
				c.a = end ? to.x : fadeFrom[i] + (to.x - fadeFrom[i]) * e;
				fadeMats[i].color = c;
			}
			break;
		}
	}

	void Update() {
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (!started) {
			// Start values are taken on the tween's first frame.
			started = true;
			from = GetValue();
			if (kind == Kind.Fade) {
				// Renderers with no material are left out.
				ArrayList mats = new ArrayList();
				foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
					if (r.material != null) mats.Add(r.material);
				}
				fadeMats = (Material[]) mats.ToArray(typeof(Material));
				fadeFrom = new float[fadeMats.Length];
				for (int i = 0; i < fadeMats.Length; i++) fadeFrom[i] = fadeMats[i].color.a;
			}
		}
		float t = time > 0 ? elapsed / time : 1;
		if (t < 1) {
			SetValue(Ease(t));
			return;
		}
		SetValue(1);
		stopped = true;
		if (onComplete != null && onCompleteTarget != null) {
			onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}
}
