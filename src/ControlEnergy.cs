/*
 * Shows energy as five icons, full or empty, plus a "+1 at m:ss" timer while energy is below the
 * maximum. Update_This polls getEnergy each frame. That call also updates or hides the timer
 * texts, and the icons are redrawn only when the energy value changes.
 */
using UnityEngine;

public class ControlEnergy : TouchObject 
{
	int lastEnergy = -1;
	
	float dMinLast = 0.0f;
	float dSecLast = 0.0f;
	
	GameObject[]  	  txtTimes = null;
	SpriteTextureMap2D[] 	sprs = null;
	
	// Use this for initialization
	void Start () 
	{
		lastEnergy = getEnergy();
		Redraw(lastEnergy);
	}
	
	protected override void Update_This ()
	{
		int energy = getEnergy();
		if (energy != lastEnergy)
		{
			lastEnergy = energy;
			Redraw(lastEnergy);
		}
	}
	
	private void Redraw(int energy)
	{
		if (sprs == null)
		{
			// Children icon-1 to icon-5 are looked up once and reused on later redraws.
			sprs = new SpriteTextureMap2D[5];
			for (int i = 0; i != 5; i++) 
			{
				string name = "icon-" + (i+1);
				sprs[i] = transform.FindChild(name).GetComponent<SpriteTextureMap2D>();
			}
		}
		
		for (int i = 0; i != 5; i++)
		{
			string pic = "icon-energy.png";
			// Icon i+1 shows as full when energy is at least i+1; energy 3 fills icons 1–3 and
			// empties icons 4–5.
			if (i+1 > energy) pic = "icon-energy-empty.png";
			sprs[i].setPictureName(pic);
		}
	}
	
	
	private int getEnergy()
	{
		// time
		int energy = ACCOUNT.GetEnergy();
		if (energy < ACCOUNT.MAX_ENERGY)
		{
			// The timer texts hidden at full energy are shown again.
			if (txtTimes != null) foreach (GameObject txt in txtTimes) txt.SetActive(true);
			float dTime = ACCOUNT.GetEnergyTime();
			// For dTime 125, dMin is 2 and dSec is 5, shown as "2:05".
			float dMin  = Mathf.Floor(dTime / 60);
			float dSec  = dTime - dMin * 60;
			// The text is rebuilt only when the minutes or seconds change, not on every frame.
			if (dMin != dMinLast || dSec != dSecLast)
			{
				dMinLast = dMin;
				dSecLast = dSec;
				
				string at = RecordLocalization.getStringLoc("at").getString();
				
				string sec = dSec.ToString();
				if (dSec < 10f) sec = "0" + sec;
				SetText("txt-time", "+1 " + at + " " + dMin.ToString() + ":" + sec);				
			}
			
		}
		else 
		{
			if (txtTimes == null) txtTimes = findWithNameDeepSet("txt-time");
			foreach (GameObject txt in txtTimes) txt.SetActive(false);
		}
		return energy;
	}
	
	protected void SetText(string txtName, string str)
	{
		GameObject[] texts = findWithNameDeepSet(txtName);
		// A null or empty string leaves the texts unchanged.
		if (str != null && str.Length > 0)
		foreach (var text in texts)
		{
			ObjectText o = text.GetComponent<ObjectText>();
			o.setTextAll(str);
			o.redraw();
		}
	}

}
