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
        // transform.parent is read before the null check, so a root object fails here.
        GameObject parent = transform.parent.gameObject;
        if (parent != null)
        {
            Quaternion pRot = transform.rotation;
            Quaternion rot = transform.localRotation;

            // Quaternion parts are changed directly and w is copied from the world rotation, so
            // the result is not normalised.
            transform.localRotation = new Quaternion( rot.x - pRot.x * rate.x , rot.y - pRot.y * rate.y, rot.z - pRot.z * rate.z, pRot.w);
        }
    }
}
