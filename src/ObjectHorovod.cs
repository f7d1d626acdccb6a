/*
 * Carries the children in a round dance around an ellipse fitted to the bounding box of their
 * start positions. init finds the centre and semi-axes, then each child's angle and its distance
 * ratio to the ellipse. Update turns every child through one full circle per rotationTime in the
 * direction dir, keeping z.
 */
using UnityEngine;

public class ObjectHorovod : TouchObject
{
	float x0;
	float y0;
	float a = 1;
	float b = 1;
	float[] angle;
	float[] rate;
	public float rotationTime = 1;
	float startTime;
	public int dir = 1;

	void Start()
	{
		// Normalizes dir to ±1; zero counts as -1.
		if(dir > 0) dir = 1;
		else dir = -1;
		init();
		startTime = Time.time;
	}

	void init()
	{
		float xmax = 0;
		float ymax = 0;
		float xmin = 0;
		float ymin = 0;
		for(int i = 0; i < transform.childCount; i++)
		{
			Vector3 pos = transform.GetChild(i).transform.position;
			if(i == 0)
			{
				xmax = xmin = pos.x;
				ymax = ymin = pos.y;
			}
			else
			{
				xmax = Mathf.Max(xmax, pos.x);
				xmin = Mathf.Min(xmin, pos.x);
				ymax = Mathf.Max(ymax, pos.y);
				ymin = Mathf.Min(ymin, pos.y);
			}
		}

		x0 = (xmax + xmin)/2;
		y0 = (ymax + ymin)/2;
		a = Mathf.Abs(xmax - xmin) / 2;
		b = Mathf.Abs(ymax - ymin) / 2;

		angle = new float[transform.childCount];
		rate = new float[transform.childCount];
		for(int i = 0; i < transform.childCount; i++)
		{
			Vector3 pos = transform.GetChild(i).transform.position;
			angle[i] = Mathf.Atan2(pos.y - y0, pos.x - x0);
			// d1 is the distance from the centre to the ellipse point at this angle.
			float d1 = Mathf.Sqrt(Mathf.Pow(a * Mathf.Cos(angle[i]), 2) + Mathf.Pow(b * Mathf.Sin(angle[i]), 2)); 
			float d2 = Mathf.Sqrt(Mathf.Pow(pos.x - x0, 2) + Mathf.Pow(pos.y - y0, 2));
			// rate is the child's distance over the ellipse radius at its angle, so the child keeps
			// its start distance; with no radius (a lone child) it stays at the centre.
			rate[i] = d1 > 0 ? d2/d1 : 0;
		}
	}

	void Update()
	{
		float time = Time.time - startTime;
		// Wraps time each turn so the angle stays within one revolution.
		if(time >= rotationTime)
		{
			startTime = Time.time;
			time = 0;
		}

		// The angle and rate arrays are sized in Start, so this assumes no children were added
		// since.
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform tr = transform.GetChild(i);
			Vector3 pos = tr.position;
			// With rotationTime 2 and time 0.5, the child has moved a quarter turn (π/2) from its
			// start angle.
			float currAngle = angle[i] + dir * Mathf.PI*2*time/rotationTime;
			pos.x = x0 + rate[i] * a  * Mathf.Cos(currAngle);
			pos.y = y0 + rate[i] * b * Mathf.Sin(currAngle);
			tr.position = pos;
		}
	}
}
