/*
 * Clears isCollided each time more than delay seconds have passed; once toKill is set, it deletes
 * the object when no audio is playing.
 */
using UnityEngine;


public class FontContainerExplosion : FontContainerExplosionClass {

	protected override void	Update_This () {
		
		dTime += Time.deltaTime;
		
		if(dTime > delay) {
			
			dTime = 0;
			isCollided = false;
		}
		
		if(toKill) {
			
			if(audio==null || audio.isPlaying==false) {
				
				delete();
			}
		}
	}
}
