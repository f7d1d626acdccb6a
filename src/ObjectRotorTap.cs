using UnityEngine;

/// <summary>
/// Each tap turns the object by angleStep degrees around z. It is rotated until it stands upright
/// again.
/// </summary>
public class ObjectRotorTap : TouchObject {
	public float angleStep = 90.0f;

	protected override void onTapAction() {
		transform.Rotate(Vector3.forward, angleStep);
	}

	public bool isRotated() {
		return Mathf.Abs(Mathf.DeltaAngle(transform.localRotation.eulerAngles.z, 0)) > 1.0f;
	}
}
