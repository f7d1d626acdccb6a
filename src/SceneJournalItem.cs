/*
 * Journal cell for one character. Init stores the person id, and Redraw fills in name, picture,
 * state and action text depending on whether the account has that person.
 */
using UnityEngine;

public class SceneJournalItem : TouchObject {
	private string person_id;
	private bool started = false;
	SpriteTextureMap2D pic;
	SpriteTextureMap2D bg;
	
	/// <summary>
	/// Init can run before Start when called right after AddComponent, and then Start does the
	/// drawing. A call after Start redraws at once.
	/// </summary>
	public void Init(string id) {
		this.person_id = id;
		if (this.started) {
			this.Redraw();
		}
	}
	
	void Start() {
		this.Redraw();
		this.started = true;
	}
	
	/// <summary>
	/// Looks up "pic" and "bg" once and reuses them afterwards.
	/// </summary>
	private void Redraw() {
		PUBLIC.OutDebug (">>>>>>>>>>>>>>> redraw: " + this.name + " id=" + this.person_id);
		if (this.pic == null) {
			this.pic = this.findWithNameDeep("pic").GetComponent<SpriteTextureMap2D>();
		}
		if (this.bg == null) {
			this.bg = this.findWithNameDeep("bg").GetComponent<SpriteTextureMap2D>();
		}
		RecordPerson person = PERSONS.getPerson(this.person_id);
		if (person != null) MenuClass.SetText(this.gameObject, "txt-name", person.name.getString());
		// An owned TARGET person gets the highlighted cell and yellow task text; other owned
		// persons get the plain cell and white text. Otherwise the cell is dimmed to 0.3 alpha,
		// the picture is hidden and the state reads "- - -".
		if (ACCOUNT.HasPerson(person_id) && person != null) {
			this.pic.setPictureName (person.visual + ".png");
			MenuClass.SetText(this.gameObject, "txt-state", new StringLocalized() { en = "COMPLETE", ru = "ГОТОВО"}.getString());
			if (person.type == RecordPerson.Type.TARGET) {
				this.bg.setPictureName ("item-cell-best.png");
				MenuClass.SetText(this.gameObject, "txt-task", person.action.getString(), FONT.FontType.YELLOW);
			}
			else {
				this.bg.setPictureName ("item-cell.png");
				MenuClass.SetText(this.gameObject, "txt-task", person.action.getString(), FONT.FontType.WHITE);
			}
		}
		else {
			this.bg.setPictureName ("item-cell.png");
			this.bg.setAlpha (0.3f);
			this.pic.setAlpha (0);
			MenuClass.SetText(this.gameObject, "txt-state", "- - -");
			if (person != null) MenuClass.SetText(this.gameObject, "txt-task", person.action.getString(), FONT.FontType.WHITE);
		}
	}
}
