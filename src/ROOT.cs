/*
 * Scene root component that starts the game and routes string messages. Awake applies saved
 * language and sound, keeps the screen awake, switches to the full version if the account has it,
 * covers the screen with opaque darkness and pre-creates hidden menus through the PUBLIC.OpenMenu
 * cache so later opens reuse them. MessageManager strips parameters from a message, then loads
 * scenes, updates the account, opens URLs or broadcasts the message to children. Update handles
 * the Escape key and unloads unused assets every five seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ROOT : MonoBehaviour 
{
	float 		unloadTime;
	
	private static Dictionary<string, int>	o;

	// Use this for initialization
	void Awake() 
	{
		PUBLIC.OutDebug("------ ROOT.Awake");
		// A saved language wins over the system language, which is the default until one is chosen.
		PUBLIC.language 			= ACCOUNT.GetLanguage() != Language.NONE ? ACCOUNT.GetLanguage() : PUBLIC.getSystemLanguage();
		ObjBase.mute 				= !ACCOUNT.GetSoundState();
		Screen.sleepTimeout 		= SleepTimeout.NeverSleep;
		
		bool isFull					= ACCOUNT.IsFull();
		if(isFull) {
			PUBLIC.switchToFull();
		}
		
		// Full alpha keeps the screen black until a later fade reveals it.
		PUBLIC.createDarkness("-ROOT");
		PUBLIC.DARKNESS.setAlpha(1f);

		// These menus are created and immediately hidden so later opens reuse the cached
		// instances.
		PUBLIC.OpenMenu("MENU-TASK").SetActive(false);
		PUBLIC.OpenMenu("MENU-RESULT").SetActive(false);
		PUBLIC.OpenMenu("MENU-BUY-COMBO").SetActive(false);
		PUBLIC.OpenMenu("MENU-BUY-WEAPON").SetActive(false);

		PUBLIC.OpenMenu("MENU-RATING-UP").SetActive(false);

		FLURRY.open();
		TapJoy.Init();
		IAB.Init();

	}
	
	public void MessageManager(string message)
	{
		if(message.Contains(PUBLIC.MESSAGE_STARTTOUR))
		{
			// "MESSAGE_STARTTOUR-3" stores tour 3 and is handled as plain MESSAGE_STARTTOUR.
			string[] strs 	= message.Split(new char[] {'-'});
			
			if(strs.Length >1)
			{
				message 		= PUBLIC.MESSAGE_STARTTOUR;
				PUBLIC.tourID 	= int.Parse(strs[1]);
			}
		}
		
		if(message.Contains(PUBLIC.MESSAGE_STARTLEVEL))
		{
			// "STARTLEVEL:x" selects the scene LEVELS returns for "x"; without a colon the first
			// scene is selected.
			if(message.Contains(":"))
			{
				string[] strs 	= message.Split(new char[] {':'});
				message 		= strs[0];
				if(strs.Length>1)
					GAME.currentScene = LEVELS.getSCENE(strs[1]);
			}
			else
				GAME.currentScene = LEVELS.getSCENE(0);
		}
		
		if(message.Contains("MESSAGE_LEVELMENU-"))
		{
			// The number after the dash is discarded; leaving through the level menu always clears
			// the tour.
			string[] strs 	= message.Split(new char[] {'-'});
			message 		= strs[0];
			
			PUBLIC.tourID 	= -1;
		}
		
		switch (message) 
		{
			case PUBLIC.MESSAGE_GAMEREADY:
				startGame();
				break;
			case PUBLIC.MESSAGE_REPLAY :
				PUBLIC.StartScene(GAME.currentScene.getVisual());
				break;
			case PUBLIC.MESSAGE_STARTLEVEL:
				// A scene's prologue, when set, loads in place of the scene itself.
				string sceneStart 		= GAME.currentScene.prologue; 
				if(sceneStart == null)
					sceneStart 			= GAME.currentScene.getVisual(); 
				PUBLIC.StartScene(sceneStart);
				break;
			case PUBLIC.MESSAGE_NEXT_LEVEL :
				// The epilogue is read before advancing, so it belongs to the finished scene;
				// without one the next scene loads directly.
				string sceneEND 		= GAME.currentScene.epilogue;
				GAME.currentScene		= getNextScene();
				
				if(sceneEND == null)
					sceneEND 			= GAME.currentScene.getVisual();
				
				PUBLIC.StartScene(sceneEND);
				break;
			case PUBLIC.MESSAGE_MAINMENU :
				// Players with no solved scenes go straight to the first level instead of the main
				// menu.
				if(ACCOUNT.GetSolvedNumber() > 0)
				{
					PUBLIC.StartScene("main");
				}
				else
				{
					PUBLIC.StartScene(LEVELS.getSCENE(0).getVisual());
				}
				break;
			case PUBLIC.MESSAGE_JOURNAL :
				PUBLIC.StartScene("journal");
				break;
			case PUBLIC.MESSAGE_AVATARMENU:
				PUBLIC.StartScene("avatar");
				break;
			case "SEX-MALE":
				ACCOUNT.SetSex(RecordAccount.SEX.MALE);
				ACCOUNT.Save();
				break;
			case "SEX-FEMALE":
				ACCOUNT.SetSex(RecordAccount.SEX.FEMALE);
				ACCOUNT.Save();
				break;
			case "GAMESCORE-ACHIEVEMENTS":
				GameScore.ShowAchievements();
				break;
			case "GAMESCORE-BOARD":
				GameScore.ShowLeaderboard();
				break;
			case PUBLIC.MESSAGE_WELVIVO :
				Application.OpenURL("http://welvivo.example");
				break;
			default:
				// Any message with an http address opens it; the rest are broadcast, and
				// BUTTON-EARN-RATING opens its page and is still broadcast.
				if(message.Contains("http://"))
				{
					Application.OpenURL(message);
				}
				else
				{
					if(message == "BUTTON-EARN-RATING")
					{
						Application.OpenURL("http://www.partner-offers.example");
					}
					SendMessageDown(message);
				}
				break;
		}
	}
	
	public void SendMessageDown(string message)
	{
		// Null and "PLAY" are dropped; everything else reaches CatchMessage on this object and all
		// its children, and objects without that method are skipped.
		if(message!=null && message != "PLAY")
			BroadcastMessage("CatchMessage", message, SendMessageOptions.DontRequireReceiver);
	}
	
	void goToURL(string url)
	{
		Application.OpenURL(url);
	}
	
	//=======================================
	
	SceneData getNextScene()
	{
		// With no next scene the current one is returned, so the last level repeats.
		int sceneIndex 		= LEVELS.GetSceneIndex(GAME.currentScene.id); 
		SceneData nextScene = LEVELS.getSCENE(sceneIndex + 1);
		if(nextScene == null) 
			nextScene 		= GAME.currentScene;
		return nextScene;
	}
	
	int getReplayLevel()
	{
		int level			= 1;
		// Defaults to level 1 unless scene data exists with a positive level.
		if(PUBLIC.sceneData != null && PUBLIC.sceneData.getLevel()>0)
			level 			= PUBLIC.sceneData.getLevel();
		
		return level;
	}
	
	void Update()
	{
		checkAndroidButtons();
		refreshMemory();
	}

	void startGame()
	{
		PUBLIC.game.Go();
	}
	
	void checkAndroidButtons()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			PUBLIC.OutDebug("escape");
			FLURRY.close ();
			// Restores the system sleep setting that Awake overrode before quitting.
			Screen.sleepTimeout 	= SleepTimeout.SystemSetting;
			Application.Quit ();
		}
		
		// Menu
		if (Input.GetKeyDown (KeyCode.Home)) 
		{
			PUBLIC.OutDebug("home");
		}
		
		if (Input.GetKeyDown (KeyCode.Menu)) 
		{
			PUBLIC.OutDebug("menu");
		}
	}
	
	void refreshMemory()
	{
		// unloadTime starts at 0, so the first unload happens once the game has run five seconds,
		// then every five seconds after that.
		float time 		= Time.time - unloadTime;
		if(time > 5.0f)
		{
			Resources.UnloadUnusedAssets();
			unloadTime 	= Time.time;
		}
	}

}
