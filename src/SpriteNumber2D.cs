/*
 * Shows a non-negative integer as a row of digit sprites. sprs keeps one sprite per digit
 * position, with index 0 as the ones digit. setValue reuses or creates sprites through
 * updateDigit, chains each lower digit to the right of the next higher one, and attaches the
 * highest digit to this object.
 */
using UnityEngine;

public class SpriteNumber2D : ObjBase
{
	private GameObject[] sprs = new GameObject[50];
	private string prefix = "num-";
	
	private int currValue = -1;
	
	void Awake()
	{
		
	}
	
	private GameObject updateDigit(int n, int v)
	{
		GameObject spr = null;
		
		if (n < sprs.Length)
		{
			if (sprs[n] != null)
			{
				spr = sprs[n];
				SpriteTextureMap2D map = spr.GetComponent < SpriteTextureMap2D >();	
				map.setPictureName(prefix + v.ToString() + ".png");
			}
			else
			{
				sprs[n] = ResourceManager.createSprite("interface", prefix + v.ToString() );
				spr = sprs[n];
			}
		}
		
		return spr;
	}
	
	private void clearDigit(int n)
	{
		if (n < sprs.Length && n > 0)
		{
			GameObject spr = sprs[n];
			if (spr != null)
			{
				Delete(spr);
			}
			sprs[n] = null;
		}
	}
	
	public void setValue(int n)
	{
		if (n == 0)
		{
			Clear();
		}
		currValue = n;
		GameObject last = null;
		Vector3 right = new Vector3(1f, 0f, 0f);
		
		if (n > 0)
		{
			// For n = 345, log10 is about 2.54, so positions 3 and up are cleared; clearDigit
			// never removes index 0.
			int numberOfDigits = (int)Mathf.Ceil(Mathf.Log10(n));
			for (int i = numberOfDigits; i < sprs.Length; i++)
			{
				clearDigit(i);
			}
		}
		
		if (n == 0)
		{
			last = updateDigit(0, 0);
		}
		else
		{
			int i = 0;
			while (n >= Mathf.Pow(10f, i))
			{
				float offset = Mathf.Pow(10, i + 1);
				// Extracts digit i: for n = 345 and i = 1, offset is 100, 345 - 300 = 45, and 45 /
				// 10 floors to 4.
				float digit = Mathf.Floor((n - Mathf.Floor( n / offset ) * offset ) / Mathf.Pow(10f, i));
				GameObject curr = updateDigit(i, (int)digit);
				if (last != null)
				{
					// The lower digit sits one sprite width right of the higher digit and is
					// parented to it, so moving the highest digit moves the whole number.
					last.transform.position = curr.transform.position + right * PUBLIC.getSpriteSize(curr).x;
					last.transform.parent = curr.transform;
				}
				last = curr;
				i++;
			}
		}
		
		last.transform.position = transform.position;
		last.transform.parent = transform;
		// getOffset sums widths from index 1 up, leaving out the ones digit, and half of that
		// shifts the number left.
		last.transform.localPosition = new Vector3(-getOffset().x / 2, 0, 0);
	}
	
	public void setPrefixName(string prefix)
	{
		this.prefix = prefix;
		if (currValue >= 0)
		{
			Clear();
			setValue(currValue);
		}
	}
	
	public void Clear()
	{
		for (int i = 0; i < sprs.Length; i++)
		{
			if (sprs[i] != null)
			{
				Delete(sprs[i]);
			}
		}
	}
	
	public Vector2 getOffset()
	{
		Vector2 overSize = Vector2.zero;
		
		for (int i = 1; i < sprs.Length; i++)
		{
			if (sprs[i] != null)
			{
				GameObject curr = sprs[i];
				SpriteTextureMap2D map = curr.GetComponent < SpriteTextureMap2D >();	
				overSize.x += map.getSize().x;
				overSize.y = Mathf.Max(overSize.y, map.getSize().y);
			}
		}
		
		return overSize;
	}
	
	public Vector2 getSize()
	{
		Vector2 overSize = Vector2.zero;
		
		for (int i = 0; i < sprs.Length; i++)
		{
			if (sprs[i] != null)
			{
				GameObject curr = sprs[i];
				SpriteTextureMap2D map = curr.GetComponent < SpriteTextureMap2D >();	
				overSize.x += map.getSize().x;
				overSize.y = Mathf.Max(overSize.y, map.getSize().y);
			}
		}
		
		return overSize;
	}
}
