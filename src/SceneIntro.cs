/*
 * Shows a sequence of pages for an intro, prologue or epilogue. It advances on "button-next" and,
 * after the last page, fades out to the next screen.
 */
using UnityEngine;

public class SceneIntro : Scene {
	public enum MODE { INTRO, PROLOGUE, EPILOGUE};
	public MODE mode;
	
	private GameObject[] pages;
	private int index;
	
	/// <summary>
	/// The intro returns to the main menu when finished; prologues and epilogues send the replay
	/// message.
	/// </summary>
	protected override void Init()  {
		if (this.mode == MODE.INTRO) {
			this.onKillMessage = PUBLIC.MESSAGE_MAINMENU;
		}
		else {
			this.onKillMessage = PUBLIC.MESSAGE_REPLAY;
		}
		
		// Pages are the ITEM-tagged objects, put in order by PUBLIC.SortByIndex.
		this.pages = GameObject.FindGameObjectsWithTag ("ITEM");
		this.pages = PUBLIC.SortByIndex (this.pages);
		GameObject b = this.findWithNameDeep("button-next");
		TouchObject script = b.GetComponent<TouchObject>();
		script.onTapActionExtern = this.onNext;
		
		// Records that the intro has been shown, for later scenes.
		Scene.showIntro = false;
		
		ActivatePage(0);
		PUBLIC.downDarkness(null);
		PUBLIC.OutDebug ("====== pages: " + this.pages.Length);
	}
	
	/// <summary>
	/// With three pages, the first two taps show pages 1 and 2; the third tap fades out and then
	/// calls Kill.
	/// </summary>
	private void onNext() {
		this.index++;
		if (this.index < this.pages.Length) {
			ActivatePage(this.index);
		}
		else {
			PUBLIC.riseDarkness(this.Kill);
		}
	}
	
	/// <summary>
	/// Only the page at index stays active, and its animation restarts if it has one.
	/// </summary>
	private void ActivatePage(int index) {
		for(int i=0; i < this.pages.Length; i++) {
			if (i == index) {
				this.pages[i].SetActive(true);
				if (this.pages[i].animation != null) {
					this.pages[i].animation.Play();
				}
				PUBLIC.OutDebug("==== " + this.pages[i].name);
			}
			else {
				this.pages[i].SetActive(false);
			}
		}
	}
}
