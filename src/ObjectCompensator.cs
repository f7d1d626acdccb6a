using UnityEngine;

/// <summary>
/// Each frame pulls the local rotation back against the world rotation, scaled by rateXYZ per
/// second.
/// </summary>
public class ObjectCompensator : ObjBase
{
    public Vector3 rateXYZ = new Vector3(0.5f, 0.5f, 0.5f);

	// Use this for initialization
	void Start ()
    {
	
	}

    void Update()
    {
        Vector3 rate = rateXYZ * Time.deltaTime;
        // A root object has no parent to compensate and is left as it is.
        Transform parent = transform.parent;
        if (parent != null)
        {
            Quaternion pRot = transform.rotation;
            Quaternion rot = transform.localRotation;

            // Each world angle, taken between -180 and 180, is turned back by its rate.
            Vector3 e = pRot.eulerAngles;
            transform.localRotation = rot * Quaternion.Euler(-Mathf.DeltaAngle(0, e.x) * rate.x, -Mathf.DeltaAngle(0, e.y) * rate.y, -Mathf.DeltaAngle(0, e.z) * rate.z);
        }
    }
}
