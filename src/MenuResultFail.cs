/*
 * Shows a failed level's title and hidden word. Init stores both and redraws, init also redraws,
 * and until Init runs both texts are empty strings.
 */
using UnityEngine;


public class MenuResultFail : Menu {
	private string word = string.Empty;
	private string message = string.Empty;
	//----------------------------------------
	public MenuResultFail():base(){	}
	//----------------------------------------
	public void Init(string title, string hiddenword) {
		this.word = hiddenword;
		this.message = title;

		Redraw();
	}
	//----------------------------------------
	protected override void init() {
		Redraw();
	}
	//----------------------------------------
	private void Redraw() {
		SetText ("txt-word", word);
		SetText ("txt-title", message);
	}
}
