/*
 * Static price list of two purchasable items, ID_SOLVER for 50 and ID_FINDER for 30 in-game coins,
 * looked up by id.
 */
using UnityEngine;

public class SHOP {

	static RecordShop[] list = new RecordShop[] {
		new RecordShop() {
			id = "ID_SOLVER",
			cost = new Money() { ingame = 50}
		},
		new RecordShop() {
			id = "ID_FINDER",
			cost = new Money() { ingame = 30}
		}
	};
	
	/// <summary>
	/// Returns the shared static array itself, so changes made through it affect every later
	/// lookup.
	/// </summary>
	public static RecordShop[] GetList() {
		return list;
	}
	
	/// <summary>
	/// Linear search on id. Returns null for an unknown id, so callers must check before reading
	/// cost.
	/// </summary>
	public static RecordShop GetItem(string id) {
		foreach(RecordShop s in list) {
			if (s.id == id) {
				return s;
			}
		}
		
		return null;
	}
}
