/*
 * Serializable description of a character: id, localized name and action text, visual name and its
 * kind.
 */
using UnityEngine;

[System.Serializable]
public class RecordPerson {
	/// <summary>
	/// UNKNOWN is the first member, so it is the default value of a fresh record.
	/// </summary>
	public enum Type { UNKNOWN, TARGET, MONSTER};
	
	public string id;
	public StringLocalized name;
	public string visual;
	public Type type;
	public StringLocalized action;
	
}
