/*
 * Quits the application from its exit button, first closing the analytics session and restoring
 * the system sleep timeout.
 */
using UnityEngine;

public class MenuExit : Menu {
	// Use this for initialization
	protected override void init () {
		setButton("button-exit", onExit);
	}
	
	protected override void Update_This(){
	}
	
	void onExit(){
		FLURRY.close();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Application.Quit();
	}
}
