/*
 * Base class for scene roots. Awake keeps one shared camera, attaches the scene under ROOT, starts
 * ambient sound, checks banner and TapJoy, then calls the Init hook that subclasses override. Kill
 * detaches the camera, sends onKillMessage and deletes the scene; subclasses set the message
 * before calling it. The camera and the showIntro flag are static and outlive single scenes.
 */
using UnityEngine;

public class Scene : ObjBase {
	/// <summary>
	/// The first Camera.main seen. It is kept across scenes and reparented to each new scene.
	/// </summary>
	protected static Camera mainCam;
	public AudioClip soundEnvironment;

	protected string onKillMessage;
	protected bool killThis;
	/// <summary>
	/// Static, so the flag survives scene changes; SceneIntro clears it.
	/// </summary>
	protected static bool showIntro = true;
	
	private void Awake() {
		PUBLIC.OutDebug("Scene.Awake: name=" + this.name);
		PUBLIC.OutDebug("= " + (int)"="[0]);
		ObjBase.initROOT();
		
		this.removeCamera();
		
		this.transform.parent = ROOT.transform;
		
		SoundManager.init();
		SoundManager.MANAGER.startSound(this.soundEnvironment);

		if (ACCOUNT.GetMusicState() == false) {
			SoundManager.MANAGER.Mute();
		}
		
		Scene.mainCam.transform.parent = this.transform;
		// Keeps only the camera's z, centring it on the scene origin in x and y.
		Scene.mainCam.transform.position = Vector3.forward * Scene.mainCam.transform.position.z;
		
		PUBLIC.CheckBanner();
		
		TapJoy.RequestTapPoints();
		
		// Runs after camera, sound and ROOT setup, so a subclass Init can rely on them.
		this.Init();
		
		// A sex value of 0 opens the sex-choice menu on top of the scene.
		if ((int)ACCOUNT.GetSex() == 0) {
			PUBLIC.OpenMenu("MENU-SEX", 5);
		}

		
	}
	
	protected virtual void Init() {
		
	}

	/// <summary>
	/// The camera is detached before the scene is deleted, so it is no longer a child of the scene
	/// at that point. The message is sent while the scene still exists.
	/// </summary>
	protected void Kill() {
		PUBLIC.OutDebug ("------- Scene.Kill: name=" + this.name);
		ObjBase.Delete(this.findWithNameDeep("INTERFACE-PANEL"));
		
		Scene.mainCam.transform.parent = null;
		if (this.onKillMessage != null) {
			SendMessage(this.onKillMessage);
		}
		
		this.Delete();
	}
	
	/// <summary>
	/// Destroys every other MainCamera-tagged object, such as a camera brought in by a newly loaded
	/// scene, and keeps the stored one.
	/// </summary>
	protected void removeCamera() {
		if (Scene.mainCam == null) {
			Scene.mainCam = Camera.main;
		}
		GameObject[] list = GameObject.FindGameObjectsWithTag("MainCamera");
		if (list != null && list.Length > 1) {
			foreach(GameObject c in list) {
				if (c.camera.GetInstanceID() != Scene.mainCam.GetInstanceID()) {
					DestroyImmediate(c);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the earned TapJoy points as an in-game reward, then zeroes them so the per-frame check
	/// in Update does not open the menu again.
	/// </summary>
	protected void onTapjoyPoints() {
		GameObject menu = PUBLIC.OpenMenu("MENU-IAP-SUCCESS", 5);
		MenuClass.SetPrice(menu, "MONEY", new Money() { ingame = TapJoy.tapJoyPoints});
		MenuClass.SetText(menu, "txt-title", RecordLocalization.getStringLoc("congratulation").getString());
		TapJoy.tapJoyPoints = 0;
	}
	
	/// <summary>
	/// Does nothing if the named object is missing. Otherwise it adds a TouchObject when there is
	/// none and replaces any earlier external action.
	/// </summary>
	protected void attachButtonAction(string objName, System.Action action) {
		GameObject obj = this.findWithNameDeep(objName);		
		if (obj != null) {
			TouchObject script = obj.GetComponent<TouchObject>();
			if (script == null) {
				script = obj.AddComponent<TouchObject>();
			}
			script.onTapActionExtern = action;
		}
	}
}
