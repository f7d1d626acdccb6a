/*
 * Collects every ObjectRotorTap and FontContainer on this object and on all its descendants at
 * start, then checks them each frame. Once every font reports Ready, the fonts are hidden. Later,
 * when no rotor reports isRotated, the fonts are shown again, the configured message is sent and
 * the completion audio plays. The ready and complete flags make each of these two steps happen at
 * most once.
 */
using System.Collections;
using UnityEngine;

public class GameMiniPuzzleRotors : ObjBase {

	public string messageOnComplete;
	public AudioClip audioOnComplete;

	ObjectRotorTap[] items;
	FontContainer[] fonts;
	bool ready;
	bool complete;

	// Use this for initialization
	void Start () {
		// The list holds this object first, then its descendants depth-first, so components on the
		// root object are found too.
		var allchilds = getChilds ( gameObject );

		var items = new ArrayList ();
		var fonts = new ArrayList ();

		if (allchilds != null && allchilds.Count > 0) {
			for (int i = 0; i < allchilds.Count; i++) {
				GameObject obj = (GameObject)allchilds [i];

				FontContainer font = obj.GetComponent<FontContainer> ();
				ObjectRotorTap item = obj.GetComponent<ObjectRotorTap> ();

				if (font != null) {
					fonts.Add (font);
				}
				if (item != null) {
					items.Add (item);
				}
			}
		}

		// If no rotors are found, items stays null and Update never acts.
		if (items.Count > 0) {
			this.items = new ObjectRotorTap[items.Count];
			for (int i = 0; i < items.Count; i++) {
				this.items[i]  = (ObjectRotorTap)items [i];
			}
		}
		if (fonts.Count > 0) {
			this.fonts = new FontContainer[fonts.Count];
			for (int i = 0; i < fonts.Count; i++) {
				this.fonts[i]  = (FontContainer)fonts [i];
			}
		}
	}


	private ArrayList getChilds(GameObject obj)
	{
		if (obj == null)
			return null;

		ArrayList ret = new ArrayList ();
		ret.Add (obj);

		if (obj.transform.childCount > 0)
		{
			for ( int i = 0; i < obj.transform.childCount; i++ )
			{
				var childs = getChilds(obj.transform.GetChild( i ).gameObject);
				if (childs != null)
				{
					for ( int ci = 0; ci < childs.Count; ci++ )
					{
						ret.Add(childs[ci]);
					}
				}
			}
		}
		return ret;
	}
	bool Ready() {
		if (fonts != null) {
			for (int i = 0; i < fonts.Length; i++) {
				if (!fonts [i].Ready ()) {
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// True only when no rotor is still rotated; it needs items to be non-null, which Update checks
	/// before calling it.
	/// </summary>
	bool Complete () {
		for (int i = 0; i < items.Length; i++) {
			if (items [i].isRotated ()) {
				return false;
			}
		}

		return true;
	}
	void enableFonts(bool enable) {
		if (fonts != null) {
			for (int i = 0; i < fonts.Length; i++) {
				fonts [i].gameObject.SetActive (enable);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if (items != null) {
			if (!ready && Ready ()) {
				ready = true;
				enableFonts (false);
			}
			// This check comes after the readiness step, so the puzzle cannot complete before the
			// fonts have been hidden.
			if (ready && !complete && Complete ()) {
				complete = true;
				enableFonts (true);
				SendMessage (messageOnComplete);
				playAudio (audioOnComplete);
			}
		}
	}
}
