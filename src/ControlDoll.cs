/*
 * Shows the current rating's skin prefab in place of the doll's first child, and redraws whenever
 * the skin name changes.
 */
using UnityEngine;

public class ControlDoll : TouchObject
{
	string skin;
		
	void Awake ()
	{
		Redraw();
	}

	protected override void Update_This ()
	{
		string s = getSkin();
		if (skin != s) Redraw(s);
	}
	
	string getSkin()
	{
		RecordRating rating = RATINGS.getRating();
		if (ACCOUNT.GetSex() != RecordAccount.SEX.UNKNOWN) return rating.GetSkin(); 
		// Null while the account sex is UNKNOWN, which hides the slot instead.
		return null;
	}

	void Redraw(string skin)
	{
		this.skin = skin;
		
		GameObject slot = transform.GetChild(0).gameObject;
		if (skin != null)
		{
			// The prefab takes the slot's position, rotation and scale, and then the slot is
			// deleted.
			GameObject obj = Instantiate(Resources.Load(skin), slot.transform.position, slot.transform.rotation) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localScale = slot.transform.localScale;
			
			Delete(slot);
		}
		else
		{
			slot.SetActive(false);
		}
	}
	void Redraw()
	{
		Redraw(getSkin());
	}
}
