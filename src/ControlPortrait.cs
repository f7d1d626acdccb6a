/*
 * Shows one person's portrait. If the account has the person, it shows the name, the picture and a
 * fully opaque background; otherwise it shows empty text, hides the picture and sets the
 * background to half alpha. Init before Start only stores the ID, which Start then draws; after
 * Start, Init redraws at once.
 */
using UnityEngine;

public class ControlPortrait : TouchObject
{
	private string person_id;
	private bool started = false;
	
	private SpriteTextureMap2D pic;
	private SpriteTextureMap2D bg;
	
	public void Init(string id)
	{
		person_id = id;
		if (started) Redraw();
	}
	
	void Start ()
	{
		Redraw();
		started = true;
	}
	
	
	private void Redraw()
	{
		if (pic == null) pic = findWithNameDeep("pic").GetComponent<SpriteTextureMap2D>();
		if (bg  == null) bg  = findWithNameDeep("bg" ).GetComponent<SpriteTextureMap2D>();
		
		if (person_id != null && ACCOUNT.HasPerson(person_id))
		{		
			RecordPerson r = PERSONS.getPerson(person_id);
			MenuClass.SetText(gameObject, "txt", r.name.getString());		
			pic.gameObject.SetActive(true);
			
			pic.setPictureName(r.visual + ".png");
			bg.setAlpha(1);
		}
		else
		{
			MenuClass.SetText(gameObject, "txt", string.Empty);
			pic.gameObject.SetActive(false);		
			bg.setAlpha(0.5f);
		}
	}

}
