using UnityEngine;
using Xunit;

public class SettingsTests
{
	// The game's start: the camera, and the first scene whose Awake opens ROOT.
	static void Start(SystemLanguage system = SystemLanguage.English)
	{
		Application.systemLanguage = system;
		Host.Camera();
		Host.RootPrefabs();
		ACCOUNT.SetSex(RecordAccount.SEX.MALE);
		Host.Obj("scene", null, typeof(Scene));
		Host.Frames(2);
	}

	// The game is closed and started again: the engine and the game's statics are new, the save folder stays.
	static void Restart(SystemLanguage system = SystemLanguage.English)
	{
		EngineHost.Reset();
		ACCOUNT.Reset();
		PUBLIC.language = Language.English;
		ObjBase.mute = false;
		Start(system);
	}

	// A settings toggle: the control on a tappable object with its "txt" label.
	static T Toggle<T>(string name, float x) where T : Component
	{
		GameObject go = Host.Button(name, null, new Vector3(x, 0, 0), typeof(T));
		Host.Obj("txt", go, typeof(ObjectText));
		return go.GetComponent<T>();
	}

	[Fact]
	public void TheSystemLanguageIsTheDefaultAndATappedLanguageIsKeptAfterARestart()
	{
		Host.Fresh();
		Start(SystemLanguage.Russian);
		Assert.Equal(Language.Russian, PUBLIC.language);
		ControlLanguage english = Toggle<ControlLanguage>("lang-en", -100);
		english.language = Language.English;
		Host.Tap(english.gameObject);
		Assert.Equal(Language.English, PUBLIC.language);
		Restart(SystemLanguage.Russian);
		Assert.Equal(Language.English, PUBLIC.language);
	}

	[Fact]
	public void ATappedSoundOffIsKeptAfterARestart()
	{
		Host.Fresh();
		Start();
		Host.Tap(Toggle<ControlSound>("sound", 100).gameObject);
		Assert.True(ObjBase.mute);
		Restart();
		Assert.True(ObjBase.mute);
	}

	[Fact]
	public void ATappedMusicOffIsKeptAfterARestart()
	{
		Host.Fresh();
		Start();
		Host.Tap(Toggle<ControlMusic>("music", 100).gameObject);
		Assert.True(SoundManager.MANAGER.isMuted());
		Restart();
		Assert.True(SoundManager.MANAGER.isMuted());
	}
}
