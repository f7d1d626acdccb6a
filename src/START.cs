/*
 * Loading screen that waits for a usable screen orientation and for GameScore to be ready, then
 * loads the first scene asynchronously and shows progress as a percentage. Start caches the two
 * text objects and initialises GameScore. CheckOrientation arms loading, and Update starts the
 * load once and feeds its progress to the percent text.
 */
using UnityEngine;

public class START : ObjBase {
	/// <summary>
	/// Time of the last successful CheckOrientation; the load starts 0.5 s after it.
	/// </summary>
	private float startTime = -1f;
	private bool toLoad = false;
	private AsyncOperation async = null;	
	private ObjectText txt;
	private ObjectText txtPercent;
	
	private void Start() {
		Debug.Log("START");
		this.txt = this.findWithNameDeep("txt").GetComponent<ObjectText>();
		this.txtPercent = this.findWithNameDeep("txt-percent").GetComponent<ObjectText>();
		this.txtPercent.gameObject.SetActive(false);
		
		this.CheckOrientation();
		
		GameScore.Init();
	}
	
	private bool isLandscape() {
		if (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) {
			return true;
		}
		return false;
	}

	private bool isPortrait() {
		if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Non-Android platforms always pass. On Android the screen must match the target shape: a wide
	/// target needs a landscape orientation and a tall one a portrait orientation. A square target
	/// never passes there.
	/// </summary>
	private bool correctRotation() {
		bool r = false;
		if (Application.platform != RuntimePlatform.Android) {
			r = true;
		}
		if (Camera2D.targetWidth > Camera2D.targetHeight && this.isLandscape ()) {
			r = true;
		}
		if (Camera2D.targetWidth < Camera2D.targetHeight && this.isPortrait ()) {
			r = true;
		}
		return r;
	}
	
	/// <summary>
	/// Removes "star", reveals the percent text, shows the localized "loading" text and arms
	/// loading. It can succeed on many frames, and each success resets startTime.
	/// </summary>
	private void CheckOrientation() {
		if (this.correctRotation()) {
			ObjBase.Delete(this.findWithNameDeep("star"));
			this.txtPercent.gameObject.SetActive(true);
			this.txt.setText(RecordLocalization.getStringLoc("loading"));
			this.txt.redraw();
			this.startTime = Time.time;
			this.toLoad = true;
		}
	}
	
	private void setProgress(float progress) {
		// Rounds to a whole percent: 0.9 shows "90%" and 0.456 shows "46%".
		int percent = Mathf.RoundToInt (progress * 100);
		this.txtPercent.setTextAll (percent.ToString() + "%");
		this.txtPercent.redraw();
	}
	
	private void Update() {
		// Until GameScore.ready, the else branch reruns CheckOrientation every frame, which keeps
		// moving startTime forward. The half-second wait therefore counts from about when
		// GameScore became ready.
		if (this.toLoad == true && GameScore.ready == true) {
			// The async null check makes the level load and the score reports happen only once.
			if (Time.time - this.startTime > 0.5f && this.async == null) {
				this.ReportGameCenter();
				string level = "main";
				// A player with no solved levels goes straight to scene 0, and GAME.currentScene
				// is set to it. That scene's prologue is loaded if set, otherwise its visual name;
				// every other player goes to "main".
				if (ACCOUNT.GetSolvedNumber() <= 0) {
					SceneData data = GAME.currentScene = LEVELS.getSCENE(0);
					if (data.prologue != null) {
						level = data.prologue;
					}
					else {
						level = data.getVisual();
					}
				}
				async = Application.LoadLevelAsync(level);
			}
		}
		else {
			this.CheckOrientation();
		}
		
		if (this.async != null) {
			if (this.async.isDone) {
				this.setProgress(1);
			}
			else {
				this.setProgress(this.async.progress);	
			}
		}
	}
	
	private void ReportGameCenter() {
		GameScore.ReportAchievements();
		GameScore.ReportScore(ACCOUNT.GetScore());
	}
}
