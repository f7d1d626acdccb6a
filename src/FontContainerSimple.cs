/*
 * Releases its character once, on a tap or on messageToStart, then deletes itself once any playing
 * sound has ended. The collider stays off until a character is attached.
 */
using UnityEngine;

public class FontContainerSimple : FontContainer {

	public string messageToStart;

	private bool	toKill = false;



	protected override void onStart(){
		if (fontItem == null && collider != null) {
			collider.enabled = false;
		}
	}
	protected override void onAttachChar(){
		if (collider != null) {
			collider.enabled = true;
		}
	}

	protected override void Update_This(){
		if (toKill == true) {
			if (audio == null || ! audio.isPlaying) {
				delete();
			}
		}
	}
	protected override void onTapAction(){
		if (toKill == false) {
			toKill = true;
			releaseChar();
		}
	}
	protected override void CatchMessage(string message){
		// Unlike a tap, the message path also forwards onTapMessage.
		if (message.Length > 0 && message == messageToStart && toKill == false) {
			toKill = true;
			SendMessage(onTapMessage);
			releaseChar();
		}
	}
}
