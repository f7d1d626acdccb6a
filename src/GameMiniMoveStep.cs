/*
 * Looks up the named objects' ObjectMoveStep components at start. On each unfrozen frame it checks
 * whether every one reports onBase; the first time they all do, it sends messageOnComplete and
 * plays the completion audio.
 */
using UnityEngine;

public class GameMiniMoveStep : ObjBase {
	public string messageOnComplete;
	public AudioClip audioOnComplete;

	public string[] itemsNames;
	
	private ObjectMoveStep[] items;
	
	/// <summary>
	/// Latches so the message and audio fire only once.
	/// </summary>
	private bool complete = false;
	
	// Use this for initialization
	void Start () {
		items = new ObjectMoveStep[itemsNames.Length];
		for(int i=0; i<items.Length; i++) {
			items[i] = GameObject.Find(itemsNames[i]).GetComponent<ObjectMoveStep>();
		}
	}
	
	private bool isComplete() {
		bool result = true;
		for(int i=0; i<items.Length; i++) {
			if(!items[i].onBase()) {
				result = false;
			}
		}
		return result;
	}
	
	// Update is called once per frame
	void Update () {
		if(!frozen && !complete && isComplete()) {
			complete = true;
			SendMessage(messageOnComplete);
			playAudio(audioOnComplete);
		}
	}
}
