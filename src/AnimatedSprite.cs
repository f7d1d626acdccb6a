/*
 * Plays a numbered frame sequence on the sibling SpriteTextureMap2D, setting picture names of the
 * form cadersName + frame number + ".png". dir holds the state: 1 plays forward, −1 plays backward
 * and 0 means stopped. Update_This advances one frame per delay, while switchOnTap disables the
 * timer so that each tap shows the next frame.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteTextureMap2D))]
public class AnimatedSprite : TouchObject {

	public string cadersName = "none";
	public int firstCader = 1;
	public int lastCader = 2;
	public string startMessage;
	public bool startOnAwake;

	public float caderDelay = 0.1f;
	public float lastCaderDelay = 0.1f;
	public bool frontAndBack = true;

	/// <summary>
	/// This frame waits lastCaderDelay; a negative value defaults to lastCader.
	/// </summary>
	public int topCader = -1;

	bool isLoopDelay = false;

	public bool loop = false;
	public float loopDelay = 0;
	
	public bool switchOnTap = false;

	private int currCader = -1;

	// private:
	private SpriteTextureMap2D spr;
	private float lastCaderTime;
	private int dir;

	

	void Start () {
		onTapMessageOn = false;
		currCader = firstCader;
		if (topCader < 0) {
			topCader = lastCader;
		}
		spr = gameObject.GetComponent<SpriteTextureMap2D>();
		if (startOnAwake) {
			dir = 1;
		}
		if (switchOnTap) {
			// Delays this large keep any timed switch from happening.
			caderDelay = (float) 1e+7;
			loopDelay = (float) 1e+7;
			lastCaderDelay = (float) 1e+7;
		}
	}

	protected override void Update_This() {
		if (dir != 0 && !switchOnTap) {
			float dt = Time.time - lastCaderTime;
			float delay = caderDelay;
			// lastCaderDelay applies on topCader, and loopDelay applies on firstCader right after
			// a loop restart.
			if (currCader == topCader) {
				delay = lastCaderDelay;
			}

			if ((currCader == firstCader) && isLoopDelay) {
				delay = loopDelay;
			}

			if (dt >= delay || switchOnTap) {
				switchCader();
			}
		}
	}

	/// <summary>
	/// Steps one frame in dir, clamped to [firstCader, lastCader]. With frames 1 to 3, frontAndBack
	/// and loop: 1→2→3 turns dir to −1, and 3→2→1 turns it back to 1 and waits loopDelay; without
	/// loop the sequence stops at 1.
	/// </summary>
	void switchCader() {
		// A loop without frontAndBack goes on from the shown lastCader to firstCader, which waits loopDelay.
		isLoopDelay = dir > 0 && currCader == lastCader;
		lastCaderTime = Time.time;
		currCader = isLoopDelay ? firstCader : Mathf.Min(lastCader, Mathf.Max(firstCader, currCader + dir));

		if (currCader == lastCader) {
			if (frontAndBack) {
				dir = -1;
			} else {
				if (!loop) {
					dir = 0;
				}
			}
		}		
		
		if (currCader == firstCader && dir < 0) {
			if (loop) {
				dir = 1;
				isLoopDelay = true;
			} else {
				dir = 0;
			}
		}
		

		spr.setPictureName(cadersName + currCader.ToString() + ".png");
		if (dir < 0 && currCader == firstCader && !loop) {
			dir = 0;
		}
	}

	protected override void CatchMessage(string message) {
		if (message != null && message.Length > 0) {
			if (message == startMessage) {
				activateOnTap();
			}
		}
	}

	protected override void onTapAction () {
		// The tap message is sent only while stopped; playback then starts, and with switchOnTap
		// the frame also advances here.
		if (dir == 0 && onTapMessage != null && onTapMessage.Length > 0) {
			SendMessage(onTapMessage);
		}

		Play ();
		if (switchOnTap) {
			switchCader ();
		}
	}

	public void Play() {
		print ("play --- " + name);
		// Restarts from firstCader only when stopped; a running sequence is left as it is.
		if (dir == 0) {
			dir = 1;
			currCader = firstCader;
		}
	}

	public bool isPlaying() {
		bool v = false;
		if (dir != 0) {
			v =  true;
		}
		return v;
	}
}
