/*
 * Shows a person's picture, name and task, and the next person in LEVELS.GetPersonIds order or
 * dashes when none. Init before Start only stores the id for init to draw; after Start it redraws
 * at once.
 */
using UnityEngine;
using System;

public class MenuAchivement : Menu
{
	string person_id=null;
	bool started = false;
	
	public void Init(string person_id, Action onCloseAction){
		this.onKillAction = onCloseAction;
		this.person_id = person_id;
		if (started) Redraw();
	}
	

	protected override void init() {
		started = true;
		Redraw();
	}
	
	/// <summary>
	/// Returns the id after a match; the last id and an unknown id both give null.
	/// </summary>
	string getNextPersonId(string id){ string[] persons = LEVELS.GetPersonIds();
		for (int i=0; i<persons.Length-1; i++){
			if (persons[i] == id) return persons[i+1];
		}
		
		return null;
	}
	
	void Redraw()
	{	RecordPerson person = PERSONS.getPerson(person_id);
		if (person!=null){
			SetPicture("pic", "pic-"+person.visual+".png");
			SetText("txt-name", person.name.getString());
			SetText("txt-task", person.action.getString());
		}
		
		RecordPerson nextPerson = PERSONS.getPerson(getNextPersonId(person_id));
		if (nextPerson!=null){
			SetText("txt-next-name", nextPerson.name.getString());
			SetText("txt-next-task", nextPerson.action.getString());
		}else{
			SetText("txt-next-name", "- - -");
			SetText("txt-next-task", "- - -");
		}
			
	}
}
