/*
 * Builds the in-game interface. Init finds the TIME-SCALE child and configures its counter. Start
 * sets the level number and spawns one button for each weapon the account has unlocked. SetCounter
 * and ShakeCounter use the counter stored by Init, so Init must run before either of them.
 */
using UnityEngine;
using System.Collections;

public class InterfaceGame:ObjBase {

	ControlTimeScale timeScale;
	
	// Use this for initialization
	public void Init (float valCooper,float valSilver,float valGolden,ControlTimeScale.Type type) {
		timeScale=findWithNameDeep("TIME-SCALE").GetComponent<ControlTimeScale>();
		timeScale.Init(valCooper,valSilver,valGolden,type);
	}
	
	void Start() {
		initNavigator();
		initWeapons();
	}
	public void SetCounter(float val) {
		timeScale.SetValue(val);
	}
	
	void initNavigator() {
		GameObject go=findWithNameDeep("level");
		go.GetComponent<ControlSceneNumber>().Init(GAME.currentScene.id);
	}
	
	void initWeapons() {
		RecordWeapon[] weapons=WEAPON.GetList();
		if(weapons==null) return;
		System.Collections.ArrayList arr=new System.Collections.ArrayList();
		for(int i=0;i<weapons.Length;i++) {
			RecordWeapon weapon=weapons[i];
			if(weapon==null) continue;
			// A weapon is unlocked once the completed-scene count reaches its require_arena_n;
			// null entries are skipped.
			if(weapon.require_arena_n<=ACCOUNT.GetCompleteSceneCount()) {
				arr.Add(weapons[i].id);
			}
		}
		if(arr.Count==0) return;
		for(int i=0;i<arr.Count;i++) {
			GameObject go=Instantiate(Resources.Load("BUTTON-WEAPON"),transform.position,transform.rotation) as GameObject;
			go.name="BUTTON-WEAPON-"+(string)arr[i];
			ControlWeapon control=go.GetComponent<ControlWeapon>();
			if(control==null) control=go.AddComponent<ControlWeapon>();
			control.weapon_id=(string)arr[i];
			
			// Centres the buttons on x=0, 80 apart, at height 290; three buttons (i=0,1,2) land at
			// x=-80, 0 and 80.
			go.transform.position=	Vector3.right*(i-((arr.Count-1)/2f))*80+
									Vector3.up*290;
			go.transform.parent=transform;
		}
	}
	
	public void ShakeCounter() {
		ObjectScale os=timeScale.gameObject.AddComponent<ObjectScale>();
		os.scaleTime=1f;
		os.number=2;
		os.scaleTo=1.5f;
		os.activateOnTap();
	}
	
	
}
