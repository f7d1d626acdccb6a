/*
 * Shows the player's current rating: Redraw swaps the doll model for the one the rating names and
 * sets the rating title. Init may arrive before or after init, and the started flag makes it
 * redraw only once init has run.
 */
using System;
using UnityEngine;

public class MenuRatingUp: Menu {
	
	private bool started;
	//----------------------------------------
	public MenuRatingUp():base(){ }
	//----------------------------------------
	public void Init(RecordRating rating, Action onCloseAction) {
		onKillAction = onCloseAction;
		if(started) 
			Redraw();
	}
	//----------------------------------------
	protected override void init() {
		started = true;
		Redraw();
	}
	//----------------------------------------
	private void Redraw() {
		var rating = RATINGS.getRating();
		
	//DOLL
		string dollPrefab = rating.visual;
		if(ACCOUNT.GetSex() == RecordAccount.SEX.MALE)
			dollPrefab += "-MAN";
		
		GameObject objDollOld = findWithNameDeep("doll");
		// The new doll copies the old one's position, rotation, parent, scale and name, so a later
		// findWithNameDeep("doll") finds it once the old one is deleted.
		GameObject objDollNew = Instantiate(Resources.Load(dollPrefab), objDollOld.transform.position, objDollOld.transform.rotation) 
			as GameObject;
		objDollNew.transform.parent = objDollOld.transform.parent;
		objDollNew.transform.localScale = objDollOld.transform.localScale;
		objDollNew.name = objDollOld.name;
		
		ObjBase.Delete(objDollOld);
		
	//TITLE
		SetText(gameObject, "txt-name", rating.name.getString());
	}
}
