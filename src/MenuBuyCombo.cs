/*
 * Sells steps, time, energy or a level for in-game money. Redraw shows the parts matching the mode
 * and swaps the buy button for an IAP button when the balance is short; onBuy re-checks the
 * balance, grants the item, charges, saves and closes with actionOk as kill action. Any other
 * close runs actionCancel, and in ENERGY mode the menu closes itself once energy recovers.
 */
using System;
using UnityEngine;

public class MenuBuyCombo : Menu
{
	public enum Mode { UNKNOWN, STEPS, TIME, ENERGY, LEVEL }
	Mode mode;

	Action
		actionOk,
		actionCancel;
	
	bool started = false;
	
	GameObject
		objCost,
		objValue,
		objEnergy,
		objLevel,
		objWait,
		objNoMoney,
		objButtonBuy,
		objButtonIAP;
	
	Money accountMoney;
	
	public void Init(Action actionOk, Action actionCancel, Mode mode){
		this.mode = mode;
		this.actionOk = actionOk;
		// actionCancel doubles as the default kill action, so closing without buying reports a
		// cancel; any leftover unhide stack is dropped.
		this.actionCancel = this.onKillAction = actionCancel;
		onKillUnhideList = null;
		
		if (started) { Redraw(); }
	}
	
	/// <summary>
	/// Only used in LEVEL mode; the Money overload sets it before delegating.
	/// </summary>
	Money costLevel = new Money();
	public void Init(Action actionOk, Action actionCancel, Money costLevel){
		this.costLevel = costLevel;
		
		Init(actionOk, actionCancel, Mode.LEVEL);
	}
	
	protected override void init() {
		attachTapAction("button-buy", onBuy);
		attachTapAction("button-iap", openIAP);
		
		// started is set after the first Redraw, so Init calls before Start only store state and
		// this Redraw draws it.
		Redraw(); started = true;
	}
	
	/// <summary>
	/// Each frame in ENERGY mode, below 1 energy the countdown is refreshed; otherwise the menu
	/// closes with its current kill action.
	/// </summary>
	protected override void Update_This(){
		if (mode==Mode.ENERGY){
			if (ACCOUNT.GetEnergy()<1) updateWait();
			else toKill = true;
		}
	}

	/// <summary>
	/// Restores actionCancel on reshow, since openIAP and Kill cleared onKillAction.
	/// </summary>
	protected override void onActivate() {
		if (actionCancel!=null)
			onKillAction = actionCancel;
		
		if (started) Redraw();
	}
	
	protected virtual Money getCost(){
		switch (mode){
		case Mode.STEPS: return ACCOUNT.GetStepCost();
		case Mode.TIME: return ACCOUNT.GetTimeCost();
		case Mode.ENERGY: return ACCOUNT.GetEnergyCost();
		case Mode.LEVEL: return costLevel;
		}
		
		// UNKNOWN has no cost and gets null.
		return null;
	}
	
	string getCountStr(){
		switch (mode){
		case Mode.STEPS: return ACCOUNT.GetStepCount().ToString();
		case Mode.TIME: return ACCOUNT.GetTimeCount().ToString();
		case Mode.LEVEL: return costLevel.ingame.ToString();
		// ENERGY shows a fixed 5, the amount UseBoughtItem grants.
		case Mode.ENERGY: return "5";
		}
		
		return null;
	}
	
	void Redraw(){
		Money cost = getCost();
		
		accountMoney = ACCOUNT.GetMoney();
		// special carries the star count; only ingame is compared below.
		accountMoney.special = ACCOUNT.GetStars();
		
		if (objCost==null) objCost = findWithNameDeep("COST");
		if (objValue==null) objValue = findWithNameDeep("VALUE");
		if (objEnergy==null) objEnergy = findWithNameDeep("VALUE-ENERGY");
		if (objLevel==null) objLevel = findWithNameDeep("VALUE-LEVEL");
		if (objWait==null) objWait = findWithNameDeep("WAIT");
		if (objNoMoney==null) objNoMoney = findWithNameDeep("txt-nomoney");
		if (objButtonBuy == null) objButtonBuy = findWithNameDeep("button-buy");
		if (objButtonIAP == null) objButtonIAP = findWithNameDeep("button-iap");
		
		// Only ingame money decides the buttons, e.g. cost 30 against a balance of 20 shows the
		// IAP button and the no-money text.
		if (cost.ingame>accountMoney.ingame) { objButtonBuy.SetActive(false); objButtonIAP.SetActive(true);  objNoMoney.SetActive(true); }
		else	{ objButtonBuy.SetActive(true); objButtonIAP.SetActive(false); objNoMoney.SetActive(false);}
		
		if (mode==Mode.ENERGY){
			objCost.SetActive(true);
			objWait.SetActive(true);
			objEnergy.SetActive(true);
			objValue.SetActive(false);
			objLevel.SetActive(false);
		}
		if (mode==Mode.STEPS || mode==Mode.TIME){
			objCost.SetActive(true);
			objWait.SetActive(false);
			objEnergy.SetActive(false);
			objValue.SetActive(true);
			objLevel.SetActive(false);
		}
		if (mode==Mode.LEVEL){
			objCost.SetActive(false);
			objWait.SetActive(false);
			objEnergy.SetActive(false);
			objValue.SetActive(false);
			objLevel.SetActive(true);
		}
		
		// LEVEL mode hides COST, so its price reaches only txt-value.
		if (mode!=Mode.LEVEL)
			SetPrice("COST", getCost()); 
		
		SetText("txt-value", getCountStr());
		
		string strItem = null;
		string strTitle = null;
		string strInfo = "info-additional";
		switch (mode){
		case Mode.ENERGY: strTitle = "no-energy"; break;
		case Mode.STEPS: strTitle = "no-steps"; strItem = "steps"; break;
		case Mode.TIME: strTitle = "no-time"; strItem = "sec"; break;
		
		case Mode.LEVEL: strTitle = "buy-level"; strInfo = "info-openlevel"; break;
		}
		
		if (strItem!=null) SetText("txt-name", RecordLocalization.getStringLoc(strItem).getString());
		if (strTitle!=null) SetText("txt-title", RecordLocalization.getStringLoc(strTitle).getString());
		SetText("txt-info", RecordLocalization.getStringLoc(strInfo).getString());
	}
	
	void updateWait(){
		float timeLeft = ACCOUNT.GetEnergyTime();
		if (timeLeft>0){
			// E.g. 125.7 s gives min 2 and sec 125 - 120 = 5, shown as 2:05.
			int min = Mathf.FloorToInt(timeLeft/60.0f);
			int sec = ((int)timeLeft) - min*60;
			
			string strSec = sec.ToString();
			if (sec < 10) strSec = "0" + strSec;
			
			SetText("txt-time", min.ToString()+":"+strSec);
		}else
			SetText("txt-wait", string.Empty);
	}
	
	void onBuy(){
		Money myMoney = ACCOUNT.GetMoney();
		Money costMoney = getCost();
		
		// Checked again against both currencies since the balance may have changed after Redraw;
		// the item is granted before the money is taken.
		if (myMoney.ingame>=costMoney.ingame && myMoney.real>=costMoney.real){
			UseBoughtItem();
			ACCOUNT.DecMoney(costMoney);
			ACCOUNT.Save();
			if (actionOk != null) onKillAction = actionOk;
			toKill = true;
		}else{
			openIAP();
		}
	}
	
	void UseBoughtItem(){
		// Bought energy is granted in or out of a level; only the analytics need the scene.
		if (mode == Mode.ENERGY) ACCOUNT.SetEnergy(5, true);
		if (GAME.currentScene!=null){ 
			switch (mode){
				case Mode.STEPS:
				FLURRY.sendEvent("Buy Steps", GAME.currentScene.id);
				break;
				
				case Mode.TIME:
				FLURRY.sendEvent("Buy Time", GAME.currentScene.id);
				break;
				
				case Mode.ENERGY:
				FLURRY.sendEvent("buy energy", GAME.currentScene.id);
				break;
			}
		}
	}

	void openIAP(){
		PUBLIC.OpenMenu("MENU-IAP")
			.GetComponent<MenuIAP>().Init(RecordLocalization.getStringLoc("nomoney").getString(), gameObject);
		
		// A null is pushed so Kill reactivates nothing, and the kill action is cleared so
		// actionCancel does not fire; MenuIAP holds this menu to show again.
		AddOnKillUnhide(null);
		onKillAction = null;
		toKill=true;
	}
	
	protected override void CatchMessage_This(string message){
		// Any account change redraws, so the shown buttons follow the balance.
		if (message == ACCOUNT.MESSAGE_CHANGED){
			Redraw();
		}
	}
}
