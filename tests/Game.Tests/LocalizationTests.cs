/*
 * Checks where the localization table comes from, how lookups by key or by English text resolve,
 * and the Russian and English plural forms; NewRun clears the cached table before and after each
 * table test.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class LocalizationTests
{
	// The table is read once per run of the game; a new run is a new table.
	static void NewRun()
	{
		// Nulling the private static field makes the next getStringLoc build the table again: it
		// reads the file in the current directory, or writes the built-in table there when no file
		// exists.
		typeof(RecordLocalization).GetField("record", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void WithNoFileTheBuiltInTableIsUsedAndWritten()
	{
		string dir = Host.Fresh();
		NewRun();
		try {
			Assert.Equal("купи", RecordLocalization.getStringLoc("buy").ru);
			Assert.Equal("ID_SOLVER", RecordLocalization.getStringLoc("Super Brain").key);
			// A key found nowhere comes back as an entry whose ru is the key itself.
			Assert.Equal("no-such-key", RecordLocalization.getStringLoc("no-such-key").ru);
			Assert.Contains("Super Brain", File.ReadAllText(Path.Combine(dir, "0-localizations.xml")));
		} finally { NewRun(); }
	}

	[Fact]
	public void AnExistingFileWinsAndTheBuiltInTableIsTheFallback()
	{
		Host.Fresh();
		// The file is written before NewRun, so its entry for buy overrides the built-in one,
		// while coins, absent from the file, still resolves from the built-in table.
		XMLStoreClass.LoadAndSave(new[] { new StringLocalized { key = "buy", en = "purchase", ru = "купить" } }, "0-localizations.xml");
		NewRun();
		try {
			Assert.Equal("купить", RecordLocalization.getStringLoc("buy").ru);
			Assert.Equal("buy", RecordLocalization.getStringLoc("purchase").key);
			Assert.Equal("монет", RecordLocalization.getStringLoc("coins").ru);
		} finally { NewRun(); }
	}

	[Fact]
	public void PluralFormsFollowTheLastDigitInRussianAndOneInEnglish()
	{
		Assert.Equal(new[] { "second", "seconds" }, new[] { RecordLocalization.GetSeconds(1).en, RecordLocalization.GetSeconds(21).en });
		// 12 takes the third form though it ends in 2, and 21 takes the first form, as 1 does.
		Assert.Equal(new[] { "секунда", "секунды", "секунд", "секунда", "секунд" },
			new[] { 1, 3, 12, 21, 25 }.Select(n => RecordLocalization.GetSeconds(n).ru));
		Assert.Equal(new[] { "step", "steps" }, new[] { RecordLocalization.GetSteps(1).en, RecordLocalization.GetSteps(2).en });
		Assert.Equal(new[] { "ход", "хода", "ходов", "хода", "ход", "ходов" },
			new[] { 1, 22, 13, 42, 31, 50 }.Select(n => RecordLocalization.GetSteps(n).ru));
	}
}
