/*
 * Base component for tappable and touchable scene objects, plus static helpers that convert screen
 * coordinates to world coordinates. The first TouchObject whose Update runs creates one shared
 * TouchObjectController. Each object then asks that controller every frame whether it was touched,
 * tapped or slid over, and dispatches to virtual hooks. A tap also plays audio, can send a named
 * message and calls an external callback. The static query methods return false, null or
 * NULL_VECTOR2 until that controller exists.
 */
using UnityEngine;

public class TouchObject : ObjBase {
	public const int FINGER_NUMBER = 2;
	/// <summary>
	/// Sentinel returned by the point getters when no controller exists yet; compare against it
	/// rather than against zero.
	/// </summary>
	public static Vector2 NULL_VECTOR2 = new Vector2(100000000, 100000000);

	public string onTapMessage;					// if not null: SendMessage(onTapMessage)
	public System.Action onTapActionExtern = null;			// onTapActionExtern, if not null this func will be called
	public System.Action onTouchActionExtern = null;			// onTouchActionExtern, if not null this func will be called
	public AudioClip audioAction = null;		// Audio played on tap
	protected bool onTapMessageOn = true;

	private static TouchObjectController touchObjectController = null;

	/// <summary>
	/// World units per screen pixel for an orthographic main camera, e.g. orthographicSize 5 on a
	/// 1000-pixel-high screen gives 0.01.
	/// </summary>
	private static float getRate() {
		return Camera.main.orthographicSize * 2 / Screen.height;
	}

	//
	// TRANSFORMING FUNCTIONS
	// 
	// convert (screenX, screenY) -> (worldX, worldY)
	public static Vector2 screenToWorld2(Vector2 screenXY) {
		Vector3 cameraPos = Camera.main.transform.position;
		float rate = getRate();
		// The screen centre maps to the camera position. Example: an 800x1000 screen at rate 0.01
		// maps the point (600, 500) to camera x + 2 and camera y + 0.
		return new Vector2(cameraPos.x + (screenXY.x - Screen.width/2) * rate,
							cameraPos.y + (screenXY.y - Screen.height/2) * rate);
	}

	// convert (screenX, screenY) offset -> (worldX, worldY)
	public static Vector3 screenToWorld3(Vector3 screenXY) {
		// Only scales an offset and ignores the camera position; z passes through unchanged.
		float rate = getRate();
		return new Vector3(screenXY.x * rate,
							screenXY.y * rate, screenXY.z);
	}
	// convert (screenX,ss ...) -> (worldX,...)
	public static float screenToWorldX(float screenX) {
		Vector3 screenVect = new Vector3(screenX, 0.0f, 0);
		return screenToWorld3(screenVect).x;
	}
	// convert (...,sscreenY) -> (...,worldY)
	public static float screenToWorldY(float screenY) {
		Vector3 screenVect = new Vector3(0, screenY, 0);
		return screenToWorld3(screenVect).y;
	}

	public static bool isGlobalTouch() {
		if (touchObjectController == null) {
			return false;
		} else {
			return touchObjectController.isGlobalTouch();
		}
	}
	public static bool isTouchID(int id) {
		if (touchObjectController == null) {
			return false;
		} else {
			return touchObjectController.isTouchID(id);
		}
	}
	public static bool isTapID(int id) {
		if (touchObjectController == null) {
			return false;
		} else {
			return touchObjectController.isTapID(id);
		}
	}
	public static bool isTapID() {
		if (touchObjectController == null) {
			return false;
		} else {
			return touchObjectController.isTapID();
		}
	}
	public static bool isSlideID(int id) {
		if (touchObjectController == null) {
			return false;
		} else {
			return touchObjectController.isSlideID(id);
		}
	}
	public static Vector2 getTouchPointScreen() {
		if (touchObjectController == null) {
			return NULL_VECTOR2;
		} else {
			return touchObjectController.getTouchPointScreen();
		}
	}
	public static Vector2 getTouchPoint() {
		if (touchObjectController == null) {
			return NULL_VECTOR2;
		} else {
			return touchObjectController.getTouchPoint();
		}
	}
	public static Vector2[] getTouchPointList() {
		if (touchObjectController == null) {
			return null;
		} else {
			return touchObjectController.getTouchPointList();
		}
	}
	// return list of IDs of touched objects 
	// 
	public static int[] getTouchedIds() {
		if (touchObjectController == null) {
			return null;
		} else {
			return touchObjectController.getTouchedIds();
		}
	}
	// return list of objects which are touched
	// 
	public static GameObject[] getTouchedObjects() {
		if (touchObjectController != null) {
			return touchObjectController.getTouchedObjects();
		} else {
			return null;
		}
	}

	private void Update() {
		// The controller is static and shared, so it is created once by whichever TouchObject
		// updates first.
		if (touchObjectController == null) {
			GameObject go = new GameObject("TOUCH_OBJECT_CONROLLER");
			touchObjectController = go.AddComponent("TouchObjectController") as TouchObjectController;
		}
		// A frozen object skips all input handling, including Update_This.
		if (!frozen) {
			// Hooks run in a fixed order each frame: global touch, own touch, own tap, slides,
			// then Update_This.
			if ( touchObjectController.isGlobalTouch() ) {
				onGlobalTouchAction();
			}
			if ( touchObjectController.isTouchID( gameObject.GetInstanceID() ) ) {
				activateOnTouch();
			}
			if ( touchObjectController.isTapID( gameObject.GetInstanceID() ) ) {
				activateOnTap();
			}
			Vector2 slideVect = touchObjectController.slideSize();
			// The global slide hook runs whenever any slide happened; onSlideAction runs only when
			// this object is the one slid over.
			if (slideVect.magnitude != 0) {
				if ( touchObjectController.isSlideID( gameObject.GetInstanceID() ) ) {
					onSlideAction(slideVect);
				}
				onGlobalSlideAction(slideVect);
			}
			Update_This();
		}
	}

	protected void playAudioClip(AudioClip clip) {
		if (mute == false) {
			// A clip is assigned only when no AudioSource or clip exists; an existing clip stays
			// in place before playAudio runs.
			if (audio == null || audio.clip == null) {
				if (audio == null) {
					gameObject.AddComponent<AudioSource>();
				}
				audio.clip = clip;
			}
			playAudio();
		}
	}
	
	// get the audio clip of the audio source if the object has several ObjBase components
	private AudioClip getDefaultClip() {
		// A clip is returned only when the object carries more than one ObjBase component;
		// otherwise null.
		if (audio != null && audio.clip != null) {
			ObjBase[] list = gameObject.GetComponents<ObjBase>();
			if (list.Length > 1) {
				return audio.clip;   // if there are several ObjBase components
			}
		}
		return null;
	}

	public void activateOnTap() {
		onTapAction ();
		// A default clip found here is cached in audioAction; if none is found, the lookup repeats
		// on later taps.
		if (audioAction == null) {
			audioAction = getDefaultClip();
		}
		if (audioAction != null) {
			playAudioClip (audioAction);
		}
		// Subclasses can clear onTapMessageOn to suppress the SendMessage while keeping the other
		// tap effects.
		if (onTapMessageOn == true) {
			if (onTapMessage != null  &&  onTapMessage.Length > 0 ) {
				SendMessage (onTapMessage);
			}
		}
		if (onTapActionExtern != null) {
			onTapActionExtern ();
		}
	}
	public void activateOnTouch() {
		onTouchAction ();
		if (onTouchActionExtern != null) {
			onTouchActionExtern ();
		}
	}

	protected virtual void onTouchAction() {		//OVERWRITE!
	}
	protected virtual void onTapAction() {		//OVERWRITE!
	}
	protected virtual void onSlideAction(Vector2 delta) {
	}
	protected virtual void onGlobalSlideAction(Vector2 delta) {
	}
	protected virtual void onGlobalTouchAction() {
	}
	protected virtual void Update_This() {
	}
	
}
