/*
 * Supplies English and Russian UI strings by key through one lazily created instance. The
 * constructor passes the built-in table and a fixed file name to XMLStoreClass.LoadAndSave. When
 * that returns a table, the returned table is searched first and the built-in one becomes the
 * fallback. getStringLoc searches both tables in that order and, when nothing matches, echoes the
 * key back. GetSeconds and GetSteps build count-dependent word forms in both languages without
 * using either table.
 */
using UnityEngine;

[System.Serializable]
public class RecordLocalization : XMLStoreClass {
	/// <summary>
	/// Stays null unless the constructor got a table back. It then holds the built-in entries,
	/// which are searched after the loaded ones.
	/// </summary>
	private StringLocalized[] strsHardcoded = null;
	/// <summary>
	/// Built-in table. After a successful load this field is replaced by the loaded entries, so
	/// lookups see the loaded text first.
	/// </summary>
	private StringLocalized[] strs = new StringLocalized[] {
		new StringLocalized() { key="ID_SOLVER", en="Super Brain", ru="Супер-мозг"}
		, new StringLocalized() { key="ID_FINDER", en="Super Search", ru="Супер-поиск"}
		, new StringLocalized() { key="ID_SOLVER-about", 
			en="Guess the secret word immediately.\nCan be activated only if all leters was found!", 
			ru="Отгадывает секретное слово. Работает только в режиме разгадывания слова."}
		, new StringLocalized() { key="ID_FINDER-about", 
			en="Find all of the hidden letters.\nCan be activated until all the letters was found!", 
			ru="Находит все спрятанные буквы. Работает только в режиме поиска букв."}
		, new StringLocalized() { key="no-energy", en="NOT ENOUGHT\nENERGY!", ru="НЕ ХВАТАЕТ\nЭНЕРГИИ!"}
		, new StringLocalized() { key="no-time", en="TIME\nIS OVER!", ru="ВРЕМЯ\nЗАКОНЧИЛОСЬ!"}
		, new StringLocalized() { key="no-steps", en="STEPS\nIS OVER!", ru="ХОДЫ\nКОНЧИЛИСЬ!"}
		, new StringLocalized() { key="buy-level", en="OPEN LEVEL\nFOR COINS", ru="ОТКРЫТЬ УРОВЕНЬ\nЗА МОНЕТЫ"}
		, new StringLocalized() { key="no-money", en="Not enought money!", ru="Не хватает денег!"}
		, new StringLocalized() { key="buy", en="buy", ru="купи"}
		, new StringLocalized() { key="sec", en="seconds", ru="секунд"}
		, new StringLocalized() { key="steps", en="steps", ru="ходов"}
		, new StringLocalized() { key="at", en="at", ru="через"}
		, new StringLocalized() { key="nomoney", en="NOT ENOUGHT\nMONEY?", ru="НЕ ХВАТАЕТ\nДЕНЕГ?"}
		, new StringLocalized() { key="buymoney", en="BUY COINS", ru="КУПИТЬ МОНЕТЫ"}
		, new StringLocalized() { key="congratulation", en="CONGRATULATION!", ru="ПОЗДРАВЛЯЕМ!"}
		, new StringLocalized() { key="loading", en="LOADING...", ru="ЗАГРУЗКА..."}
		, new StringLocalized() { key="score", en="score", ru="баллы"}
		, new StringLocalized() { key="info-additional", en="You can buy\nadditional:", ru="Вы можете купить\nдополнительно:"}
		, new StringLocalized() { key="info-openlevel", en="Cost for\nunlock level:", ru="Стоимость\nразблокирования:"}
		, new StringLocalized() { key="missed", en="You missed", ru="Вам не хватает"}
		, new StringLocalized() { key="coins", en="coins", ru="монет"}
		, new StringLocalized() { key="task-default", en="You have to find all letters and pick up the spell in\n % ", 
								ru="Необходимо найти все буквы,\nа затем в течение\n % \nподобрать заклинание."}
		, new StringLocalized() { key="for", en="for", ru="за"}
		

	};
	
	public RecordLocalization() : base() {
		// The cast expects LoadAndSave to return a StringLocalized array or null. Null leaves the
		// built-in table as the only one.
		StringLocalized[] fileStrs = (StringLocalized[])XMLStoreClass.LoadAndSave(this.strs, FileName());
		if (fileStrs != null) {
			this.strsHardcoded = strs;
			this.strs = fileStrs;
		}
	}
	
	/// <summary>
	/// Created on the first getStringLoc call and reused afterwards, so the constructor and its
	/// file access run only once per run.
	/// </summary>
	static RecordLocalization record = null;
	
	string FileName() {
		return "0-localizations.xml";
	}
	
	/// <summary>
	/// Matches either the key or the English text, so "loading" and "LOADING..." find the same
	/// entry. Within each table the first match in array order wins.
	/// </summary>
	public static StringLocalized getStringLoc(string strKey) {
		if (record == null) {
			record = new RecordLocalization();
		}
		
		if (record.strs != null) {
			foreach (StringLocalized loc in record.strs) {
				if(loc.key == strKey || loc.en == strKey) {
					return loc;
				}
			}
		}

				
		if (record.strsHardcoded != null) {
			foreach (StringLocalized loc in record.strsHardcoded) {
				if(loc.key == strKey || loc.en == strKey) {
					return loc;
				}
			}
		}

		// An unknown key comes back as itself in both languages, so "foo" yields en="foo" and
		// ru="foo". Missing entries show up as raw keys instead of failing.
		return new StringLocalized() { key=strKey, en=strKey, ru=strKey};
	}
	
	/// <summary>
	/// Keeps only the last decimal digit: 7 stays 7, 23 becomes 3, 104 becomes 4. Every negative
	/// number is below 10, so it comes back unchanged.
	/// </summary>
	static int cutN(int n) {
		if (n < 10) {
			return n;
		}
		return n % 10;
	}
	
	/// <summary>
	/// English uses the singular for 1 and also for 0 or negative counts. Russian starts from the
	/// genitive plural and switches on the last digit: 1 gives "секунда" and 2–4 give "секунды".
	/// For example, 21 gives "секунда", while 112 keeps "секунд" because 112 % 100 is 12. The
	/// result has no key, so it is not tied to any table entry.
	/// </summary>
	public static StringLocalized GetSeconds(int secs) {
		string ru = "секунд";
		string en = "seconds";
		if (secs <= 1) {
			en = "second";
		}
		
		// Counts ending in 11 to 14 end in 1 to 4 but keep the genitive plural in Russian.
		if (secs % 100 < 11 || secs % 100 > 14) {
			int n = cutN(secs);
			switch(n) {
				case 1: ru = "секунда"; break;
				case 2: ru = "секунды"; break;
				case 3: ru = "секунды"; break;
				case 4: ru = "секунды"; break;
			}
		}
		
		return new StringLocalized() { en=en, ru=ru};
	}
	
	/// <summary>
	/// Same rule as GetSeconds, applied to moves: 1 and 31 give "ход", 3 gives "хода", and 13 and 0
	/// keep "ходов". English is "step" for any count of 1 or less.
	/// </summary>
	public static StringLocalized GetSteps(int steps) {
		string ru = "ходов";
		string en = "steps";
		if (steps <= 1) {
			en = "step";
		}
		
		if (steps % 100 < 11 || steps % 100 > 14) {
			int n = cutN(steps);
			switch(n) {
				case 1: ru = "ход"; break;
				case 2: ru = "хода"; break;
				case 3: ru = "хода"; break;
				case 4: ru = "хода"; break;
			}
		}
		
		return new StringLocalized() { en=en, ru=ru};
	}
	
}
