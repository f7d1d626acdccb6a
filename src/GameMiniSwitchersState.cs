/*
 * Finds the named switchers at start and, once every one reports the state number completeState,
 * sends the completion message and plays the audio a single time.
 */
using UnityEngine;

public class GameMiniSwitchersState : ObjBase {

	public string onCompleteMessage;
	public AudioClip onCompleteAudio;	
	public string[] itemsNames;
	public int completeState;

	ObjectSwitcher[] items;
	bool complete;

	// Use this for initialization
	void Start () {
		items = new ObjectSwitcher[itemsNames.Length];
		for (int i = 0; i < items.Length; i++) {
			items [i] = GameObject.Find (itemsNames [i]).GetComponent<ObjectSwitcher> ();
		}
	}
	/// <summary>
	/// With an empty itemsNames list, the loop has nothing to check, so this returns true on the
	/// first frame.
	/// </summary>
	bool Complete () {
		foreach (var item in items)
		{
			if ( item.GetCurrentN () != completeState ) {
				return false;
			}
		}

		return true;
	}	

	// Update is called once per frame
	void Update () {
		if (!complete && Complete ()) {
			complete = true;
			SendMessage (onCompleteMessage);
			playAudio (onCompleteAudio);
		}
	}
}
