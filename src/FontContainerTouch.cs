/*
 * Releases its character on every tap or whenever messageToRelease arrives.
 */
using UnityEngine;

public class FontContainerTouch : FontContainer {

	public string messageToRelease;

	protected override void onTapAction(){
		releaseChar ();
	}
	protected override void CatchMessage(string message){
		if (message != null && message.Length > 0 && message == messageToRelease) {
			releaseChar ();
		}
	}
}
