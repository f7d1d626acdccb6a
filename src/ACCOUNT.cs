/*
 * Keeps the player's saved account (money, energy, scene results, weapons, persons, unlocked
 * scenes and settings) in one RecordAccount, which is read from and written to an encrypted file
 * through the inherited store calls. Most static methods lazily build one shared instance. Its
 * constructor loads the file and then repairs the data: retired weapon ids are moved, persons are
 * re-added from played scenes, person ids are filtered and deduplicated, and a score of zero or
 * less is rebuilt. Some static setters save at once, while others change only memory and wait for
 * a later Save. Scene rewards and the energy refill delay come from pure static formulas.
 */
using UnityEngine;

using System;
using System.Collections;

//----->> XMLStoreClass
public class ACCOUNT : XMLStoreClass {

	/// <summary>
	/// Broadcast through ROOT after each AddMoney call, and so after DecMoney as well.
	/// </summary>
	public const string MESSAGE_CHANGED = "MESSAGE_ACCOUNT_CHANGED";
	public const int MAX_ENERGY = 5;

	//
	public ACCOUNT()
	{
		// load must fill record first, because every later step reads it; when there is nothing to
		// load, load also creates and saves a default record.
		load();
		switchOldWeapon("ID_HAT", "ID_SOLVER");
		switchOldWeapon("ID_HUMMER", "ID_FINDER");
		checkPersons();
		correctPersonIds();
		checkScore();
	}

	// 1 - ENERGY - BEGIN
	private static Money ENERGY_COST = new Money{ingame = 20};

	// 2 - TIME - BEGIN
	private static Money TIME_COST = new Money{ingame = 5};
	private static int TIME_COUNT = 5;

	// 3 - STEP - BEGIN
	private static Money STEP_COST = new Money{ingame = 5};
	private static int STEP_COUNT = 3;

	//

	// ACCOUNT
	private static ACCOUNT account = null;

	/// <summary>
	/// All persisted state lives here; every accessor reads or replaces its fields.
	/// </summary>
	private RecordAccount record;
	/// <summary>
	/// Set after a successful load or any save; Exist returns it.
	/// </summary>
	private bool fileExist = false;

	/// <summary>
	/// Seconds to wait for one energy point, given the number of solved scenes: f = an·level² +
	/// bn·level, with coefficients that make the curve pass through (D, U) and (M, L). Here an =
	/// 3600/12000 = 0.3 and bn = 6 − 3 = 3, so 0 solved gives 0 s, 10 solved give 30+30 = 60 s and
	/// 40 solved give 480+120 = 600 s. From 105 solved on, the cap H applies (110 gives 3960, which
	/// becomes 3600), and the result is truncated to whole seconds.
	/// </summary>
	public static long CalcEnergyDTime(int level) {
		float H = 3600.0f; //хардлимит (1 час)
		float U = 60.0f;   //сколько надо ждать восстановления энергии, когда сделан максимум дней (1 мин)
		float D = 10.0f;   //сколько дней надо разгадать чтобы время ожидания стало 1 мин (10 дней)
		float L = 600.0f;  //сколько надо ждать когда ничего не сделано (10 мин)
		float M = 40.0f;   //сколько дней надо разгадать чтобы ждать U
		
		float an = ((L * D) - (U * M)) / (D * M * (M -  D));
		float bn =  (U / D) - (an * D);
		
		float f = (an * Mathf.Pow (level, 2) + bn * level);
		
		return (long)Mathf.Min (f, H); //время в секундах
	}

	/// <summary>
	/// Rebuilds the score only when it is zero or below, counting each result as a first-time
	/// award: GetScore(base, stars, 0) for base 10 gives 3 for one star, 6 for two and 10 for
	/// three. Results whose scene or award is gone add nothing.
	/// </summary>
	private void checkScore() {
		if (record.score <= 0 && record.results != null) {
			foreach (RecordResult result in record.results) {
				SceneData scene = LEVELS.getSCENE(result.scene_id);
				if (scene != null && scene.award != null) {
					record.score += GetScore(scene.award.score, result.stars, 0);
				}
			}
		}
	}

	/// <summary>
	/// Moves the whole stock of a retired weapon id onto its replacement, adding to any stock
	/// already held there, then drops the old entry; nothing happens when none of the old weapon is
	/// held.
	/// </summary>
	private void switchOldWeapon(string idFrom, string idTo) {
		uint count = getWeaponCount(idFrom);
		if (count > 0) {
			PUBLIC.OutDebug(">>>>>>>>>>>>> switch weapon " + idFrom + " to " + idTo + " count=" + count);
			addWeaponCount(idTo, (int)count);
			removeWeapon(idFrom);
		}
	}

	/// <summary>
	/// Grants the person of every scene that has a result, whatever its stars; addPerson skips ids
	/// already held.
	/// </summary>
	private void checkPersons() {
		if (record.results != null) {
			foreach (RecordResult result in record.results) {
				if (result != null) {
					SceneData scene = LEVELS.getSCENE(result.scene_id);
					if (scene != null && scene.person_id != null) {
						addPerson(scene.person_id);
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps only the ids PERSONS still knows, in first-seen order; later copies are nulled in
	/// place and then left out. For example ["a","b","a",null], with both ids known, becomes
	/// ["a","b"]. The record's array is rebuilt even when nothing changes.
	/// </summary>
	private void correctPersonIds() {
		string[] person_ids = record.person_ids;
		
		if (person_ids != null) {
			ArrayList idsCorrect = new ArrayList();

			for (int i = 0; i < person_ids.Length; i++) {
				if (person_ids[i] != null) {
					if (PERSONS.HasPerson(person_ids[i])) {
						if (i < (person_ids.Length - 1)) {
							for (int j = (i + 1); j < person_ids.Length; j++) {
								if (person_ids[i] == person_ids[j]) {
									PUBLIC.OutDebug(">>>>>>>>> correctPersonIds: dublicate found: id=" + person_ids[j]);
									// Nulling the later copy makes the outer loop skip it, so each
									// id is added once.
									person_ids[j] = null;
								}
							}
						}
						idsCorrect.Add(person_ids[i]);
					}
				}
			}
			
			person_ids = new string[idsCorrect.Count];
			for (int i = 0; i < idsCorrect.Count; i++) {
				person_ids[i] = (string)idsCorrect[i];
			}
			
			record.person_ids = person_ids;
			
		}
	}

	// XMLStoreClass {
	private string getFileName() {
		return "account.save";
	}
	
	public void save() {
		SaveToEncrypted(record, getFileName());
		fileExist = true;
	}
	
	public void load() {
		// On a null result the record already held, if any, is kept.
		RecordAccount tmp = (RecordAccount) LoadFromEncrypted(typeof(RecordAccount), getFileName());
		if (tmp != null) {
			record = tmp;
			fileExist = true;
		}
		// A default account is made and written out at once only when nothing was loaded, now or
		// before.
		if (record == null) {
			create();
			save();
		}

		// NONE means no language is stored, so the global language keeps its value.
		if (record.language != Language.NONE) {
			PUBLIC.language = record.language;
		}
	}

	public bool Exist() {
		return fileExist;
	}

	/// <summary>
	/// Builds a default record in memory only; load saves it right after. Energy starts full and
	/// energyTime is −1, which CheckEnergy reads as no timer running.
	/// </summary>
	public void create() {
		record = new RecordAccount();

		// 1) Money
		record.money = new Money();

		//2) Energy
		record.energy = ACCOUNT.MAX_ENERGY;
		record.energyTime = -1;
		
		//3) Version of game 
		record.version = RecordAccount.Version.LITE;

		record.musicOn = true;
		record.soundOn = true;

		PUBLIC.OutDebug("--->> ACCOUNT.create: " + record.ToString());
	}

	/// <summary>
	/// Appends the id only if it is not already present, growing the array by a copy.
	/// </summary>
	public void unlockScene(string sceneId) {
		if (record.unlocked_scene_ids == null) {
			record.unlocked_scene_ids = new string[]{sceneId};
		} else {
			bool isExist = false;
			string[] ids = record.unlocked_scene_ids;
			foreach (string id in ids) {
				if (id == sceneId) {
					isExist = true;
				}
			}
			if (!isExist) {
				string[] records = new string[ids.Length + 1];
				ids.CopyTo(records, 0);
				records[records.Length - 1] = sceneId;
				record.unlocked_scene_ids = records;
			}
		}
	}

	public bool isSceneUnlocked(string sceneId) {
		string[] ids = record.unlocked_scene_ids;
		if (ids == null) {
			return false;
		}
		foreach (string id in ids) {
			if (id == sceneId) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Linear search; returns the first result for the scene, or null.
	/// </summary>
	public RecordResult getRecordResult(string sceneID) {
		if (record.results == null) {
			return null;
		}

		foreach (RecordResult result in record.results) {
			if (result.scene_id == sceneID) {
				return result;
			}
		}
		return null;
	}

	public float getTime(string scene_id) {
		RecordResult result = getRecordResult(scene_id);
		return result != null ? result.time : 0;
	}

	public int getLastStars(string scene_id) {
		RecordResult result = getRecordResult(scene_id);
		return result != null ? result.last_stars : 0;
	}

	public int getStars(string scene_id) {
		RecordResult result = getRecordResult(scene_id);
		return result != null ? result.stars : 0;
	}

	/// <summary>
	/// Total stars across all results; negative star values count as zero.
	/// </summary>
	public int getStars() {
		int count = 0;
		if (record.results == null) {
			return 0;
		}
		foreach(RecordResult result in record.results) {
			if (result != null) {
				count += Mathf.Max(0, result.stars);
			}
		}
		return count;
	}

	public int getLevel() {
		int starsCount = getStars();
		// One level per 9 stars, starting at 1: 0 to 8 stars give level 1, and 20 stars give 1 + 2
		// = 3 by integer division.
		return Mathf.Max(1, 1 + Mathf.FloorToInt(starsCount / 9));
	}

	/// <summary>
	/// An existing result keeps its best values (lowest time, most stars, fewest steps), while
	/// last_stars always takes the newest run; a stored time of 40 stays 40 after a 55 s run. A
	/// scene without a result gets a new entry, and the array grows by one.
	/// </summary>
	public void addResults(string scene_id, int stars, float time, int steps) {
		RecordResult result = getRecordResult(scene_id);
		if (result != null) {  // обновление
			result.time = Mathf.Min(result.time, time);
			result.stars = Mathf.Max(result.stars, stars);
			result.steps = Mathf.Min(result.steps, steps);
			result.last_stars = stars;
		} else { // новая запись
			result = new RecordResult();
			result.scene_id = scene_id;
			result.stars = stars;
			result.steps = steps;
			result.time = time;
			result.last_stars = stars;
			if (record.results == null) {
				record.results = new RecordResult[]{result};
			} else {
				RecordResult[] records = new RecordResult[record.results.Length + 1];
				record.results.CopyTo(records, 0);
				records[records.Length - 1] = result;
				record.results = records;
			}
		}
	}

	/// <summary>
	/// Counts results with at least one star, without checking LEVELS as GetSolvedNumber does.
	/// </summary>
	public uint getCompleteSceneCount() {
		if (record.results == null) {
			return 0;
		} else {
			uint count = 0;
			for(int i = 0; i < record.results.Length; i ++) {
				RecordResult result = record.results[i];
				if (result != null && result.stars > 0) {
					count ++;
				}
			}
			return count;
		}
	}

	// WEAPONS
	public Weapon[] getWeapons() {
		return record.weapons;
	}

	public Weapon getWeapon(string weapon_id) {
		if (record.weapons != null) {
			foreach (Weapon weapon in record.weapons) {
				if (weapon != null && weapon.id == weapon_id) {
					return weapon;
				}
			}
		}
		return null;
	}

	public uint getWeaponCount(string weapon_id) {
		Weapon weapon = getWeapon(weapon_id);
		return weapon != null ? weapon.count : 0;
	}

	/// <summary>
	/// A zero count or a null id does nothing. A withdrawal as large as the stock removes the
	/// entry: with a stock of 3, a count of −3 removes it and a count of −2 leaves 1. A withdrawal
	/// for a weapon not held is ignored, and new weapons are appended.
	/// </summary>
	public void addWeaponCount(string weapon_id, int count) {

		if (weapon_id == null || count == 0) {
			return;
		}

		Weapon weapon = getWeapon(weapon_id);
		if (weapon != null) {
			if (count < 0 && Mathf.Abs(count) >= weapon.count) {
				removeWeapon(weapon.id);
			} else {
				weapon.count = (uint) (weapon.count + count);
			}
		} else { // новая запись
			if (count > 0) {
				weapon = new Weapon();
				weapon.id = weapon_id;
				weapon.count = (uint) count;

				if (record.weapons == null) {
					record.weapons = new Weapon[]{weapon};
				} else {
					Weapon[] weapons = new Weapon[record.weapons.Length + 1];
					record.weapons.CopyTo(weapons, 0);
					weapons[weapons.Length - 1] = weapon;
					record.weapons = weapons;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the array without the given id and also drops null and zero-count entries; when
	/// nothing is left, the array becomes null rather than empty.
	/// </summary>
	public void removeWeapon(string weapon_id) {
		if (record.weapons != null) {
			ArrayList tmp = new ArrayList();
			for(int i = 0; i < record.weapons.Length; i ++) {
				if (record.weapons[i] != null && record.weapons[i].count > 0 && record.weapons[i].id != weapon_id) {
					tmp.Add(record.weapons[i]);
				}
			}
			if (tmp.Count < 1) {
				record.weapons = null;
			} else {
				record.weapons = new Weapon[tmp.Count];
				
				for (int i = 0; i < tmp.Count; i ++) {
					record.weapons[i] = (Weapon)tmp[i];
				}
			}
		}
	}

	/// <summary>
	/// Appends a non-null id once; does not save.
	/// </summary>
	private void addPerson(string person_id) {
		if (person_id != null) {
			if (record.person_ids == null) {
				record.person_ids = new string[]{person_id};
			} else {
				bool isExist = false;
				foreach (string id in record.person_ids) {
					if (id == person_id) {
						isExist = true;
					}
				}
				if (!isExist) {
					string[] records = new string[record.person_ids.Length + 1];
					record.person_ids.CopyTo(records, 0);
					records[records.Length - 1] = person_id;
					record.person_ids = records;
				}
			}
		}
	} // } XMLStoreClass

	public string ToString() {
		// Shows only the money field.
		return "ACCOUNT[ money=" + record.money + "]";
	}

	public static void AddResults(RecordResult result) {
		AddResults(result.scene_id, result.stars, result.time, result.steps);
	}

	public static void AddResults(string scene_id, int stars, float lifeTime, int steps) {
		if (account == null) {
			account = new ACCOUNT();
		}
		// Records the run and saves at once.
		account.addResults(scene_id, stars, lifeTime, steps);
		account.save();
	}

	public static RecordResult GetResults(string scene_id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getRecordResult(scene_id);
	}

	public static int GetLevel() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getLevel();
	}

	public static int GetScore() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.score;
	}
	
	public static void AddScore(int count) {
		if (account == null) {
			account = new ACCOUNT();
		}
		// Changes memory only; the score is written with the next save.
		account.record.score += count;
	}

	public static void AddMoney(Money dMoney) {
		if (account == null) {
			account = new ACCOUNT();
		}

		// Stores the sum and saves, then notifies listeners through ROOT with MESSAGE_CHANGED when
		// the ROOT object exists.
		account.record.money = dMoney.Add(account.record.money);
		account.save();

		if (ObjBase.ROOT != null) {
			ObjBase.ROOT.GetComponent<ROOT>().MessageManager(MESSAGE_CHANGED);
		}
	}

	public static void DecMoney(Money dMoney) {
		if (account == null) {
			account = new ACCOUNT();
		}

		// Negates all three currencies and goes through AddMoney, so this call also saves and
		// broadcasts.
		Money negated = new Money {
			ingame = -dMoney.ingame,
			real = -dMoney.real,
			special = -dMoney.special
		};

		AddMoney(negated);
	}

	public static Money GetMoney() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.money;
	}

	public static float GetTime(string scene_id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getTime(scene_id);
	}

	public static uint GetCompleteSceneCount() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getCompleteSceneCount();
	}

	public static void AddWeaponCount(string weapon_id, int count) {
		if (account == null) {
			account = new ACCOUNT();
		}
		account.addWeaponCount(weapon_id, count);
		account.save();
	}

	public static uint GetWeaponCount(string weapon_id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getWeaponCount(weapon_id);
	}
	
	public static Weapon[] GetWeaponList() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.weapons;
	}
	public static Weapon GetWeapon(string id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getWeapon(id);
	}
	public static Weapon[] GetWeapons() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getWeapons();
	}

	// FULL/LITE
	public static bool IsFull() {
		if (account == null) {
			account = new ACCOUNT();
		}
		if (account.record.version == RecordAccount.Version.FULL) {
			return true;
		}
		return false;
	}

	public static void SetFull() {
		if (account == null) {
			account = new ACCOUNT();
		}
		account.record.version = RecordAccount.Version.FULL;
		account.save();
	}

	public static RecordAccount.Version GetVersion () {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.version;
	}
	
	public static void SetVersion(RecordAccount.Version version) {
		if (account == null) {
			account = new ACCOUNT();
		}
		// Unlike SetFull, does not save.
		account.record.version = version;
	}
//

	public static float GetStarCost(string scene_id) {
		// A star costs a third of the scene's word length: 6 letters give 2.0.
		SceneData scene = LEVELS.getSCENE(scene_id);
		return scene.wordLen / 3f;
	}

	/// <summary>
	/// Coins for a run. When the best is beaten, each new star pays a third of the base and the
	/// third star pays the rest: with base 10 a third is 3, so going from 0 to 2 stars pays 6 and
	/// then going from 2 to 3 pays 10 − 6 = 4, which totals the base. A run that does not beat the
	/// best pays stars·money/10 but never less than 1: 3 stars on base 10 pay 3, and 0 stars pay 1.
	/// </summary>
	private static int GetMoney(int money, int stars, int starsLast) {
		if (stars > starsLast) {
			int c = Mathf.FloorToInt(money / 3);
			if (stars < 3) {
				return c * (stars - starsLast);
			} else {
				return money - c * starsLast;
			}
		}
		return Mathf.Max(1, Mathf.FloorToInt((stars * money)/10));
	}

	/// <summary>
	/// Score is split the same way: c is a third of the base and d is the rest, so base 10 gives c
	/// = 3 and d = 4. A first run pays 3, 6 or 10 depending on stars, and an upgrade pays the
	/// difference: 1 to 3 stars pays c+d = 7, and 2 to 3 pays d = 4. Without improvement the run
	/// pays stars·base/9, so 3 stars on base 10 pay 3.
	/// </summary>
	private static int GetScore(int scoreBase, int stars, int starsLast) {
		int c = Mathf.FloorToInt(scoreBase / 3);	
		int d = scoreBase - c * 2;

		if (stars > starsLast) {
			int newStars = stars - starsLast;
			if (newStars == 3) {
				return scoreBase;
			} else if (stars < 3) {
				if (newStars < 2) {
					return c;
				} else if (newStars < 3) {
					return c * 2;
				}
			} else {
				if (newStars == 1) {
					return d;
				} else if (newStars == 2) {
					return c + d;
				}
			}
		}
		return Mathf.FloorToInt(stars * scoreBase / 9);
	}

	/// <summary>
	/// Items follow the same thirds as coins, but nothing is paid when the best is not beaten.
	/// </summary>
	private static int GetItemCount(int count, int stars, int starsLast) {
		if (stars > starsLast) {
			int v = Mathf.FloorToInt(count / 3);
			if (stars < 3) {
				return v * (stars - starsLast);
			} else {
				return count - v * starsLast;
			}
		}
		return 0;
	}

	public static RecordAward GetAward(string scene_id, int stars) {
		// Compares the run against the stored best stars, so it must be called before AddResults
		// records that run; afterwards the run counts as a replay. Returns null when the scene has
		// no award, or when the award has neither money nor items. Real money is paid only when
		// three stars are first reached, and a missing money block counts as zero.
		RecordAward award = LEVELS.getSCENE(scene_id).award;
		if (award != null) {
			if (award.money != null || award.item_count > 0) {
				Money money = award.money ?? new Money();
				int starsLast = GetStars(scene_id);
				int coins = GetMoney(money.ingame, stars, starsLast);
				int realMoney = 0;
				if (stars == 3 && stars > starsLast) {
					realMoney = money.real;
				}
				int itemCount = 0;
				if (award.item_id != null) {
					itemCount = GetItemCount((int)award.item_count, stars, starsLast);
				}
				return new RecordAward {
					money = new Money {ingame = coins, real = realMoney},
					score = GetScore(award.score, stars, starsLast),
					item_id = award.item_id,
					item_count = (uint)itemCount
				};
			}
		}
		return null;
	}

	public static int GetLastStars(string scene_id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getLastStars(scene_id);
	}

	public static int GetStars(string scene_id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getStars(scene_id);
	}

	public static int GetStars() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.getStars();
	}

	// SOUND settings
	public static bool GetMusicState() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.musicOn;
	}
	public static void SetMusicState(bool on) {
		if (account == null) {
			account = new ACCOUNT();
		}
		// Memory only; music and sound settings are written with the next save.
		account.record.musicOn = on;
	}

	public static bool GetSoundState() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.soundOn;
	}
	public static void SetSoundState(bool on) {
		if (account == null) {
			account = new ACCOUNT();
		}
		account.record.soundOn = on;
	}

	// LANGUAGE
	public static void SetLanguage(Language language) {
		if (account == null) {
			account = new ACCOUNT();
		}
		// Memory only; PUBLIC.language is not changed here.
		account.record.language = language;
	}

	public static Language GetLanguage() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.language;
	}

	// ENERGY
	private static float getSeconds(DateTime dateTime) {
		// A seconds count within the month, so differences hold only inside one month; CheckEnergy
		// and GetEnergyTime handle a change of year or month separately.
		return dateTime.Second + dateTime.Minute * 60 + dateTime.Hour * 3600 + dateTime.Day * 3600.0f * 24.0f;
	}

	/// <summary>
	/// Restores energy for the time passed since energyTime. A change of calendar year or month
	/// refills to MAX_ENERGY at once. Otherwise each full CalcEnergyDTime delay grants one point,
	/// up to the missing amount: with energy 2, a 60 s delay and 150 s passed, two points are
	/// granted (150, then 90, then 30), leaving energy at 4. With no solved scene the delay is 0,
	/// so all missing energy refills on the next check.
	/// </summary>
	public static void CheckEnergy() {
		if (account == null) {
			account = new ACCOUNT();
		}
		if (account.record.energy < MAX_ENERGY) {
			int energy = account.record.energy;
			if (account.record.energyTime <= 0) {
				// Starts the timer when none runs; create stores −1.
				account.record.energyTime = DateTime.UtcNow.ToFileTimeUtc();
			}
			DateTime lastTime = DateTime.FromFileTimeUtc(account.record.energyTime);
			DateTime now = DateTime.UtcNow;
			int restored = 0;
			if (now.Year > lastTime.Year) {
				restored = MAX_ENERGY - energy;
				account.record.energyCount += restored;
				PUBLIC.OutDebug("-- YEAR --");
			} else if (now.Month > lastTime.Month) {
				restored = MAX_ENERGY - energy;
				account.record.energyCount += restored;
				PUBLIC.OutDebug("-- MONTH --");
			} else {
				float passed = getSeconds(now) - getSeconds(lastTime);
				float delay = CalcEnergyDTime();
				for (int i = 0; i < MAX_ENERGY - energy; i++) {
					if (passed >= delay) {
						passed -= delay;
						restored++;
					}
				}
			}
			// SetEnergy restarts energyTime at now, so the 30 s left over in the example are not
			// kept; nothing is saved when no point is restored.
			if (restored > 0) {
				SetEnergy(energy + restored);
				Save();
			}
		}
	}

	/// <summary>
	/// Seconds until the next point: the delay minus the time since energyTime, capped at 3600, and
	/// 0 when energyTime lies in an earlier year or month. CheckEnergy runs first and also creates
	/// the shared instance used here.
	/// </summary>
	public static float GetEnergyTime() {
		CheckEnergy();
		DateTime lastTime = DateTime.FromFileTimeUtc(account.record.energyTime);
		DateTime now = DateTime.UtcNow;
		if (now.Year > lastTime.Year) {
			return 0;
		}
		if (now.Month > lastTime.Month) {
			return 0;
		}
		float passed = getSeconds(now) - getSeconds(lastTime);
		return Mathf.Min(3600.0f, CalcEnergyDTime() - passed);
	}

	public static int GetEnergy() {
		// Applies any pending refill before reading.
		CheckEnergy();
		return account.record.energy;
	}

	public static void SetEnergy(int val) {
		SetEnergy(val, false);
	}

	/// <summary>
	/// Negative values are ignored. A value lower than the current one adds one to energyCount, and
	/// every accepted value restarts the timer. Does not save.
	/// </summary>
	public static void SetEnergy(int val, bool bought) {
		if (account == null) {
			account = new ACCOUNT();
		}
		if (val >= 0) {
			if (val < account.record.energy) {
				account.record.energyCount++;
			}
			account.record.energy = val;
			account.record.energyTime = DateTime.UtcNow.ToFileTimeUtc();
		}
	}

	public static void SpendEnergy() {
		// At 0 energy this passes −1, which SetEnergy ignores.
		SetEnergy(GetEnergy() - 1);
	}

	private static long CalcEnergyDTime() {
		if (account == null) {
			account = new ACCOUNT();
		}
		// Delay for the current number of solved scenes.
		return CalcEnergyDTime(GetSolvedNumber());
	}

	public static Money GetEnergyCost() {
		return ENERGY_COST;
	}

	public static Money GetStepCost() {
		return STEP_COST;
	}

	public static int GetStepCount() {
		return STEP_COUNT;
	}

	public static Money GetTimeCost() {
		return TIME_COST;
	}

	public static int GetTimeCount() {
		return TIME_COUNT;
	}

	/// <summary>
	/// Counts results with at least one star whose scene still exists in LEVELS.
	/// </summary>
	public static int GetSolvedNumber() {
		if (account == null) {
			account = new ACCOUNT();
		}
		if (account.record.results == null) {
			return 0;
		}
		int count = 0;
		foreach (RecordResult result in account.record.results) {
			if (result.stars > 0 && LEVELS.getSCENE(result.scene_id) != null) {
				count++;
			}
		}
		return count;
	}

	// PERSONS
	public static bool HasPerson(string person_id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		if (person_id == null || account.record.person_ids == null) {
			return false;
		}
		foreach (string id in account.record.person_ids) {
			if (id == person_id) {
				return true;
			}
		}
		return false;
	}

	public static void AddPerson(string person_id) {
		if (account == null) {
			account = new ACCOUNT();
		}
		account.addPerson(person_id);
	}

	public static string[] GetPersonIds() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.person_ids;
	}

	/// <summary>
	/// Ids unknown to PERSONS are skipped; returns null, not an empty array, when no held person
	/// has the given type.
	/// </summary>
	public static string[] GetPersonIds(RecordPerson.Type type) {
		if (account == null) {
			account = new ACCOUNT();
		}
		string[] person_ids = account.record.person_ids;
		ArrayList tmp = new ArrayList();
		if (person_ids != null) {
			for (int i = 0; i < person_ids.Length; i++) {
				RecordPerson person = PERSONS.getPerson(person_ids[i]);
				if (person != null && person.type == type) {
					tmp.Add(person_ids[i]);
				}
			}
		}
		if (tmp.Count < 1) {
			return null;
		}
		string[] ids = new string[tmp.Count];
		for (int i = 0; i < tmp.Count; i++) {
			ids[i] = (string)tmp[i];
		}
		return ids;
	}

	// SCENES
	public static void UnlockScene(string sceneId) {
		if (account == null) {
			account = new ACCOUNT();
		}
		// Memory only; the unlock is written with the next save.
		account.unlockScene(sceneId);
	}

	public static bool IsSceneUnlocked(string sceneId) {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.isSceneUnlocked(sceneId);
	}

	// SEX
	public static void SetSex(RecordAccount.SEX sex) {
		if (account == null) {
			account = new ACCOUNT();
		}
		account.record.sex = sex;
	}

	public static RecordAccount.SEX GetSex() {
		if (account == null) {
			account = new ACCOUNT();
		}
		return account.record.sex;
	}

	public static void Save() {
		if (account == null) {
			account = new ACCOUNT();
		}
		account.save();
	}

	/// <summary>
	/// Drops the cached instance without saving, so the next static call reloads the file and any
	/// unsaved changes are lost.
	/// </summary>
	public static void Reset() {
		if (account != null) {
			account = null;
		}
	}
}
