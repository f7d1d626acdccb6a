using UnityEngine;

/// <summary>
/// On activateOnTap (a tap or a call) shakes the object around its position: oscillNum full
/// swings of maxDX/maxDY over actionTime, the first toward dir, then sends messageOnFinish.
/// </summary>
public class ObjectOscillator : TouchObject {
	public float actionTime = 0.5f;
	public float maxDX = 0.0f;
	public float maxDY = 10.0f;
	public int oscillNum = 1;
	public float dir = 1.0f;
	public string messageOnFinish = null;

	private bool active = false;
	private float startTime = 0;
	private Vector3 basePosition;

	// A new start while shaking restarts the time and keeps the first base position.
	protected override void onTapAction() {
		if (!active) {
			basePosition = transform.localPosition;
		}
		active = true;
		startTime = Time.time;
	}

	// Ends the shake at once, back on the base position, without the finish message.
	public void Stop() {
		if (active) {
			transform.localPosition = basePosition;
			active = false;
		}
	}

	protected override void Update_This() {
		if (active) {
			float t = Time.time - startTime;
			if (t < actionTime) {
				float k = dir * Mathf.Sin(2 * Mathf.PI * oscillNum * t / actionTime);
				transform.localPosition = basePosition + new Vector3(maxDX * k, maxDY * k, 0);
			} else {
				Stop();
				SendMessage(messageOnFinish);
			}
		}
	}
}
