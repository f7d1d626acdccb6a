/*
 * Fades a tile's alpha up and down in a repeating cycle. When disableColliderOnTransparent is set,
 * its collider is turned off whenever the tile is fully transparent. The cycle starts on load or
 * on messageToStart, and a tap or messageToRelease releases the character.
 */
using UnityEngine;

public class FontContainerFlicker : FontContainer {

	public float	fadeTime = 1;
	public float	fadePause = 1;
	public float	fadeTo = 0;
	public bool		randomStartPhase = false;
	public bool		startOnAwake = true;
	public bool disableColliderOnTransparent = true;

	public string messageToStart;
	public string messageToRelease;

	private float	fadeFrom = 1;
	private float	alpha = 1;
	private float	startPhaseTime = -1;
	private bool	stop = false;
	private bool	started = false;

	protected override void onStart(){
		// The alpha the material starts with becomes the peak of each pulse.
		fadeFrom = getAlpha ();
		if (startOnAwake == true) {
			Go();
		}
		else {
			setAlpha(fadeTo);
		}
	}
	private void	Go(){
		if (randomStartPhase) {
			// Moving the start back by up to one full cycle (2·fadeTime + fadePause)
			// desynchronizes several flickering tiles.
			startPhaseTime = Time.time - Random.Range(0, fadeTime*2 + fadePause);
		}
		else {
			startPhaseTime = Time.time;
		}
		started = true;
	}
	private void	setAlpha(float a){
		a = Mathf.Max (0, a);
		Color clr = renderer.material.color;
		clr.a = a;
		renderer.material.color = clr;
		alpha = a;
		if (disableColliderOnTransparent == true && collider != null) {
			// Any visible alpha re-enables the collider, and exactly 0 disables it.
			if (a > 0) {
				collider.enabled = true;
			}
			if (a == 0 && collider.enabled) {
				collider.enabled = false;
			}
		}
	}
	private float	getAlpha(){
		return (renderer.material.color.a);
	}
	protected override void Update_This(){
		if (stop == false && started == true) {
			float t = Time.time - startPhaseTime;
			// Each cycle is a sine arch from fadeTo up to fadeFrom and back over 2·fadeTime, then
			// a fadePause hold at fadeTo. With fadeFrom 1, fadeTo 0 and fadeTime 1, t = 0.5 gives
			// sin(π/4) ≈ 0.71.
			if (t >= fadeTime*2 + fadePause) {
				startPhaseTime = Time.time;
				t = 0;
			}
			if (t < fadeTime*2) {
				setAlpha(fadeTo + (fadeFrom - fadeTo) * Mathf.Sin(t * Mathf.PI / (fadeTime*2)));
			}
			else if (alpha != fadeTo) {
				setAlpha(fadeTo);
			}
		}
	}
	protected override void onTapAction(){
		if (stop == false) {
			// Only when the base flag disableColliderReleaseChar is set does a tap freeze the
			// flicker and drop the collider for good.
			if (disableColliderReleaseChar == true) {
				stop = true;
			}
			if (disableColliderReleaseChar == true && collider != null) {
				collider.enabled = false;
			}
			releaseChar ();
		}
	}
	protected override void CatchMessage(string message){
		if (stop == false) {
			if (message == messageToRelease) {
				activateOnTap();
			}
			if (message == messageToStart && started == false) {
				Go();
			}
		}
	}
}
