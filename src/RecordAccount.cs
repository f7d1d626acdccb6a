/*
 * Serializable data records for the account: owned weapons with counts, per-scene results, and the
 * account itself with version, sex, money, score, energy, audio settings, language and unlocked
 * scenes.
 */
using System;

[Serializable]
public class Weapon
{
	public string id;
	public uint count;
}

[Serializable]
public class RecordResult
{
	public string scene_id;
	public int stars, last_stars;
	public float time;
	public int steps;

	public string ToString ()
	{
		return "RecordResult[ scene_id=" + scene_id + ", stars=" + stars + ", last_stars=" + last_stars + ", steps=" + steps + ", time=" + time +"]";
	}
}

[Serializable]
public class RecordAccount
{
	/// <summary>
	/// UNKNOWN is 0, so a freshly created or unset record reads as neither full nor lite.
	/// </summary>
	public enum Version
	{
		UNKNOWN = 0,
		FULL = 1,
		LITE = 2
	}
	
	public enum SEX
	{
		UNKNOWN = 0,
		MALE = 1,
		FEMALE = 2
	}
	
	public SEX sex;
	
	public Money money;

	public int		score;
	public int		energy;
	public long		energyTime;
	public int 		energyCount;
	public RecordResult[] results;
	public Weapon[] weapons;
	public Version	version;
	
	public bool		musicOn;
	public bool		soundOn;
	public Language language;

	public string[] person_ids;
	public string[] unlocked_scene_ids;

	public string ToString ()
	{
		return "RecordAccount[version=" + version + ", money=" + money + "]";
	}
}
