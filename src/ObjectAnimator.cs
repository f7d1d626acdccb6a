/*
 * Plays the object's Animation clip on tap or on a start message. dTime holds the start back by a
 * delay, and the clip can repeat, loop, play back and forth and run at a speed multiplier.
 * Update_This advances dTime and watches for the clip's end to replay, loop or send the finish
 * message.
 */
using UnityEngine;

public class ObjectAnimator : TouchObject {
	public string onFinishMessage;
	public string onLoopMessage;
	public string messageToStart;
	
	public int playNumber = 1;
	public bool playOnAwake = false;
	public float delayAnimation = 0;
	public bool isLoop = false;
	public float onClickPause = 0;
	public float speedRate = 1.0f;
	public bool frontAndBack = false;
	
	/// <summary>
	/// Seconds since the last start or pause, capped at delayAnimation; a tap starts the clip only
	/// once dTime reaches the cap.
	/// </summary>
	private float dTime;
	private bool isPlaying;
	private bool firstPlay = true;
	private string clipName = null;
	private float baseSpeed = 1.0f;
	private int playCount = 0;
	//--------------	
	private void Awake() {
		if(animation != null && animation.clip != null) {
			// The base speed is read once; a Reset would read it already scaled by speedRate.
			if (clipName == null) baseSpeed = getSpeed();
			clipName = animation.clip.name;
			setSpeed(baseSpeed * speedRate);
		}
	}
	//--------------	
	private void Start () {
		if (animation != null) {
			if (playOnAwake == true) {
				isPlaying = true;
				// With playOnAwake, the delay counts as already elapsed.
				dTime = delayAnimation;
			} else {
				animation.Stop(clipName);
			}
		}
	}
	//--------------	
	public void Reset()
	{
		Awake ();
		Start ();
	}
	//--------------	
	public void startPlay(){
		animation.Play(clipName);
		isPlaying = true;
		dTime = 0;
		playCount = 0;
	}
	//--------------	
	public void stopPlay(){
		animation.Stop(clipName);
		isPlaying = false;
	}
	//--------------	
	private void pausePlay(float delay) {
		animation.Stop(clipName);
		isPlaying = false;
		// dTime restarts at min(0, delayAnimation - delay), so the next start waits
		// max(delayAnimation, onClickPause): delay 1 and pause 3 give -2, which takes three
		// seconds to reach 1.
		dTime = Mathf.Min(0, delayAnimation - delay);
	}
	//--------------	
	public float getLength() {
		AnimationState state = animation[animation.clip.name];
		return state.length;
	}
	//--------------	
	public float getSpeed() {
		AnimationState state = animation[animation.clip.name];
		if(state != null)
			return state.speed;
		else return 1;
	}
	//--------------	
	public void setSpeed(float speed) {
		AnimationState state = animation[animation.clip.name];
		if(state != null)
			state.speed = speed;
	}
	//--------------
	public void setRate(float rate) {
		speedRate = rate;
		// The rate always scales the speed read in Awake, so repeated calls do not compound.
		setSpeed(baseSpeed * rate);
	}
	//--------------	
	protected override void onTapAction(){
		if(dTime >= delayAnimation) {
			if(audio == null || !audio.isPlaying) {
				// From the second tap on, back-and-forth mode reverses the speed each time, and a
				// reversed clip is moved to its end so it plays backwards from there.
				if(frontAndBack && !firstPlay) {
					AnimationState state = animation[clipName];
					state.speed *= -1;
					if(state.speed < 0)
						state.time = state.length;
				}
				firstPlay = false;
				startPlay();
			}
		} else if(onClickPause > 0) {
			// A tap within the delay pauses; the tap that starts the clip does not stop it again.
			pausePlay(onClickPause);
		}
	}
	//--------------	
	override protected void Update_This()
	{
		// Looping restarts the clip once it has stopped and the delay has passed, resetting dTime
		// so each round waits again. Otherwise each stop counts a play and the clip replays until
		// playNumber plays, then the finish message is sent.
		dTime = Mathf.Min (dTime + Time.deltaTime, delayAnimation);
		if (isLoop) {
			if(!animation.isPlaying && isPlaying && dTime >= delayAnimation) {
				dTime = 0;
				startPlay ();
				
				SendMessage (onLoopMessage);
			}
		}
		else if (isPlaying && !animation.isPlaying) {
			playCount ++;
			if (playCount >= playNumber) {
				
				SendMessage(onFinishMessage);
				
				isPlaying = false;
				playCount = 0;
			} else {
				dTime = 0;
				animation.Play (clipName);
			}
		}
	}
	//--------------	
	protected override void CatchMessage(string message) {
		if(message.Length > 0 && message == messageToStart) 
			activateOnTap();
	}
}
