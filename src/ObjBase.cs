/*
 * Base component for the game's objects, plus static helpers. It routes string messages through a
 * single ROOT object made on first use. It plays clips through a lazily added AudioSource,
 * skipping a clip name already started in the last quarter second. It also searches child
 * hierarchies by name and keeps a nested freeze counter pushed down to child components. Other
 * helpers set alpha and sprite redraws down the hierarchy, group integer digits, and delete
 * objects with their meshes at once. The audio record and ROOT are static, so every ObjBase shares
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One played clip and the Time.time it started, kept so the same clip name is not restarted within
/// 0.25 s.
/// </summary>
internal class AudioData {
	public AudioClip clip;
	public float startTime;
}

public class ObjBase : MonoBehaviour {
	public static GameObject ROOT;	
	public static bool mute = false;
	//--------------------------------------
	private bool	free;		// Can be deleted
	/// <summary>
	/// Number of freeze calls not yet matched by unfreeze; frozen reads true while it is above
	/// zero.
	/// </summary>
	private int 	frostCount;
	/// <summary>
	/// Shared by all instances, and null when no clip started within the last 0.25 s, because
	/// CheckAudioList prunes it.
	/// </summary>
	private static AudioData[] audioList = null;
	//--------------------------------------
	public static void initROOT() {
		if(ROOT == null) {
			ROOT = new GameObject("ROOT");
			ROOT.AddComponent<ROOT>();
		}
	}
	//--------------------------------------
	public static void SendMessageDown(string message) {
		// Null or empty messages are dropped before ROOT is ever created.
		if(message != null && message.Length > 0) {
			if(ROOT == null)
				ObjBase.initROOT();
			ROOT root = ROOT.GetComponent<ROOT>();
			root.SendMessageDown(message);
		}
	}
	//--------------------------------------
	public static void SendMessageUp(string message) {
		if(message != null && message.Length > 0) {
			if(ROOT == null)
				ObjBase.initROOT();
			ROOT root = ROOT.GetComponent<ROOT>();
			root.MessageManager(message);
		}
	}
	//--------------------------------------
	private static void CheckAudioList() {
		// Keeps only entries started no more than 0.25 s ago and replaces the array, setting it to
		// null when none remain.
		if(audioList != null) {
			ArrayList arrList = new ArrayList();
			foreach(AudioData obj in audioList)
				if(Time.time - obj.startTime <= 0.25f)				
					arrList.Add(obj);
			if(arrList.Count > 0) {
				audioList = new AudioData[arrList.Count];
				for(int i = 0; i < arrList.Count; i++)
					audioList[i] = (AudioData)arrList[i];
			} else
				audioList = null;
		}
	}
	//--------------------------------------
	private static bool HasAudio(AudioClip clip) {
		CheckAudioList();
		
		if(audioList == null || clip == null)
			return false;
		
		// Clips are matched by name, so two clip objects sharing a name count as the same sound.
		foreach(AudioData data in audioList)
			if(data.clip != null && data.clip.name == clip.name)
				return true;
		return false;
	}
	//--------------------------------------
	private static void AddAudio(AudioClip clip) {
		AudioData playedClip = new AudioData{clip = clip, startTime = Time.time};
		if(audioList == null)
			audioList = new AudioData[1]{	playedClip	};
		else {
			// The array grows by one copy per played clip, and CheckAudioList shrinks it again on
			// the next lookup.
			AudioData[] arrData	= new AudioData[audioList.Length + 1];
			audioList.CopyTo(arrData, 0);
			arrData[arrData.Length - 1] = playedClip;
			audioList = arrData;
		}
	}
	//-------------------------
	private bool isFree() {
		return free;
	}
	//------------------------------
	protected void flip() {
		flip(gameObject);
	}
	//------------------------------
	protected void flip(GameObject obj) {
		// Rotate works in local space, so the half turn about up combined with the negated z scale
		// leaves z pointing as before; the net change is a mirror in local x.
		obj.transform.Rotate (Vector3.up, 180);
		Vector3 scale = obj.transform.localScale;
		obj.transform.localScale = new Vector3(scale.x, scale.y, -scale.z);
	}
	//------------------------------
	protected void playAudio(string clipName) {
		AudioClip clip = Resources.Load(clipName) as AudioClip;
		if(clip != null)
			playAudio(clip);
	}
	//------------------------------
	//---- play audio method		::AUDIO
	protected void playAudio(AudioClip clip)
	{
		if (clip != null && mute == false) {
			// The AudioSource is added on the first clip this object plays.
			if (audio == null) {
				gameObject.AddComponent<AudioSource> ();
				audio.playOnAwake = false;// setted to true by default
			}
			audio.clip = clip;
			playAudio ();
		}
	}
	//------------------------------
	//---- play audio method, uses audio.clip		::AUDIO
	public void playAudio()
	{
		// A clip whose name started in the last 0.25 s is skipped, and only clips that play are
		// recorded. Doppler off, linear rolloff and a huge max distance keep the volume from
		// changing with position.
		if(audio != null && !mute && !HasAudio(audio.clip)) {
			AddAudio(audio.clip);
			
			audio.dopplerLevel = 0;
			audio.rolloffMode = AudioRolloffMode.Linear;
			audio.maxDistance = 10000000000;
			audio.playOnAwake = false;
			audio.Play ();
		}
	}
	//------------------------------
	public void SendMessage(string message) {
		// Unlike the static SendMessageUp, this calls MessageManager on this object and its
		// ancestors, and no receiver is required.
		if(message != null && message.Length > 0)
			SendMessageUpwards("MessageManager", message, 
                                    SendMessageOptions.DontRequireReceiver);
	}
	//-------------------------------
	public GameObject[] findWithNameDeepSet(string findName) {
		return findWithNameDeepSet (gameObject, findName);
	}
	//-----------------------------------------
	public static GameObject[] findWithNameDeepSet(GameObject objParent, string findName) {
		GameObject[] gameObjSet = null;
		ArrayList resultList = findWithNameDeepArray (objParent, findName);
		if(resultList != null && resultList.Count > 0) {
			gameObjSet = new GameObject[resultList.Count];
			for(int i = 0; i < resultList.Count; i++)
				gameObjSet[i] = (GameObject)resultList[i];
		}
		return gameObjSet;
	}
	//-----------------------------------------
	private static ArrayList findWithNameDeepArray(GameObject objParent, string findName) {
		ArrayList nameList = new ArrayList();
		if(objParent != null) {
			for (int i = 0; i < objParent.transform.childCount; i++){
				GameObject curChild = objParent.transform.GetChild(i).gameObject;
				// A matching child is collected without searching below it; other children are
				// searched depth first, in child order.
				if(curChild.name == findName) {
					nameList.Add (curChild);
				} else {
					ArrayList innerChilds = findWithNameDeepArray(curChild, findName);
					if(innerChilds != null && innerChilds.Count > 0) {
						for(int j = 0; j < innerChilds.Count; j++)
							nameList.Add(innerChilds[j]);
					}
				}
			}
		}
		return nameList;
	}
	//-------------------------------
	public GameObject findWithNameDeep(string findName) {
		return findWithNameDeep (gameObject, findName);
	}
	//-----------------------------------------
	public static GameObject findWithNameDeep(GameObject objParent, string findName) {
		GameObject result = null;
		
		if (objParent != null) {
			// Searches depth first in child order and stops at the first match; a match's own
			// children are not searched.
			for (int i = 0; i<objParent.transform.childCount && result == null; i++) {
				GameObject curChild = objParent.transform.GetChild(i).gameObject;
				if(curChild.name == findName) {
					result = curChild;
				} else {
					result = findWithNameDeep(curChild, findName);
				}
			}
		}
		
		return result;
	}
	//-------------------------------
	protected GameObject findWithName(string findName) {
		GameObject gameObj = null;
			// Only direct children are checked and the loop does not stop early, so the last child
			// with the name wins.
			for(int i = 0; i < transform.childCount; i++){
				GameObject curChild = transform.GetChild(i).gameObject;
				if(curChild.name == findName) {
					gameObj = curChild;
				}
			}
		
		return gameObj;
	}
	//-------------------------------
	//--------------------------------------
	protected virtual void OnPause(bool pause) { }
	//--------------------------------------
	protected virtual void CatchMessage(string message) { }
	//--------------------------------------
	public void freeze() {
		// Freeze and unfreeze pass down through children that carry ObjBase components; a child
		// without one ends the walk for its subtree. Calls nest, so two freezes need two
		// unfreezes.
		frostCount++;
		if(transform.childCount > 0) {
			for(int i = 0; i < transform.childCount; i++) {
				ObjBase[] childObjs = transform.GetChild(i).gameObject.GetComponents<ObjBase>();
				if(childObjs != null && childObjs.Length > 0)
					foreach(ObjBase childObj in childObjs)
						childObj.freeze();
			}
		}
	}
	//--------------------------------------
	public void unfreeze() {
		// The counter never drops below zero, so extra unfreeze calls change nothing.
		frostCount = Mathf.Max(0, frostCount - 1);
		if(transform.childCount > 0) {
			for(int i = 0; i < transform.childCount; i++) {
				ObjBase[] childObjs = transform.GetChild(i).gameObject.GetComponents<ObjBase>();
				if(childObjs != null && childObjs.Length > 0)
					foreach(ObjBase childObj in childObjs)
						childObj.unfreeze();
			}
		}
	}
	//--------------------------------------
	public bool frozen {
		// Assigning either true or false calls freeze once.
		set {
			freeze();
		}
		get {
			if(frostCount > 0)
				return true;
			return false;
		}
	}
	//--------------------------------------
	public static Hashtable Hash(params object[] args) {
		// Arguments are read as key, value pairs, so Hash("a", 1, "b", 2) gives two entries. An
		// odd count logs an error and returns null, and a repeated key makes Hashtable.Add throw.
		Hashtable hashTable = new Hashtable(args.Length/2);
		if (args.Length % 2 != 0) {
			//error
			Debug.LogError("Error: Hash requires an even number of arguments!");	
			return null;
		} else {
			for (int i = 0; i < args.Length-1; i+=2)
				hashTable.Add(args[i], args[i+1]);		
		}
		return hashTable;
	}
	//--------------------------------------
	private static string invertString(string str) {
		string res = string.Empty;
		for(int i = 0; i < str.Length; i ++)
			res += str[str.Length - i - 1];
		return res;
	}
	//--------------------------------------
	public static string intToString(int n) {
		string s = null;
		string digits = n.ToString();
		digits = invertString(digits);
		for(int i = 0; i < digits.Length; i ++) {
			// i - floor(i / 3) * 3 is i mod 3, so a space goes before every third reversed digit:
			// 1234567 reverses to 7654321, becomes 765 432 1, and reverses back to 1 234 567.
			if(i > 0 && i - Mathf.FloorToInt(i / 3) * 3 == 0)
				s += " ";
			s += digits[i];
		}
		s = invertString(s);
		return s;
	}
	//----------------------------------------------------
	public bool PointInRange(Vector3 pos) {
		BoxCollider col = GetComponent<BoxCollider>();
		if(col != null) {
			// With a BoxCollider, only x and y are tested, against half the collider size around
			// position plus center; rotation and scale are not applied.
			Vector3 point = transform.position + col.center;
			if(Mathf.Abs(pos.x - point.x ) <= col.size.x / 2)
				if(Mathf.Abs(pos.y - point.y ) <= col.size.y / 2)
					return true;
			return false;
		} else {
			// Without a BoxCollider, a ray from the main camera through the point's screen
			// position must hit this object first.
			Ray cameraRay = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(pos));
			RaycastHit touchHit;
			Physics.Raycast(cameraRay, out touchHit);
			if(touchHit.collider != null && touchHit.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
				return true;
		}
		return false;
	}
	
	
	public static void SetAlpha(GameObject obj, float a) {
		if(obj != null) {
			// Tints this object's material alpha if it has one, then recurses into every child
			// whether or not it did.
			if(obj.renderer != null && obj.renderer.material != null) {
				Color c = obj.renderer.material.color;
				c.a = a;
				obj.renderer.material.color = c;
			}
			if(obj.transform.childCount > 0) {
				for(int i = 0; i < obj.transform.childCount; i++) {
					SetAlpha(obj.transform.GetChild(i).gameObject, a);
				}
			}
		}
	}
	
	/// <summary>
	/// sets alpha, 0 - full transparent, 1 - full non transparent
	/// </summary>
	/// <param name="a">from 0.0 to 1.0</param>
	public void SetAlpha(float a) 
	{
		SetAlpha (gameObject, a);
	}
	//----------------------------
	public void RedrawSprite() {
		RedrawSprite (gameObject);
	}
	//----------------------------
	public void RedrawSprite(GameObject obj) {
		// SpriteTextureMap2D takes precedence, and Sprite2D is redrawn only when it is absent;
		// children are walked either way.
		SpriteTextureMap2D st = obj.GetComponent<SpriteTextureMap2D>();
		if(st != null)
			st.Redraw();
		else {
			Sprite2D s = obj.GetComponent<Sprite2D>();
			if(s != null)
				s.Redraw();
		}
		if(obj.transform.childCount > 0) {
			for(int i = 0; i < obj.transform.childCount; i++)
				RedrawSprite(obj.transform.GetChild(i).gameObject);
		}
	}
	//----------------------------
	public void delete() {
		Delete (gameObject);
	}
	//----------------------------
	private static void deleteObj(GameObject gameObj) {
		// From the last child down: each deleted child leaves its parent at once.
		for(int i = gameObj.transform.childCount - 1; i >= 0; i--) {
			GameObject child = gameObj.transform.GetChild(i).gameObject;
			deleteObj(child);
		}
		// Children are already gone here; the mesh and shared mesh are cleared and destroyed
		// immediately along with the object, not at frame end.
		MeshFilter meshFilter = gameObj.GetComponent<MeshFilter>();
		if(meshFilter != null) {
			if(meshFilter.mesh != null) {
				meshFilter.mesh.Clear ();
				DestroyImmediate(meshFilter.mesh);
			}
			if(meshFilter.sharedMesh != null) {
				meshFilter.sharedMesh.Clear ();
				DestroyImmediate (meshFilter.sharedMesh);
			}
		}
		DestroyImmediate(gameObj);
		if(meshFilter != null)
			DestroyImmediate(meshFilter);
	}
	//----------------------------
	public static void Delete(GameObject obj) {
		if( obj != null )
			deleteObj(obj);
	}
	//----------------------------
	protected void Delete() {
		Delete (gameObject);
	}
	
	//----------------------------
	//----------------------------
	//----------------------------
}
