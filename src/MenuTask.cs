/*
 * Shows a level's task before it starts and spends energy to start it. Init loads the scene data
 * and redraws once init has found the more button. RedrawTask wraps the task text, falls back to a
 * short default with a more button when the text runs past six lines, and positions the text with
 * correctTaskPos. onStart either spends one energy and sets the start message, or opens the energy
 * purchase menu.
 */
using System;
using UnityEngine;

public class MenuTask : Menu {
	private SceneData sceneData;
	private GameObject buttonMore;
	private bool started = false;
	//--------------------------------
	public MenuTask():base(){}
	//--------------------------------
	public void Init(string scene_id) {
		this.sceneData = LEVELS.getSCENE (scene_id);
		if(started) {
			Redraw ();
		}
	}
	//--------------------------------
	protected override void init (){
		
		buttonMore = findWithNameDeep ("button-more");
		attachTapAction ("button-more", onMore);
		
		Redraw ();
		
		started = true;
	}
	//--------------------------------
	private void correctTaskPos(string str) {
		// txt-task is placed dy above the header, where dy in font sizes is half the newline count
		// minus the lines before the % marker, or minus one without a marker. Example: four
		// newlines with % after the third give dy = (4 / 2 - 3) * fontSize = -fontSize.
		int hideLines = 1;
		int linesCount = 0;
		for(int i = 0; i < str.Length; i++)
			if(str[i] == '\n')
				linesCount++;
		if(str.Contains("%")) {
			hideLines = 0;
			for(int i = 0; i < str.Length && str[i] != '%'; i++)
				if(str[i] == '\n')
					hideLines++;
		}
		
		GameObject objHeader 	= findWithNameDeep("txt-task-title");	
		GameObject textObj 	= findWithNameDeep("txt-task");
		
		float fontSize = objHeader.GetComponent<ObjectText>().FontSize;
		
		float dy = (linesCount / 2.0f - hideLines) * fontSize;
		
		textObj.transform.localPosition = objHeader.transform.localPosition + Vector3.up * dy;
	}
	//--------------------------------
	private int linesCount (string str)
	{
		if (str == null || !str.Contains ("\n")) 
			return 1;
		// Counts lines as newlines plus one, so null or single-line text gives 1.
		int c = 1;
		for (int i = 0; i < str.Length; i++)
			if (str [i] == '\n')
				c++;
		return c;
	}
	//--------------------------------
	private void Redraw (){
		RedrawTask (true);
		SetText ("txt-title", sceneData.title.getString());

		// If both targets are set, the step text written second replaces the time text.
		if (sceneData.timeCooper > 0) {
			SetText ("txt-task", sceneData.timeCooper.ToString() + " "
               + RecordLocalization.GetSeconds(sceneData.timeCooper).getString());
		}
		
		if (sceneData.stepCooper > 0)
			SetText ("txt-task", sceneData.stepCooper.ToString() + " "
                + RecordLocalization.GetSteps(sceneData.stepCooper).getString());
		
		attachTapAction ("button-start", onStart);
	}
	//--------------------------------
	private void RedrawTask (bool isDefault)
	{
		string task = sceneData.task.getString ();
		task = formatTask (task, 29);
		// Only the default pass swaps in the short text; onMore calls with false to show the full
		// task and hide the button.
		if (linesCount (task) > 6 && isDefault) {
			task = RecordLocalization.getStringLoc("task-default").getString();
			task = formatTask (task, 29);
			
			buttonMore.SetActive(true);
			
		} else {
			buttonMore.SetActive(false);
		}
		correctTaskPos (task);
		SetText ("txt-task-title", task.Replace ('%', ' '));
	}
	//--------------------------------
	private string formatTask(string str, int strLen) {
		string[] arr = str.Split ('\n');
		if (arr == null || arr.Length < 1)
			return str;
		string res = string.Empty;
		for (int i = 0; i < arr.Length; i++) {
			if (i > 0)
				res += '\n';
			string formatStr = PUBLIC.formatString (arr [i], strLen);
			if (formatStr == null || formatStr.Length < 1)
				formatStr = " ";
			res += formatStr; 
		}
		return res;
	}
	//--------------------------------
	private void onMore() {
		RedrawTask (false);
		FLURRY.sendEvent ("ButtonMore Tap", sceneData.id);
	}
	//----------------------------------
	private void onStart() {
		// Both branches set toKill, and only the branch that spends and saves energy sets the
		// start message.
		if(ACCOUNT.GetEnergy() > 0) {
			ACCOUNT.SpendEnergy();
			ACCOUNT.Save();
			
			onKillMessage = GAME.MESSAGE_START;
		} else {
			openBuyEnergy();
			onKillMessage = null;
		}
		toKill = true;
	}
	//-------------------------------------
	private void openBuyEnergy() {
		MenuBuyCombo buy = PUBLIC.OpenMenu ("MENU-BUY-COMBO").GetComponent<MenuBuyCombo>();
		buy.Init(null, null, MenuBuyCombo.Mode.ENERGY);
		// The purchase menu is given this menu's object through AddOnKillUnhide.
		buy.AddOnKillUnhide (gameObject);
	}
}
