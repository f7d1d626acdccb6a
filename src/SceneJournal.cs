using UnityEngine;
using System.Collections;

public class SceneJournal : SceneMain {
	/// <summary>
	/// Person ids in level order, skipping levels without one; returns null when none has one.
	/// </summary>
	private string[] getPersonsByLevels() {
		ArrayList list = new ArrayList();
		int n = LEVELS.getSCENESLen();
		int i;
		for(i=0; i < n; i++) {
			SceneData d = LEVELS.getSCENE(i);
			if (d.person_id != null) {
				list.Add (d.person_id);
			}
		}
		if (list.Count < 1) {
			return null;
		}
		string[] r = new string[list.Count];
		for(int j=0; j < list.Count; j++) {
			r[j] = (string)list[j];
		}
		return r;
	}
	
	/// <summary>
	/// Person ids reordered so persons tied to levels come first, in level order; the rest follow.
	/// </summary>
	private string[] getPersons() {
		RecordPerson[] persons = PERSONS.getPersons ();
	
		string[] result = new string[persons.Length];
		string[] byLevel = getPersonsByLevels();

		for (int i=0; i < result.Length; i++) {
			result[i] = persons[i].id;
		}
		
		//===== sort by level
		int k = 0;
		for (int i=0; byLevel != null && i < byLevel.Length; i++) {
			for (int j=k; j < result.Length; j++) {
				// Swaps the match into the next free slot k; a person already placed (an id that
				// several levels share) lies before k and is not moved again.
				if (result[j] == byLevel[i]) {
					string s = result[j];
					result[j] = result[k];
					result[k++] = s;
				}
			}
		}
		return result;
	}
	
	protected override int getCurrentN() {
		return 0;
	}
	
	/// <summary>
	/// Fills ITEM slots in index order and hides the extras.
	/// </summary>
	protected override void initPage() {
		GameObject[] list = GameObject.FindGameObjectsWithTag("ITEM");
		list = PUBLIC.SortByIndex(list);
		

		string[] persons = this.getPersons();
		for(int i=0; i < list.Length; i++) {
			if (i < persons.Length) {
				list[i].AddComponent<SceneJournalItem>().Init(persons[i]);
			}
			else {
				list[i].SetActive(false);
			}
		}
	}
}
