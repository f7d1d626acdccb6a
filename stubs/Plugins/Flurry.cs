// Stand-in for the Flurry Android analytics plugin: writes each session start/end and event to Debug.Log and keeps the lines.
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid {
	/// <summary>Every line written, e.g. "Flurry: event Fail {scene=s1}".</summary>
	public static List<string> log = new List<string>();

	static void Write(string line) {
		log.Add(line);
		Debug.Log(line);
	}

	public static void onStartSession(string apiKey, bool a, bool b) { Write("Flurry: session start"); }
	public static void onEndSession() { Write("Flurry: session end"); }
	public static void logEvent(string eventName, bool isTimed) { Write("Flurry: event " + eventName + (isTimed ? " (timed)" : "")); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters) {
		Write("Flurry: event " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray()) + "}");
	}
}
