/*
 * Touching it sets the left or right arrow flag in PUBLIC.
 */
using UnityEngine;

public class ArrowButton : TouchObject {

	// public:
	public bool left = false;

	protected override void onTouchAction () {
		if (left) {
			PUBLIC.arrowLeftTouched = true;
		} else {
			PUBLIC.arrowRightTouched = true;
		}
	}
}
