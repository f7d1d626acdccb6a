/*
 * Serializable shop entry pairing an item id with its Money cost.
 */
using UnityEngine;

[System.Serializable]
public class RecordShop {
	public string id;
	public Money cost;
}
