/*
 * Sends gameplay analytics through FlurryAndroid, either right away or through a queue that a
 * FLURRY component drains one event every five seconds. The queue and the component that drains it
 * are reached through static fields, so all callers share one queue. bufferEvent creates the
 * draining component on first use, and Update sends events from the front of the queue. close
 * flushes whatever is left before it ends the session, so events queued before close still reach
 * that session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FLURRY : MonoBehaviour {

	private struct BufferEvent {

		public	string eventName;
		public	Dictionary<string, string>	eventValue;

	}

	/// <summary>
	/// Holds boxed BufferEvent structs in insertion order, and is null whenever nothing is queued.
	/// </summary>
	private static ArrayList	bufferEventList;
	private static FLURRY	bufferListener;
	/// <summary>
	/// Time at which the current five-second wait started; -1 means no wait is running.
	/// </summary>
	private float lastSendTime = -1.0f;
	
	/// <summary>
	/// Because this is static, GameStart is logged only on the first open call of the process, even
	/// when sessions are opened again.
	/// </summary>
	static bool firstStart = true;
	public static void open() {

		FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY", false, false);
		
		if (firstStart) FlurryAndroid.logEvent ("GameStart", true);
		firstStart = false;
	}

	public static void levelFailed(string scene_id) {

		PUBLIC.OutDebug("FLURRY.levelFailed: scene_id="+scene_id);
		
		Dictionary<string, string> articleParams = new Dictionary<string, string>();
		articleParams.Add("scene", scene_id);
		
		FlurryAndroid.logEvent ("Fail", articleParams);
	}
	
	public static void levelComplete(RecordResult result, int score) {
		PUBLIC.OutDebug("FLURRY.levelComplete: result="+result.ToString());
		
		// Rounds the time to fives per fifty: for example, a time of 137 gives 137/50 = 2.74,
		// which rounds to 3 and is logged as 15.
		int t = (int)(5.0f * Mathf.Round(result.time/50.0f));
		// score/10 is integer division done before the cast, so 1234 becomes 123 and then 1230.
		int s = Mathf.RoundToInt((float)(score/10))*10;
		// Scores below 10, negatives included, are logged unchanged: for example, 7 would
		// otherwise round down to 0.
		if(score<10)	s = score;

		Dictionary<string, string> articleParams = new Dictionary<string, string>();
		articleParams.Add("scene", result.scene_id);
		articleParams.Add("time", t.ToString());
		articleParams.Add("steps", result.steps.ToString());
		articleParams.Add("stars", result.stars.ToString());
		articleParams.Add("score", s.ToString());
		
		FlurryAndroid.logEvent ("Scene Complete", articleParams);
		// The same parameters go out twice, once under a shared event name and once under the
		// scene id, so each scene also gets an event of its own.
		FlurryAndroid.logEvent (result.scene_id, articleParams);
	}
	
	public static void levelTime(string scene_id, float time, int steps, int stars) {
		
		int t = (int)(5.0f * Mathf.Round(time/50.0f));
		
		Dictionary<string, string> articleParams = new Dictionary<string, string>();
		articleParams.Add("time", t.ToString());
		articleParams.Add("steps", steps.ToString());
		articleParams.Add("stars", stars.ToString());
		
		FlurryAndroid.logEvent ("Scene Time: "+scene_id, articleParams);
		
		PUBLIC.OutDebug("FLURRY.levelTime: scene_id="+scene_id+", time="+t.ToString());
	}

	public static void onBuyEvent() {
		
		Dictionary<string, string> articleParams = new Dictionary<string, string>();
		articleParams.Add("id", SystemInfo.deviceUniqueIdentifier);
		
		FlurryAndroid.logEvent ("BUY success", articleParams);
	}
	
	public static void bufferEvent(string eventName, Dictionary<string, string> dict) {
		
		// Update needs an instance, so a component is added to ObjBase.ROOT once and then reused.
		if(bufferListener==null) {
			ObjBase.initROOT();
			bufferListener = ObjBase.ROOT.AddComponent<FLURRY>();
		}

		if(bufferEventList==null)
		{
			bufferEventList = new ArrayList();
		}
		
		BufferEvent e = new BufferEvent();
		e.eventName = eventName;
		e.eventValue = dict;
		
		bufferEventList.Add(e); 
	}

	public static void bufferEvent(string eventName, string eventValue) {
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("value", eventValue);
		bufferEvent(eventName, dict);
	}
	
	/// <summary>
	/// Sends every queued event at once, in queue order, ignoring the five-second pacing.
	/// </summary>
	static void sendBufferEvents()
	{
		if(bufferEventList!=null)
		{
			for(int i = 0; i < bufferEventList.Count; i++)
			{
				BufferEvent e = (BufferEvent)bufferEventList[i];
				sendEvent(e.eventName, e.eventValue);
				PUBLIC.OutDebug("FLURRY sendBufferEvents: name="+e.eventName);
			}
			bufferEventList.Clear();
		}
		// Nulling the list makes Update stop until bufferEvent makes a new one, which waits a full 5
		// seconds again.
		bufferEventList = null;
		// Resets the instance timer so that a later queue starts a fresh wait.
		if(bufferListener!=null)	bufferListener.lastSendTime = -1.0f;
	}
	
	public static void sendEvent(string eventName, Dictionary<string, string> eventValue) {
			
		FlurryAndroid.logEvent (eventName, eventValue);
	}
	
	public static void sendEvent(string eventName, string eventValue) {
		
		PUBLIC.OutDebug("f-f-f-f-f-f FLURRY.sendEvent: "+eventName+": "+eventValue);
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("value", eventValue);
		FlurryAndroid.logEvent (eventName, dict);
	}
	
	public static void close() {
		
		// The queue is flushed before onEndSession so that queued events still belong to the
		// session.
		sendBufferEvents();
		
		FlurryAndroid.onEndSession ();
	}

	void Update () {
		
		if(bufferEventList!=null && bufferEventList.Count>0)
		{
			// The first frame that sees a pending event only starts the wait and sends nothing.
			if(lastSendTime<0.0f)	lastSendTime = Time.time;
			
			// For example, with an event queued at t = 10, the first send happens on the first
			// frame after t = 15 and the next one after about t = 20.
			if(Time.time-lastSendTime>5.0f)
			{
				if(bufferEventList[0]!=null)
				{
					BufferEvent e = (BufferEvent)bufferEventList[0];
					sendEvent(e.eventName, e.eventValue);
				}
				bufferEventList.RemoveAt(0);
				
				// When the queue empties it is dropped so Update idles; otherwise the timer
				// restarts, and the next send waits another five seconds.
				if(bufferEventList.Count<1)
				{
					bufferEventList = null;
					lastSendTime = -1.0f;
				}
				else	lastSendTime = Time.time;
			}
		}
	}
}
