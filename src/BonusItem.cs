/*
 * Flies a bonus item from where it sits to a target point, pausing game time for the flight.
 * attachTo stores the target position, and release reads it, so attachTo must come first. release
 * moves the item under ROOT, sends the pause message and records the start scale and position.
 * Update then moves the item for maxT seconds while growing it to unit scale, and at the end it
 * sends the resume message and deletes the item.
 */
using UnityEngine;

public class BonusItem : ObjBase {

	Vector3 target = Vector3.zero;
	Vector3 s0 = Vector3.zero;
	Vector3 p1 = Vector3.zero;
	Vector3 p2 = Vector3.zero;

	float maxT = 4.0f;
	float startTime = -1.0f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// startTime stays negative until release() sets it, so the item sits idle before then.
		if (startTime >= 0.0f)
		{
			float t = Time.time - startTime;
			if (t < maxT)
			{
				float v0x = 0;
				float v0y = -200;
				float v0z = 0;
	
				float maxSquareT = maxT * maxT;
				// The path is p(t) = a·t² + v0·t + p1, with a chosen so that p(maxT) = p2. At t =
				// maxT the a term equals p2 - p1 - v0·maxT, which cancels back to p2. With v0y =
				// -200, y first decreases.
				float x = (((p2.x - p1.x - v0x*maxT)*t*t) / maxSquareT + v0x*t + p1.x);
				float y = (((p2.y - p1.y - v0y*maxT)*t*t) / maxSquareT + v0y*t + p1.y);
				float z = (((p2.z - p1.z - v0z*maxT)*t*t) / maxSquareT + v0z*t + p1.z);
				
				transform.position = new Vector3(x, y, z);
				
				// Scale rises linearly from s0 at t = 0 to 1 at t = maxT; for example, s0 = 0.1 at
				// t = 2 gives 0.55.
				float sx = s0.x + (1 - s0.x) * t / maxT;
				float sy = s0.y + (1 - s0.y) * t / maxT;
				float sz = s0.z + (1 - s0.z) * t / maxT;
				transform.localScale = new Vector3(sx, sy, sz);
	
			}
			else
			{
				SendMessage(PUBLIC.MESSAGE_TIME_GO);
				Delete(transform.gameObject);
			}

		}
	}

	public void release()
	{
		SendMessage(PUBLIC.MESSAGE_TIME_PAUSE);
		transform.parent = ROOT.transform;
		transform.rotation = transform.parent.rotation;
		// z is set to 1 less than the target's z for the whole flight, because p1 and p2 both
		// carry it.
		transform.position = new Vector3(transform.position.x, transform.position.y, target.z - 1f);
		// A near-zero start scale is raised to 0.1 on each axis, so the growth starts from at
		// least that size.
		if (transform.localScale.magnitude < 0.1f) transform.localScale = Vector3.one * 0.1f;

		s0 = transform.localScale;
		p1 = transform.position;
		p2 = this.target;
		startTime = Time.time;
	}
	
	public void attachTo(GameObject obj)
	{
		target = obj.transform.position;
	}

}
