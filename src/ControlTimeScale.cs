/*
 * Draws a segmented bar for a time or step budget with three star markers. Init must run first: it
 * stores the thresholds, hides the other mode's icon and segments, clones one template segment per
 * unit of valCooper and places the stars. SetValue then shows valCooper minus val segments and
 * dims each star whose threshold val exceeds.
 */
using UnityEngine;

public class ControlTimeScale : ObjBase
{
	public enum Type
	{
		TIME,
		STEPS
	}

	Type type;
	GameObject[] segs;
	float valCooper = 100;
	float valSilver = 99;
	float valGolden = 98;
	float val = 100;
	
	public void Init(float valCooper, float valSilver, float valGolden, Type type)
	{
		this.type = type;
		this.valGolden = valGolden;
		this.valSilver = valSilver;
		this.valCooper = valCooper;
		val = this.valCooper;
		SetUp();
	}

	void SetUp()
	{
		GameObject icon = findWithNameDeep("icon-steps");
		if (type == Type.STEPS)
		{
			icon = findWithNameDeep("icon-time");
		}
		if(icon != null)
		{
			icon.SetActive(false);
		}

		int count = Mathf.RoundToInt(valCooper);

		segs = new GameObject[count];

		if (type == Type.TIME)
		{
			GameObject parent = findWithNameDeep("segment-time");
			GameObject otherParent = findWithNameDeep("segment-steps");
			SetUpSegments(parent, otherParent, count);
		}
		else
		{
			GameObject parent = findWithNameDeep("segment-steps");
			GameObject otherParent = findWithNameDeep("segment-time");
			SetUpSegments(parent, otherParent, count);
		}
	}
	
	void SetUpSegments(GameObject parent, GameObject otherParent, int count)
	{
		otherParent.SetActive(false);
		// Splits a 385-unit span: count 20 gives floor(19.25) = 19, and steps mode draws each
		// segment 5 narrower.
		int deltaX = Mathf.FloorToInt(385f / count);
		int gap = 0;
		if (type == Type.STEPS)
		{
			gap = 5;
		}
		parent.GetComponent<Sprite2D>().setSize(new Vector2(deltaX - gap, 10));
		// Centers the row: for count 20 it starts 19*20/2 = 190 left of the template, plus 5.
		Vector3 pos = parent.transform.position + Vector3.left * deltaX * count / 2 + Vector3.right * 5;
		for(int i = 0; i < count; i++)
		{
			if(i > 0)
			{
				segs[i] = Instantiate(parent) as GameObject;
			}
			else
			{
				// Slot 0 is the sized template itself; the rest are its clones and inherit its
				// size.
				segs[i] = parent;
			}
			segs[i].transform.position = pos + i *deltaX * Vector3.right;
			segs[i].transform.parent = transform;
		}

		GameObject stars = findWithNameDeep("stars-1");
		Vector3 posOld = stars.transform.position;
		stars.transform.position = new Vector3(pos.x - deltaX / 2, posOld.y, posOld.z);

		stars = findWithNameDeep("stars-2");
		// With valCooper 20, valSilver 15 and deltaX 19, stars-2 lands at pos.x + 95 - 9, where 9
		// comes from integer halving.
		stars.transform.position = new Vector3(pos.x + (valCooper - valSilver) * deltaX - deltaX / 2, posOld.y, posOld.z);

		stars = findWithNameDeep("stars-3");
		stars.transform.position = new Vector3(pos.x + (valCooper - valGolden) * deltaX - deltaX / 2, posOld.y, posOld.z);
	}

	void Redraw()
	{
		float count = valCooper;
		for(int i = 0; i < count; i++)
		{
			// With valCooper 20 and val 17 this shows segments 0 to 2.
			if(i < count - val)
			{
				segs[i].SetActive(true);
			}
			else
			{
				segs[i].SetActive(false);
			}
		}

		if(val > valGolden)
		{
			findWithNameDeep("stars-3").GetComponent<SpriteTextureMap2D>().setAlpha(0.3f);
		}
		if (val > valSilver)
		{
			findWithNameDeep("stars-2").GetComponent<SpriteTextureMap2D>().setAlpha(0.3f);
		}
	}

	public void SetValue(float val)
	{
		this.val = val;
		Redraw();
	}
}
