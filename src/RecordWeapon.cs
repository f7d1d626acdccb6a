/*
 * Serializable weapon record: id, visual name, weapon kind, a time value and a required arena
 * number.
 */
using UnityEngine;

[System.Serializable]
public class RecordWeapon {
	public enum WeaponType { FINDER, SOLVER, TIMER};
	
	public string         	id;
	public string         	visual;
	public WeaponType     	type;
	public float			add_time;
	public int				require_arena_n;
	
}
