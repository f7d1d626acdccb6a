/*
 * Fades the material alpha between alphaFrom and alphaTo. Start sets alphaFrom and starts the fade
 * when playOnAwake is set. Play, fadeUp, fadeDown, Stop and a tap set the signed rate da.
 * Update_This moves alpha by da and, at each end, decides whether to reverse, loop or finish.
 */
using UnityEngine;

public class ObjectAnimatorFade : ObjectAnimatorClass {
	
	public float alphaFrom;
	public float alphaTo = 1;
	public float fadeTime = 1;
	public bool playOnAwake = false;
	
	private float fadeSpeed = 1;
	/// <summary>
	/// Signed fade rate: positive fades up, negative fades down, zero is idle.
	/// </summary>
	private float da;
	private bool pause;


	private void Awake() {
	}
	//------------------------------------
	private void Start() {
		setAlpha(alphaFrom);
		
		if(playOnAwake)
			activateOnTap();
	}
	//------------------------------------
	override protected void Update_This() {
		if(!pause && da != 0) {
			Color c = renderer.material.color;
			// Alpha moves da / fadeTime per second and is clamped to the range, so the exact
			// equality checks below hit the bounds. Example: fadeSpeed 1, fadeTime 2 and a range
			// of 0 to 1 take two seconds.
			c.a = Mathf.Min(alphaTo, Mathf.Max(alphaFrom, c.a + da * Time.deltaTime / fadeTime));
			renderer.material.color = c;
			if(c.a == alphaTo && da > 0) {
				if(frontAndBack)
					da = -da;
				else {
					da = 0;
					if(onFinishMessage != null && onFinishMessage.Length > 0)
						SendMessage(onFinishMessage);
				}
			}
			// On the way down, a loop reverses upward and anything else finishes; so a loop
			// without frontAndBack stops at the top.
			if(c.a == alphaFrom && da < 0) {
				if(isLoop) {
					if(onLoopMessage != null && onLoopMessage.Length > 0)
						SendMessage(onLoopMessage);
					da = -da;
				} else {
					if(onFinishMessage != null && onFinishMessage.Length > 0)
						SendMessage(onFinishMessage);
					da = 0;
				}
			}
		}
	}
	//------------------------------------
	public void fadeDown() {
		da = -fadeSpeed;
	}
	//------------------------------------
	public void fadeUp() {
		da = fadeSpeed;
	}
	//------------------------------------
	public void setAlpha(float a) {
		Color c = renderer.material.color;
		c.a = a;
		renderer.material.color = c;
	}
	//------------------------------------
	public float getAlpha() {
		return renderer.material.color.a;
	}
	//------------------------------------
	public override void Play() {
		da = fadeSpeed;
	}
	//------------------------------------
	public override void Stop() {
		da = 0;
	}
	//------------------------------------
	public override void Pause() {
		pause = true;
	}
	//------------------------------------
	public override void UnPause() {
		pause = false;
	}
	//------------------------------------
	public override float getLength() {
		return fadeTime;
	}
	//------------------------------------
	public override float getSpeed() {
		return fadeSpeed;
	}
	//------------------------------------
	public override void setSpeed(float speed) {
		fadeSpeed = speed;
	}
	
	//------------------------------------
	protected override void onTapAction() {
		// A tap only starts an idle fade and leaves a running one unchanged.
		if(da == 0)
			da = fadeSpeed;
	}
	//------------------------------------
}
