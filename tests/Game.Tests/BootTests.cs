/*
 * Boot.BuildScene runs on a fresh save folder, and frames are stepped until a level loads: an
 * account with no results saves itself and opens the first prologue, while one solved scene leads
 * to the main menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartSavesAFreshAccountAndLoadsTheFirstPrologue()
	{
		string dir = Host.Fresh();
		Boot.BuildScene();
		ObjectText percent = GameObject.Find("txt-percent").GetComponent<ObjectText>();
		Host.Until(() => Application.loadedLevelName != "");
		Assert.Equal("scene-01-prologue", Application.loadedLevelName);
		Assert.EndsWith("%", percent.text.en);
		Assert.True(File.Exists(Path.Combine(dir, "account.save")));
	}

	[Fact]
	public void AnAccountWithASolvedSceneGoesToTheMainMenu()
	{
		Host.Fresh();
		ACCOUNT.AddResults(LEVELS.getSCENE(0).id, 2, 30f, 10);
		ACCOUNT.Reset();
		Boot.BuildScene();
		Host.Until(() => Application.loadedLevelName != "");
		Assert.Equal("main", Application.loadedLevelName);
	}
}
