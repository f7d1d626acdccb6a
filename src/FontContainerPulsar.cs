/*
 * Adds a looping on/off glow to the explosion tile. A child "on" sprite fades in and out, and the
 * collider is enabled only while that sprite is visible, so the tile can be hit or tapped only
 * then. After the explosion hides the tile, the glow is forced off and the object deletes itself
 * once its sound has finished.
 */
using UnityEngine;

public class FontContainerPulsar : FontContainerExplosionClass {

	public float	timeRise = 0.5f;
	public float	timeOffDelay = 1.0f;
	public float	timeOnDelay = 0.5f;
	public string	spriteOnName;
	
	private float	startTime = -1;
	private SpriteTextureMap2D	sprOn;

	private SpriteTextureMap2D	getSprOff(){
	 	SpriteTextureMap2D result = gameObject.GetComponent <SpriteTextureMap2D>();
		return (result);
	}
	private SpriteTextureMap2D	getSprOn(){
		SpriteTextureMap2D result = null;
		string className = renderer.material.mainTexture.name;
		GameObject onSpriteObject = ResourceManager.createSprite(className, spriteOnName + ".png");
		if (onSpriteObject != null) {
			result = onSpriteObject.GetComponent<SpriteTextureMap2D>();
			// The on-sprite sits one unit along Vector3.back and is parented to the tile so it
			// moves with it.
			result.transform.position = transform.position + Vector3.back;
			result.transform.parent = transform;
		}

		return result;
	}
	private float getOnAlpha(float time){
		float result = 0;
		float t = time - startTime;
		// One period is off delay, rise, on delay and fall. With the defaults (off 1, rise 0.5, on
		// 0.5) d = 2.5. Then t = 1.25 gives 0.5, t = 1.7 gives 1, and t = 2.4 gives 0.2.
		float d = timeOffDelay + timeOnDelay + timeRise * 2.0f;
		t -= d * Mathf.Floor(t / d);
		if (t > timeOffDelay) {
			if (t < timeOffDelay + timeRise) {
				result = (t - timeOffDelay) / timeRise;
			}
			else if (t < timeOffDelay + timeRise + timeOnDelay) {
				result = 1;
			}
			else{
				result = 1.0f - (t - timeOffDelay - timeRise - timeOnDelay) / timeRise;
			}
		}
		return Mathf.Max(0,result);
	}
	private void	setActive(){
		if (collider != null && ! collider.enabled) {
			collider.enabled = true;
		}
	}
	private void	setInactive(){
		if (collider != null && collider.enabled) {
			collider.enabled = false; 
		}
	}
	protected override void Update_This(){
		dTime += Time.deltaTime;
		// isCollided is cleared every delay seconds. Explosion triggers also check toKill, though.
		if (dTime > delay) {
			dTime = 0;
			isCollided = false;
		}

		// The start time and the on-sprite are set up lazily on the first frame, after the tile is
		// placed.
		if (startTime < 0) {
			startTime = Time.time;
		}
		if (sprOn == null) {
			sprOn = getSprOn ();
		}
		float a = getOnAlpha (Time.time);
		// A hidden renderer means the tile has exploded, so the glow and the collider stay off.
		if (renderer.enabled == false) {
			a = 0;
		}
		sprOn.setAlpha(a);
		if (a > 0) {
			setActive();
		}
		else {
			setInactive();
		}
		if (toKill == true) {
			if (sprOn != null) {
				ObjBase.Delete(sprOn.gameObject);
			}
			if (audio == null || ! audio.isPlaying) {
				delete();
			}
		}
	}
}
