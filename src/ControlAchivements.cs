/*
 * Shows achievement progress as text, either as a percentage or as count/total. The count is the
 * account's unlocked person IDs for the chosen type, or target and monster IDs together for TOTAL.
 * The total is the number of persons PERSONS holds for that type. The text is rebuilt on each call
 * until the count reaches the total, and after that it is cached.
 */
using UnityEngine;
using System;
using System.Collections;

public class ControlAchivements : ControlText
{
	public Type type;
	
	string str;
	public bool percent = true;
	
	private bool isNull = true;

	public enum Type 
	{
		TOTAL,
		HUMAN,
		MONSTERS
	};


	//	GET 
	private string[] getRealList(string[] person_ids)
	{
		// Returns null both for null input and when no ID matches, so callers count either case as
		// zero.
		if (person_ids == null) return null;
	
		ArrayList arr = new ArrayList();
		for (int i = 0; i < person_ids.Length; i++) if (PERSONS.HasPerson(person_ids[i])) arr.Add(person_ids[i]);
		if (arr.Count < 1) return null;
		
		string[] ids = new string[arr.Count];
		for (int i = 0; i < arr.Count; i++) ids[i] = (string)arr[i];
		return ids;
	}
	
	private string getRate()
	{
		switch (type)
		{
			case Type.HUMAN: 	return getRate(RecordPerson.Type.TARGET);
			case Type.MONSTERS: return getRate(RecordPerson.Type.MONSTER);
		}	
		// TOTAL, and any other value, counts targets and monsters together.
		return getRateTotal();
	}


	private string getStr(int nTop, int nBott)
	{
		// A full count turns on caching in getStringValue: no later unlock can change it.
		if (nTop == nBott) isNull = false;
	
		if (percent)
		{
			// For 3 of 8 this gives 300/8 = 37.5, which floors to "37%".
			return Mathf.FloorToInt((float)(100 * nTop) / nBott) + "%";
		}
		return nTop.ToString() + "/" + nBott.ToString();	
	}
	
	private string getRate(RecordPerson.Type type)
	{
		int c = 0;
		RecordPerson[] persons = PERSONS.getPersons(type);
		// IDs the account holds but PERSONS does not know are left out of the count.
		string[] 	   achivGets = getRealList(ACCOUNT.GetPersonIds(type));
		if (achivGets != null) c = achivGets.Length;
		
		return getStr (c, persons.Length);
	}
	
	private string getRateTotal()
	{
		int c = 0;
		RecordPerson[] persons = PERSONS.getPersons();
		string[] targets = getRealList(ACCOUNT.GetPersonIds(RecordPerson.Type.TARGET));
		string[] monsters = getRealList(ACCOUNT.GetPersonIds(RecordPerson.Type.MONSTER));
		if (targets != null) c += targets.Length;
		if (monsters != null) c += monsters.Length;
		
		return getStr (c, persons.Length);
	}
	
	protected override string getStringValue ()
	{
		// Until every person is counted, the rate is recomputed on each call so each unlock
		// shows. After that the text is cached.
		if (isNull || str == null)
		{
			str = getRate();		
		}
		return str;
	}
}
