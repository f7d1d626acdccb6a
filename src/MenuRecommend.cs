/*
 * Offers the available weapons the player has none of. getRequiredWeapons builds that list, and
 * Redraw stores it and builds one button per entry under the weapons child. onActivate compares
 * the stored list with a fresh one: it redraws on a change, or sets toKill once nothing is
 * missing. Tapping a button leads to onShop.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuRecommend : Menu {
	
	private Weapon[] weapons;
	//--------------------------------------
	public MenuRecommend():base(){ }
	//--------------------------------------
	protected override void init(){
		Redraw();		
	}
	//--------------------------------------
	protected override void onActivate() {
		if(redrawRequired()) {
			if(getRequiredWeapons() != null)
				Redraw();
			else 
				toKill = true;
		}
	}
	//--------------------------------------
	private bool redrawRequired() {
		// Two null lists count as equal; otherwise the lists differ on null versus non-null, on
		// length, or on any id or count at the same index.
		Weapon[] newWeapons = getRequiredWeapons();
		if(weapons == null && newWeapons == null)
			return false;
		if(weapons != null && newWeapons == null)
			return true;
		if(weapons == null && newWeapons != null)
			return true;
		if(weapons.Length != newWeapons.Length)
			return true;
		for(int i = 0; i < newWeapons.Length; i++)
			if(weapons[i].id != newWeapons[i].id || weapons[i].count != newWeapons[i].count)
				return true;
		return false;
	}
	//--------------------------------------
	private Weapon[] getRequiredWeapons() {
		RecordWeapon[] available = WEAPON.GetAvailableList();
		if(available == null)
			return null;
		
		ArrayList missing = new ArrayList();
		for(int i = 0; i < available.Length; i++) 
			if(ACCOUNT.GetWeaponCount (available[i].id) <= 0)
				missing.Add(available[i]);
		
		// Null here, like a null available list, means nothing is missing, and onActivate then
		// sets toKill.
		if(missing.Count < 1)
			return null;
		
		Weapon[] array = new Weapon[missing.Count];
		for(int i = 0; i < array.Length; i++) {
			RecordWeapon item = (RecordWeapon)missing[i];
			array[i] = new Weapon {id = item.id, count = ACCOUNT.GetWeaponCount(item.id) };
		}
		
		return array;
	}
	//--------------------------------------
	private void Redraw() {
		weapons = getRequiredWeapons();
		GameObject obj = findWithNameDeep("weapons");
		
		// Old buttons go when nothing is missing or the count changed, and a matching count keeps
		// and reuses them. The children are copied first because each deletion removes a child
		// from the transform at once, which would shift the indexes.
		if(obj.transform.childCount > 0 && (weapons == null || obj.transform.childCount != weapons.Length)) {
			GameObject[] toDelete = new GameObject[obj.transform.childCount];
			for(int i = 0; i < obj.transform.childCount; i++)
				toDelete[i] = obj.transform.GetChild(i).gameObject;
			foreach(var item in toDelete)
				ObjBase.Delete(item);
		}
		
		if(weapons != null) {
			if(obj.transform.childCount == 0) {
				for(int i = 0; i < weapons.Length; i++) {
					GameObject item = Instantiate(Resources.Load ("BUTTON-WEAPON")) as GameObject;
					item.transform.parent = obj.transform;
					// Buttons sit 110 units apart, centred on the parent: 3 weapons get x offsets
					// -110, 0 and 110, and 2 weapons get -55 and 55.
					item.transform.localPosition = Vector3.right * 110 * (-(weapons.Length - 1) / 2.0f + i);
				}
			}
			for(int i = 0; i < weapons.Length; i++) {
				GameObject item = obj.transform.GetChild(i).gameObject;
				ControlWeapon control = item.GetComponent<ControlWeapon>();
				if(control == null) 
					control = item.AddComponent<ControlWeapon>();
				
				control.Init(weapons[i].id, true, gameObject);
				control.ToRedraw();
				control.onTapActionExtern = onShop;
			}
		}
	}
	//---------------------
	private void onShop() {
		AddOnKillUnhide( null );
		Close ();
	}
}
