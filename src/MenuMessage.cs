/*
 * Shows one value in a named text field with an OK button; OK closes with actionOk, any other
 * close runs actionCancel, restored each time the menu is reactivated.
 */
using System;
using UnityEngine;

public class MenuMessage : Menu
{
	Action 
		actionOk,
		actionCancel;

	string valueName, valueStr;
	
	public void Init(string valueName, string valueStr, Action actionOk, Action actionCancel){
		this.valueName = valueName;
		this.valueStr = valueStr;
		this.actionCancel = this.onKillAction = actionCancel; 
		this.actionOk = actionOk;
	} 
	
	protected override void init() {
		attachTapAction("button-ok", onOk);
		
		Redraw();
	}
	
	protected override void onActivate() {
		if (actionCancel!=null)
			onKillAction = actionCancel;
	}
	
	void onOk(){
		Debug.Log("--- onOk --- ");
		onKillAction = actionOk;
		toKill = true;
	}
	
	void Redraw(){
		SetText(valueName, valueStr);
	}
}
