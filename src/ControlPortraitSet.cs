/*
 * Adds a ControlPortrait to each child, in SortByIndex order. The i-th child gets the i-th
 * person's ID when the account has that person; otherwise it gets an empty portrait.
 */
using UnityEngine;

public class ControlPortraitSet : TouchObject
{


	// Use this for initialization
	void Start () 
	{
		GameObject[] all = new GameObject[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
			all[i] = transform.GetChild(i).gameObject;
			
		all = PUBLIC.SortByIndex(all);

		for (int i = 0; i < all.Length; i++)
		{
			RecordPerson person = PERSONS.getPerson(i);
			if (person != null && ACCOUNT.HasPerson(person.id))
				all[i].AddComponent<ControlPortrait>().Init(person.id);
			else
				all[i].AddComponent<ControlPortrait>();
		}
		
	}

}
