using UnityEngine;

/// <summary>
/// Pulses the object's scale up to scaleTo times and back, each pulse taking scaleTime, number
/// times or without end when loop is set; starts on activateOnTap, or on Start when startOnAwake.
/// </summary>
public class ObjectScale : TouchObject {
	public float scaleTo = 1.2f;
	public float scaleTime = 1.0f;
	public int number = 1;
	public bool loop = false;
	public bool startOnAwake = false;

	private bool active = false;
	private float startTime = 0;
	// Factor applied now; the scale is changed by ratios so pulses on one object add up and undo.
	private float lastK = 1.0f;

	void Start() {
		if (startOnAwake) {
			startScale();
		}
	}

	protected override void onTapAction() {
		startScale();
	}

	private void startScale() {
		active = true;
		startTime = Time.time;
	}

	private void setK(float k) {
		transform.localScale = transform.localScale * (k / lastK);
		lastK = k;
	}

	protected override void Update_This() {
		if (active) {
			float t = (Time.time - startTime) / scaleTime;
			if (loop || t < number) {
				setK(1 + (scaleTo - 1) * Mathf.Sin(Mathf.PI * (t - Mathf.Floor(t))));
			} else {
				setK(1.0f);
				active = false;
			}
		}
	}
}
