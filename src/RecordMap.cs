/*
 * Serializable map record holding an id, a name, a visual name and the map's arenas.
 */
using UnityEngine;

[System.Serializable]
public class RecordMap {
	public string     id;
	public string     name;
	public string     visual;
	public RecordArena[] arenas;
	
}
