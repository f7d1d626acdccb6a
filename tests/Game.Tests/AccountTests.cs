/*
 * Tests of the static ACCOUNT, each begun on an empty save folder from Host.Fresh, which also
 * resets the account. A test changes the account through its calls, then calls ACCOUNT.Reset and
 * reads it again, so the checks see what the save file kept and what loading does to it. WriteSave
 * puts a hand-made RecordAccount into account.save in the game's encrypted format, so load-time
 * rules such as energy refill, old weapon ids and dropped persons can be checked. Solved gives
 * such a record one-star results for the first count scenes in LEVELS order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class AccountTests
{
	// A save written in the game's own encrypted format, as an earlier run of the game would leave it.
	static void WriteSave(RecordAccount record)
	{
		// The name matches the file the account reads in the folder Host.Fresh set; the Reset
		// after it makes the next ACCOUNT call load this record instead of keeping the account
		// Host.Fresh left in memory.
		new XMLStoreClass().SaveToEncrypted(record, "account.save");
		ACCOUNT.Reset();
	}

	static RecordResult[] Solved(int count)
	{
		RecordResult[] results = new RecordResult[count];
		for (int i = 0; i < count; i++)
			results[i] = new RecordResult { scene_id = LEVELS.getSCENE(i).id, stars = 1, time = 10, steps = 5 };
		return results;
	}

	[Fact]
	public void AFreshAccountIsSavedEncryptedAndARestartReadsEverythingBack()
	{
		string dir = Host.Fresh();
		// A new account starts with 5 energy, the LITE version and both music and sound on.
		Assert.Equal(5, ACCOUNT.GetEnergy());
		Assert.False(ACCOUNT.IsFull());
		Assert.Equal(RecordAccount.Version.LITE, ACCOUNT.GetVersion());
		Assert.True(ACCOUNT.GetMusicState() && ACCOUNT.GetSoundState());
		// The save is read as UTF-8 text; the record's type name not appearing in it shows the XML
		// was not written in the clear.
		string text = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(dir, "account.save")));
		Assert.DoesNotContain("RecordAccount", text);

		// Ten scenes at one star each give the 10 stars checked after the restart.
		for (int i = 0; i < 10; i++) ACCOUNT.AddResults(LEVELS.getSCENE(i).id, 1, 20f, 6);
		ACCOUNT.AddMoney(new Money { ingame = 7, real = 2 });
		ACCOUNT.AddWeaponCount("ID_SOLVER", 3);
		// One point spent: 5 becomes the 4 read back.
		ACCOUNT.SpendEnergy();
		ACCOUNT.AddPerson("PERSON_ID_CHILD3");
		ACCOUNT.UnlockScene("scene-20");
		ACCOUNT.SetSex(RecordAccount.SEX.FEMALE);
		ACCOUNT.SetLanguage(Language.Russian);
		ACCOUNT.SetMusicState(false);
		ACCOUNT.SetSoundState(false);
		ACCOUNT.Save();

		ACCOUNT.Reset();
		// English is set after Reset, so the Russian checked at the end can only come from loading
		// the save, which happens on the next ACCOUNT call.
		PUBLIC.language = Language.English;
		Assert.Equal(7, ACCOUNT.GetMoney().ingame);
		Assert.Equal(2, ACCOUNT.GetMoney().real);
		Assert.Equal(4, ACCOUNT.GetEnergy());
		Assert.Equal(3u, ACCOUNT.GetWeaponCount("ID_SOLVER"));
		Assert.Equal(10, ACCOUNT.GetStars());
		Assert.True(ACCOUNT.HasPerson("PERSON_ID_CHILD3"));
		Assert.True(ACCOUNT.IsSceneUnlocked("scene-20"));
		Assert.Equal(RecordAccount.SEX.FEMALE, ACCOUNT.GetSex());
		Assert.Equal(Language.Russian, PUBLIC.language);
		Assert.False(ACCOUNT.GetMusicState() || ACCOUNT.GetSoundState());
	}

	[Fact]
	public void ADamagedSaveGivesAFreshAccount()
	{
		string dir = Host.Fresh();
		// Bytes that are not an encrypted save give default values instead of an error: 0 coins, 5
		// energy and a null weapon list rather than an empty one.
		File.WriteAllBytes(Path.Combine(dir, "account.save"), Encoding.UTF8.GetBytes("not a save"));
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		Assert.Equal(5, ACCOUNT.GetEnergy());
		Assert.Null(ACCOUNT.GetWeapons());
	}

	[Fact]
	public void ResultsKeepTheBestOfEachFieldAndTheLastStars()
	{
		Host.Fresh();
		ACCOUNT.AddResults("scene-02", 2, 30f, 8);
		// Worked: (2 stars, 30 s, 8 steps) then (1, 20 s, 10) keep stars 2 and last_stars 1, the
		// lower time 20 and the lower steps 8.
		ACCOUNT.AddResults("scene-02", 1, 20f, 10);
		ACCOUNT.Reset();
		RecordResult r = ACCOUNT.GetResults("scene-02");
		Assert.Equal(new object[] { 2, 1, 20f, 8 }, new object[] { r.stars, r.last_stars, r.time, r.steps });
		Assert.Equal(1, ACCOUNT.GetLastStars("scene-02"));
	}

	[Fact]
	public void AwardsPayNewStarsInThirdsAndAReplayASmallAmount()
	{
		Host.Fresh();
		// scene-16 pays 15 coins and 20 points: thirds of 5 coins, and 6 + 6 + 8 points.
		RecordAward first = ACCOUNT.GetAward("scene-16", 1);
		// One star of three pays a third: 5 coins and 6 points.
		Assert.Equal(new[] { 5, 6 }, new[] { first.money.ingame, first.score });
		ACCOUNT.AddResults("scene-16", 1, 40f, 9);
		// Going from 1 to 3 stars pays the other two thirds: 10 coins and 6 + 8 = 14 points.
		RecordAward rest = ACCOUNT.GetAward("scene-16", 3);
		Assert.Equal(new[] { 10, 14 }, new[] { rest.money.ingame, rest.score });
		ACCOUNT.AddResults("scene-16", 3, 40f, 9);
		// Two stars when three are already held earn no new stars, yet the replay still pays 3
		// coins and 4 points.
		RecordAward replay = ACCOUNT.GetAward("scene-16", 2);
		Assert.Equal(new[] { 3, 4 }, new[] { replay.money.ingame, replay.score });

		// Items (scene-03: 3 ID_FINDER) only for new stars.
		Assert.Equal(2u, ACCOUNT.GetAward("scene-03", 2).item_count);
		ACCOUNT.AddResults("scene-03", 3, 40f, 9);
		Assert.Equal(0u, ACCOUNT.GetAward("scene-03", 3).item_count);

		// An award of items alone (scene-05's 3 ID_SOLVER, its money unset) pays the items and no coins.
		RecordAward award = LEVELS.getSCENE("scene-05").award;
		Money coins = award.money;
		award.money = null;
		try { award = ACCOUNT.GetAward("scene-05", 3); }
		finally { LEVELS.getSCENE("scene-05").award.money = coins; }
		// The returned money is an object with 0 coins, not null.
		Assert.Equal(new[] { 0, 3 }, new[] { award.money.ingame, (int)award.item_count });
	}

	[Fact]
	public void TotalsCountStarsSolvedScenesAndLevels()
	{
		Host.Fresh();
		ACCOUNT.AddResults("scene-01", 3, 10f, 3);
		ACCOUNT.AddResults("scene-02", 3, 10f, 3);
		ACCOUNT.AddResults("scene-04", 2, 10f, 3);
		ACCOUNT.AddResults("scene-05", 0, 10f, 3);
		ACCOUNT.AddResults("no-such-scene", 1, 10f, 3);
		// Worked: 3 + 3 + 2 + 0 = 9; the star given for the unknown id is not counted, and 9 stars
		// make level 2.
		Assert.Equal(9, ACCOUNT.GetStars());
		Assert.Equal(2, ACCOUNT.GetLevel());
		// Four complete scenes but three solved, so the two calls count different things.
		Assert.Equal(4u, ACCOUNT.GetCompleteSceneCount());
		Assert.Equal(3, ACCOUNT.GetSolvedNumber());
	}

	[Fact]
	public void MoneyChangesAreSavedAndAnnouncedThroughRoot()
	{
		Host.Fresh();
		Host.Camera();
		Host.RootPrefabs();
		// ROOT's Awake opens DARKNESS and the shared menus, so the camera and prefabs must exist
		// before initROOT.
		ObjBase.initROOT();
		MessageProbe probe = Host.Obj("probe", ObjBase.ROOT, typeof(MessageProbe)).GetComponent<MessageProbe>();
		ACCOUNT.AddMoney(new Money { ingame = 30 });
		ACCOUNT.DecMoney(new Money { ingame = 12 });
		// Each money change, adding or taking away, sends MESSAGE_CHANGED once to objects under
		// ROOT.
		Assert.Equal(new[] { ACCOUNT.MESSAGE_CHANGED, ACCOUNT.MESSAGE_CHANGED }, probe.got);
		ACCOUNT.Reset();
		// 30 - 12 = 18 is read back after Reset without a call to Save, so each money change is
		// written at once.
		Assert.Equal(18, ACCOUNT.GetMoney().ingame);
	}

	[Fact]
	public void MoneyIsMoreByRealThenSpecialThenIngame()
	{
		// Real money is equal (1 and 1), so the extra coin decides, and the result is true.
		Assert.True(new Money { real = 1, ingame = 1 }.More(new Money { real = 1 }));
		// Special 1 loses to real 1 because real is compared first.
		Assert.False(new Money { special = 1 }.More(new Money { real = 1 }));
	}

	[Fact]
	public void WeaponsAreAddedSpentAndRemovedAtZero()
	{
		Host.Fresh();
		ACCOUNT.AddWeaponCount("ID_SOLVER", 3);
		// 3 - 1 leaves 2.
		ACCOUNT.AddWeaponCount("ID_SOLVER", -1);
		// A negative count for a weapon not held does not create an entry.
		ACCOUNT.AddWeaponCount("ID_FINDER", -1);
		Assert.Equal(2u, ACCOUNT.GetWeaponCount("ID_SOLVER"));
		Assert.Null(ACCOUNT.GetWeapon("ID_FINDER"));
		// Reaching zero removes the weapon, so GetWeapon gives null instead of a count of 0.
		ACCOUNT.AddWeaponCount("ID_SOLVER", -2);
		Assert.Null(ACCOUNT.GetWeapon("ID_SOLVER"));
	}

	[Fact]
	public void OldWeaponIdsMoveToTheNewOnesOnLoad()
	{
		Host.Fresh();
		ACCOUNT.AddWeaponCount("ID_HAT", 2);
		ACCOUNT.AddWeaponCount("ID_SOLVER", 1);
		ACCOUNT.AddWeaponCount("ID_HUMMER", 4);
		ACCOUNT.Reset();
		// On load, ID_HAT's 2 join ID_SOLVER's 1 to make 3, and ID_HUMMER's 4 become ID_FINDER's.
		Assert.Equal(3u, ACCOUNT.GetWeaponCount("ID_SOLVER"));
		Assert.Equal(4u, ACCOUNT.GetWeaponCount("ID_FINDER"));
		Assert.Null(ACCOUNT.GetWeapon("ID_HAT"));
		Assert.Null(ACCOUNT.GetWeapon("ID_HUMMER"));
	}

	[Fact]
	public void EnergyRefillDelayGrowsWithSolvedScenesUpToAnHour()
	{
		// Delays in seconds for 0, 10, 40 and 200 solved scenes; 200 reaches the one-hour cap.
		Assert.Equal(new long[] { 0, 60, 600, 3600 },
			new[] { ACCOUNT.CalcEnergyDTime(0), ACCOUNT.CalcEnergyDTime(10), ACCOUNT.CalcEnergyDTime(40), ACCOUNT.CalcEnergyDTime(200) });
	}

	[Fact]
	public void EnergyComesBackOnePointPerDelayAndIsSpentOneAtATime()
	{
		Host.Fresh();
		// Ten solved scenes: one point per 60 s; 150 s have passed since energy was 2.
		WriteSave(new RecordAccount { money = new Money(), energy = 2, results = Solved(10),
			energyTime = DateTime.UtcNow.AddSeconds(-150).ToFileTimeUtc() });
		// Worked: 150 s at 60 s per point covers two whole points, so 2 becomes 4.
		Assert.Equal(4, ACCOUNT.GetEnergy());
		Assert.InRange(ACCOUNT.GetEnergyTime(), 50f, 60f);
		ACCOUNT.SpendEnergy();
		Assert.Equal(3, ACCOUNT.GetEnergy());
		// A negative value is ignored, and energy stays 3.
		ACCOUNT.SetEnergy(-1);
		Assert.Equal(3, ACCOUNT.GetEnergy());
	}

	[Fact]
	public void EnergyIsRefilledAtAChangeOfMonth()
	{
		Host.Fresh();
		WriteSave(new RecordAccount { money = new Money(), energy = 0, results = Solved(40),
			energyTime = DateTime.UtcNow.AddMonths(-1).ToFileTimeUtc() });
		// Starting from 0, energy is back at the full 5.
		Assert.Equal(5, ACCOUNT.GetEnergy());
	}

	[Fact]
	public void PersonsAreKeptByTypeAndScenesUnlockOnce()
	{
		Host.Fresh();
		// After the ghost's scene is played, the reload lists PERSON_ID_GHOST as a MONSTER.
		ACCOUNT.AddResults("scene-03", 1, 10f, 3);   // the ghost's scene
		ACCOUNT.Reset();
		ACCOUNT.AddPerson("PERSON_ID_CHILD1");
		// A second add of the same person leaves one entry.
		ACCOUNT.AddPerson("PERSON_ID_CHILD1");
		Assert.Equal(new[] { "PERSON_ID_GHOST" }, ACCOUNT.GetPersonIds(RecordPerson.Type.MONSTER));
		Assert.Equal(new[] { "PERSON_ID_CHILD1" }, ACCOUNT.GetPersonIds(RecordPerson.Type.TARGET));
		Assert.False(ACCOUNT.HasPerson("PERSON_ID_CHILD2"));
		ACCOUNT.UnlockScene("scene-07");
		// A second unlock is harmless, and other scenes stay locked.
		ACCOUNT.UnlockScene("scene-07");
		Assert.True(ACCOUNT.IsSceneUnlocked("scene-07"));
		Assert.False(ACCOUNT.IsSceneUnlocked("scene-08"));
	}

	[Fact]
	public void DuplicateAndUnknownSavedPersonsAreDroppedOnLoad()
	{
		Host.Fresh();
		WriteSave(new RecordAccount { money = new Money(), energy = 5,
			person_ids = new[] { "PERSON_ID_CHILD1", "NO-SUCH-PERSON", "PERSON_ID_CHILD1" } });
		// Both the unknown id and the repeat are dropped, leaving one person.
		Assert.Equal(new[] { "PERSON_ID_CHILD1" }, ACCOUNT.GetPersonIds());
	}
}
