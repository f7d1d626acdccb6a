/*
 * Ten records are held in one static array in a fixed order. The string lookups scan it from the
 * start, and the int lookup indexes it directly. The type filter builds a fresh array each call.
 * The no-argument getPersons hands out the array itself rather than a copy.
 */
using System.Collections;

/// <summary>
/// The persons met in the scenes (LEVELS' person_id), in level order: the captives saved are
/// TARGET, the creatures banished are MONSTER. Nothing here touches ACCOUNT, whose constructor
/// uses this catalogue.
/// </summary>
public class PERSONS
{
	/// <summary>
	/// C# runs static initializers in textual order, so SAVED and BANISHED must stay above list;
	/// placed below it, every record's action would be null. All records of a type share the same
	/// instance.
	/// </summary>
	private static StringLocalized SAVED = new StringLocalized { en = "Saved", ru = "Спасён" };
	private static StringLocalized BANISHED = new StringLocalized { en = "Banished", ru = "Изгнан" };

	private static RecordPerson[] list = new RecordPerson[]
	{
		new RecordPerson { id = "PERSON_ID_GHOST",    visual = "person-ghost",    type = RecordPerson.Type.MONSTER, action = BANISHED, name = new StringLocalized { en = "Ghost", ru = "Призрак" } },
		new RecordPerson { id = "PERSON_ID_SISTERS",  visual = "person-sisters",  type = RecordPerson.Type.MONSTER, action = BANISHED, name = new StringLocalized { en = "Sisters", ru = "Сёстры" } },
		new RecordPerson { id = "PERSON_ID_CHILD1",   visual = "person-child1",   type = RecordPerson.Type.TARGET,  action = SAVED,    name = new StringLocalized { en = "Child 1", ru = "Ребёнок 1" } },
		new RecordPerson { id = "PERSON_ID_ELECTRO",  visual = "person-electro",  type = RecordPerson.Type.MONSTER, action = BANISHED, name = new StringLocalized { en = "Electro", ru = "Электро" } },
		new RecordPerson { id = "PERSON_ID_WEREWOLF", visual = "person-werewolf", type = RecordPerson.Type.MONSTER, action = BANISHED, name = new StringLocalized { en = "Werewolf", ru = "Оборотень" } },
		new RecordPerson { id = "PERSON_ID_PORTRAIT", visual = "person-portrait", type = RecordPerson.Type.MONSTER, action = BANISHED, name = new StringLocalized { en = "Portrait", ru = "Портрет" } },
		new RecordPerson { id = "PERSON_ID_ROSES",    visual = "person-roses",    type = RecordPerson.Type.MONSTER, action = BANISHED, name = new StringLocalized { en = "Roses", ru = "Розы" } },
		new RecordPerson { id = "PERSON_ID_CHILD2",   visual = "person-child2",   type = RecordPerson.Type.TARGET,  action = SAVED,    name = new StringLocalized { en = "Child 2", ru = "Ребёнок 2" } },
		new RecordPerson { id = "PERSON_ID_DUNGEON",  visual = "person-dungeon",  type = RecordPerson.Type.MONSTER, action = BANISHED, name = new StringLocalized { en = "Dungeon", ru = "Подземелье" } },
		new RecordPerson { id = "PERSON_ID_CHILD3",   visual = "person-child3",   type = RecordPerson.Type.TARGET,  action = SAVED,    name = new StringLocalized { en = "Child 3", ru = "Ребёнок 3" } },
	};

	public static bool HasPerson(string person_id)
	{
		return getPerson(person_id) != null;
	}

	// Null for a null or unknown id.
	public static RecordPerson getPerson(string person_id)
	{
		if (person_id == null) return null;
		foreach (RecordPerson person in list)
		{
			// String == compares by value and is case-sensitive. The first match is returned, and
			// the ids are distinct, so at most one record can match.
			if (person.id == person_id) return person;
		}
		return null;
	}

	// Null out of range.
	public static RecordPerson getPerson(int n)
	{
		// Valid indexes are 0 to 9. For example, 2 gives PERSON_ID_CHILD1, while 10 or -1 gives
		// null.
		if (n >= 0 && n < list.Length) return list[n];
		return null;
	}

	public static RecordPerson[] getPersons()
	{
		// This is the catalogue's own array, so a caller that writes into it changes every later
		// lookup.
		return list;
	}

	// Never null: no match gives an empty array.
	public static RecordPerson[] getPersons(RecordPerson.Type type)
	{
		// Matches are collected first because their count is not known in advance. The copy keeps
		// the list order, so TARGET gives CHILD1, CHILD2, CHILD3.
		ArrayList arr = new ArrayList();
		foreach (RecordPerson person in list)
		{
			if (person.type == type) arr.Add(person);
		}
		RecordPerson[] result = new RecordPerson[arr.Count];
		for (int i = 0; i < arr.Count; i++) result[i] = (RecordPerson)arr[i];
		return result;
	}
}
