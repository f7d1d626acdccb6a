using UnityEngine;

/// <summary>
/// Each tap moves the object one step further along step, and after stepsNumber - 1 steps back to
/// its base. It starts startN steps from the base (the base is where it stands minus startN steps).
/// </summary>
public class ObjectMoveStep : TouchObject {
	public Vector3 step = new Vector3(100, 0, 0);
	public int stepsNumber = 2;
	public int startN = 1;

	private int currentN = 0;
	private Vector3 basePosition;
	private bool started = false;

	void Start() {
		currentN = startN;
		basePosition = transform.localPosition - step * startN;
		started = true;
	}

	protected override void onTapAction() {
		if (started) {
			currentN = (currentN + 1) % stepsNumber;
			transform.localPosition = basePosition + step * currentN;
		}
	}

	public bool onBase() {
		return started && currentN == 0;
	}
}
