/*
 * Static hub shared by the game's scripts: message and result constants, global state such as
 * language, tour, current scene and the darkness overlay, and helpers that load prefabs and
 * scenes. Menus are cached by name in menuList, so GetMenu and the OpenMenu overloads reuse one
 * instance per prefab instead of instantiating it again. The darkness overlay is likewise created
 * once under the main camera and afterwards only reactivated, renamed and faded. Messages go down
 * the hierarchy through SendMessageDown, which hands them to the ROOT component. Text helpers wrap
 * lines to a width and pull numeric indices out of object names, which SortByIndex uses to order
 * objects.
 */
using UnityEngine;
using System.Collections;

public class PUBLIC : MonoBehaviour
{
	public const string OUT_BUY 	= "OUT_BUY";
	public const string OUT_BANNER 	= "OUT_BANNER";
	
	public const string MESSAGE_START 				= "MESSAGE_START";
	public const string MESSAGE_REPLAY 			= "MESSAGE_REPLAY";
	public const string MESSAGE_NEXT_LEVEL 			= "NEXT-LEVEL";
	public const string MESSAGE_NEXT_TASK 			= "NEXT-TASK";
	public const string MESSAGE_STARTTASK 			= "STARTTASK";
	public const string MESSAGE_GAMEOVER			= "GAME-OVER";
	public const string MESSAGE_GAMEREADY 			= "GAME-READY";
	public const string MESSAGE_STARTLEVEL			= "STARTLEVEL";
	public const string MESSAGE_LANGUAGE 			= "MESSAGE_LANGUAGE";
	public const string MESSAGE_INFO				= "MESSAGE_INFO";
	public const string MESSAGE_WELVIVO 				= "WELVIVO.RU";
	public const string MESSAGE_APPSTORE 			= "APPSTORE";
	public const string MESSAGE_TIME_PAUSE 			= "TIME_PAUSE";
	public const string MESSAGE_TIME_GO 			= "TIME_GO";
	public const string MESSAGE_MAINMENU 			= "MESSAGE_MAINMENU";
	public const string MESSAGE_JOURNAL 			= "MESSAGE_JOURNAL";
	public const string MESSAGE_LEVELMENU 			= "MESSAGE_LEVELMENU";
	public const string MESSAGE_GAMERESULT 			= "MESSAGE_GAMERESULT";
	public const string MESSAGE_AVATARMENU 			= "MESSAGE_AVATARMENU";
	public const string MESSAGE_GAMEINTRO			= "MESSAGE_GAMEINTRO";
	public const string MESSAGE_STARTTOUR			= "MESSAGE_STARTTOUR";
	public const string MESSAGE_ENDPAGE 			= "MESSAGE_ENDPAGE";
	public const string MESSAGE_MENU_CLOSE 			= "MESSAGE_MENU_CLOSE";

    public const string MESSAGE_MENUBUY 			= "MESSAGE_MENUBUY";
    public const string MESSAGE_RESTORE 			= "MESSAGE_RESTORE";
	public const string MESSAGE_BUY 				= "MESSAGE_BUY";
	public const string MESSAGE_BUYCOMPLETE			= "MESSAGE_BUYCOMPLETE";
	public const string MESSAGE_FULLBANNER			= "MESSAGE_FULLBANNER";
	public const string MESSAGE_RATINGMENU			= "MESSAGE_RATINGMENU";
	public const string MESSAGE_RATINGCHANGED		= "MESSAGE_RATINGCHANGED";
	public const string MESSAGE_STARTSAVE			= "MESSAGE_STARTSAVE";
	public const string MESSAGE_FAILSAVE			= "MESSAGE_FAILSAVE";
	
	
	public const string RESULT_GOLD 				= "Best";
	public const string RESULT_SILVER 				= "Good";
	public const string RESULT_OK	 				= "Ok";
	public const string RESULT_FAIL 				= "Fail";
	
	public const int levelInfo 						= 99;
	
	public const string INTERFACE_MAT				= "interface";
	
	public const int timeCooper 					= 60;
	public const int timeSilver 					= 45;
	public const int timeGold 						= 30;
	
	
	public const string 	DEFAULT_DEVICE_ID		= "0000000000000000000000000000000000000000";
	
	public static bool		iddqd 					= false;
	public static bool 		firstStart				= true;
	public static int 		tourID					= -1;
	public static Language 	language 				= Language.English;
	public static GameObject	gameIntro			= null;
	public static int 		menuLevelID				= 0;
	
	public static SceneData sceneData				= null;
	public static GAME 		game					= null;
	public static Darkness	DARKNESS				= null;
	
	
	/// <summary>
	/// Cache of menu instances looked up by object name; filled only by GetMenu, which drops
	/// destroyed entries whenever it adds a new one.
	/// </summary>
	private static GameObject[] menuList			= null;
	
	public static bool arrowLeftTouched				= false;
	public static bool arrowRightTouched			= false;
	
	public static bool 		rolling			 		= false;
	
	public static float 	tmpTime					= 0.0f;
	/// <summary>
	/// Value of GAME.levelCount at the last buyOrBanner call that found it higher; buyOrBanner
	/// measures progress against it.
	/// </summary>
	private static int 		levelBuyOrBanner		= 0;
	public static ObjectText	xText				= null;
	
	public static void OutDebug(object obj)
	{
	}
	
	public static void OutDebugWarning(object obj)
	{
	}
	
	public static Language getSystemLanguage()
	{
		// Russian, Belarusian and Ukrainian systems all get the Russian text; every other system
		// language falls back to English.
		switch (Application.systemLanguage) 
		{
			case SystemLanguage.Russian:
				return Language.Russian;
			case SystemLanguage.Belarusian:
				return Language.Russian;
			case SystemLanguage.Ukrainian:
				return Language.Russian;
			default:
				return Language.English;	
		}
	}
	
	public static void xLog(string str)
	{
		// The debug text object is built once, parented to the main camera 10 units ahead and
		// raised by half the screen height in world units minus 20; later calls only replace its
		// text.
		if(xText == null)
		{
			GameObject obj 			= new GameObject("xText");
			float offY 				= TouchObject.screenToWorldY(Screen.height/2f) - 20;
			obj.transform.position 	= Camera.main.transform.position + Vector3.forward * 10 + Vector3.up * offY;
			obj.transform.parent 	= Camera.main.transform;
			xText 					= obj.AddComponent<ObjectText>();
			xText.setAlign(FONT.Align.CENTER);
			xText.setSize(20);
			xText.setFontType(FONT.FontType.WHITE);
		}
		
		xText.setTextAll(str);
	}
	
	//==================================================================================	device
	
	public static string getDeviceID()
	{
		// Only Android reports the real device identifier; every other platform gets the constant
		// default.
		string deviceID = DEFAULT_DEVICE_ID;
		if(Application.platform == RuntimePlatform.Android)
			deviceID = SystemInfo.deviceUniqueIdentifier;

		return deviceID;
	}

	
	//===================================================================
	//
	//	get string methods
	//
	
	public static string getLocalSuffix()
	{
		string suffix = string.Empty;
		// Russian yields "-ru"; any other language yields an empty suffix.
		switch (language) 
		{
			case Language.Russian:
				suffix = "-ru";
			break;
			default:
				suffix = string.Empty;
			break;
		}
		
		return suffix;
	}
	
	public static string getSuffix(int num)
	{
		// Numbers within the scene count are zero-padded to two digits: 7 gives "-07", 12 gives
		// "-12"; anything above the count gives "-ZZ".
		string suffix = "-ZZ";
		if(num<=LEVELS.GetScenesCount())
		{
			if(num<10)
			{
				suffix = "-0"+num;
			}
			else
			{
				suffix = "-"+num;
			}
		}
		return suffix;
	}
	
	public static int getPageNumber(string str)
	{
		int res = -1;
		// A leading digit parses the whole string as a number; a leading letter counts from 'a' as
		// 10, so "b" gives 11. An empty string throws on str[0].
		if(char.IsDigit(str[0]))
		{
			res = int.Parse(str);
		}
		else
		{
			char chr = char.ToLower(str[0]);
			res = 10 + (chr-'a');
		}
		return res;
	}
	
	public static Vector2 getSpriteSize(GameObject obj)
	{
		Vector2 res 						= Vector2.zero;
		SpriteTextureMap2D sptex			= obj.GetComponent<SpriteTextureMap2D>();
		if(sptex!=null)
		{
			res 							= sptex.getSize();
		}
		return res;
	}
	
	public static Vector3 getObjectSize(GameObject obj)
	{
		Vector3 res 						= Vector3.zero;
		BoxCollider box						= obj.GetComponent<BoxCollider>();
		SphereCollider sphere 				= obj.GetComponent<SphereCollider>();
		SpriteTextureMap2D sptex			= obj.GetComponent<SpriteTextureMap2D>();
		
		// The checks run in this order, so a sphere collider overrides a box collider, which
		// overrides the sprite size; a sphere of radius 0.5 gives (1, 1, 1).
		if(sptex!=null)
		{
			res 							= sptex.getSize();
		}
		
		if(box!=null)
		{
			res 							= box.size;
		}
		
		if(sphere != null)
		{
			res 							= Vector3.one * sphere.radius * 2f;
		}
		
		return res;
	}
	
	public static void StartTour(int tourID)
	{
		Instantiate(Resources.Load("TOUR-INTRO-" + tourID), ObjBase.ROOT.transform.position, ObjBase.ROOT.transform.rotation);
	}
	
	public static void StartEndPage()
	{
		Instantiate(Resources.Load ("MENU-END"), ObjBase.ROOT.transform.position, ObjBase.ROOT.transform.rotation);
	}
	
	public static void StartScene(string visual)
	{
		// Additive loading adds the scene to the ones already open instead of replacing them.
		Application.LoadLevelAdditive(visual);
	}
	
	public static void createRatingMenu()
	{
		GameObject obj 			= Instantiate(Resources.Load ("MENU-RATING") as GameObject, ObjBase.ROOT.transform.position + Vector3.back * 5, ObjBase.ROOT.transform.rotation) as GameObject;
		obj.transform.parent 	= ObjBase.ROOT.transform;
	}
	
	public static void closeDarkness()
	{
		if(DARKNESS != null)
		{
			DARKNESS.gameObject.SetActive(false);
		}
	}
	
	public static void createDarkness()
	{
		createDarkness("-X");
	}
	
	public static void createDarkness(string nameSuffix)
	{
		
		// The overlay is instantiated only once, one unit in front of the main camera and parented
		// to it; later calls reactivate that same object.
		if(DARKNESS == null)
		{
			Transform trans			= Camera.main.transform;
			
			GameObject obj 			= Instantiate(Resources.Load ("DARKNESS"),
				                            trans.position + Vector3.forward, trans.rotation) as GameObject;
			obj.transform.parent 	= trans;
			
			DARKNESS 				= obj.GetComponent<Darkness>();
		}
		else
		{
			DARKNESS.gameObject.SetActive(true);
		}
		
		// The name is rewritten on every call, so it shows which caller last raised the overlay:
		// "-ROOT", or "-X" for the parameterless overload.
		DARKNESS.name 					= "DARKNESS" + nameSuffix;
	}
	
	public static void riseDarkness(System.Action onCompleteAction)
	{
		createDarkness();
		// createDarkness runs first so the fade always has an active overlay to act on.
		DARKNESS.fadeUp(onCompleteAction);
	}
	
	public static void downDarkness(System.Action onCompleteAction)
	{
		// Without an overlay nothing fades and onCompleteAction is never invoked.
		if(DARKNESS != null)
		{
			DARKNESS.fadeDown(onCompleteAction);

		}
	}
	
	public static void createFullBannerMenu()
	{
		Instantiate(Resources.Load("MENU-FULLBANNER"), ObjBase.ROOT.transform.position, ObjBase.ROOT.transform.rotation);
	}
	
	public static void createLevelMenu(int setID)
	{
		Instantiate(Resources.Load("MENU-LEVELS"), ObjBase.ROOT.transform.position, ObjBase.ROOT.transform.rotation);
		// Assigned after Instantiate, so scripts on the new menu that read it in Awake or OnEnable
		// see the previous value; Start sees the new one.
		menuLevelID = setID;
	}


	public static void createGameIntro()
	{
		Instantiate(Resources.Load("GAME-INTRO"), ObjBase.ROOT.transform.position, ObjBase.ROOT.transform.rotation);
	}
	
	public static void createMainMenu()
	{
		Instantiate(Resources.Load("MENU-MAIN"), ObjBase.ROOT.transform.position, ObjBase.ROOT.transform.rotation);
	}

	public static bool isiPadScreen()
	{
		// Only exact 3:4 or 4:3 ratios match; 1024x768 gives 1.3333334f, while any other ratio,
		// even a close one, returns false.
		if((float)Screen.width/(float)Screen.height == 0.75f || (float)Screen.width/(float)Screen.height == 1.3333334f)
		{
			return true;
		}
			return false;
	}

	public static void SendMessageDown(string message)
	{
		// initROOT is called first so the ROOT object exists before its component is fetched.
		ObjBase.initROOT();
		ROOT r 					= ObjBase.ROOT.GetComponent<ROOT>();
		r.SendMessageDown(message);
	}
	
	public static void switchToFull()
	{
		ACCOUNT.SetFull();
		BANNER.Close();
	}
	
	public static string buyOrBanner()
	{
		string res				= null;
		
		// Only non-full accounts are checked, and only when the level count has risen since the
		// last recorded value; that value is then updated, so n counts levels since the previous
		// rise.
		int diff 				= GAME.levelCount; 
		
		Debug.Log("---->> buyOrBanner: " + diff);
		
		if(ACCOUNT.GetVersion() != RecordAccount.Version.FULL && 
			diff 	> levelBuyOrBanner)
		{
			// If the stored count was 2 and the level count is now 6, n is 4 and a banner is
			// requested; a jump of 8 requests the buy menu; any other jump returns null.
			int n 				= diff - levelBuyOrBanner;
			if(n == 4)
			{
				res				= OUT_BANNER;
			}
			if(n == 8)
			{
				res				= OUT_BUY;
				levelBuyOrBanner = diff;
			}
			
			levelBuyOrBanner 	= diff;
			
		}
		
		return res;
	}
	
	//====================
	//
	//	MenuList
	//
	
	public static GameObject GetMenu(string objName, Transform trans)
	{
		// An existing menu with this name is moved 10 units in front of trans and returned instead
		// of loading the prefab again.
		if(menuList != null)
		{
			foreach (GameObject obj in menuList) 
			{
				if(obj!=null && obj.name == objName)
				{
					obj.transform.position 	= trans.position + Vector3.forward * 10;
					obj.transform.rotation 	= trans.rotation;
					return obj;
				}
			}
		}
		
		// Naming the instance after the resource path is what lets the lookup above find it on
		// later calls.
		GameObject res		= Instantiate(Resources.Load(objName), trans.position + Vector3.forward * 10, trans.rotation) as GameObject;
		res.name			= objName;
		
		// The array is rebuilt with the new menu first, followed by the surviving entries;
		// destroyed objects compare equal to null in Unity and are left out.
		if(menuList == null)
			menuList 		= new GameObject[1] {res};
		else
		{
			ArrayList l 	= new ArrayList();
			l.Add(res);
			
			foreach (GameObject obj in menuList) 
			{
				if(obj!=null)
					l.Add(obj);
			}
			
			menuList 		= new GameObject[l.Count];
			for (int i = 0; i < l.Count; i++) 
			{
				menuList[i] = (GameObject)l[i];
			}
		}
		
		return res;
	}
	
	public static GameObject[] GetActiveMenuList()
	{
		// Returns null, not an empty array, when nothing is cached or no cached menu is active.
		if(menuList == null || menuList.Length<1)
			return null;
		
		ArrayList l 	= new ArrayList();
		
		foreach (GameObject obj in menuList) 
		{
			if(obj!=null && obj.activeSelf)
				l.Add(obj);
		}
		
		if(l.Count<1)
			return null;
		
		GameObject[] list 	= new GameObject[l.Count];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] 		= (GameObject)l[i];
		}
		
		return list;
	}
	
	public static GameObject OpenMenu(string objName, Transform trans)
	{
		// The prefab must carry a Menu component; the menu is parented to trans before Activate
		// runs.
		GameObject obj		= GetMenu(objName, trans);
		obj.transform.parent= trans;
		obj.GetComponent<Menu>().Activate();
		return obj;
	}
	
	public static GameObject OpenMenu(string objName, bool hide)
	{
		GameObject obj		= OpenMenu(objName);
		// The menu is activated, then marked hideble and switched off at once, so it stays ready
		// but invisible.
		obj.GetComponent<Menu>().hideble = true;
		obj.SetActive(false);
		return obj;
	}
		
	public static GameObject OpenMenu(string objName)
	{
		return OpenMenu(objName, Camera.main.transform);
	}
	
	public static GameObject OpenMenu(string objName, float dz)
	{
		GameObject obj		= OpenMenu(objName, Camera.main.transform);
		Vector3 position 	= obj.transform.position;
		// Only z is replaced, placing the menu dz from the camera along z while keeping the x and
		// y from GetMenu.
		position.z 			= Camera.main.transform.position.z + dz;
		obj.transform.position = position;
		return obj;
	}
	//
	//====================
	
	public static void CheckBanner()
	{
		// Banners are created only for accounts that are not the full version.
		if(ACCOUNT.GetVersion() != RecordAccount.Version.FULL)
		{
			BANNER.Create();
		}
	}
	
	//==================================================================================
	
	public static string formatString(string str, int maxW)
	{
		string res		= str;
		
		// Multi-line text is wrapped one line at a time, keeping the existing line breaks.
		if (str.Contains("\n")) 
		{
			string[] strs 	= str.Split(new char[] {'\n'});
			res				= string.Empty;
			
			for (int i = 0; i < strs.Length; i++) 
			{
				if (i > 0)
				{
					res 	+= "\n";
				}
				
				res 		+= formatString(strs[i], maxW);
			}
		}
		else 
		{
			// A short line, or one with no spaces to break at, is returned as is.
			if(res.Length <= maxW || res.Contains(" ")==false)
				return res;
			
			string[] strs 	= res.Split(new char[] {' '});
			res				= null;
			string line 	= string.Empty;
			for (int i = 0; i < strs.Length; i++) 
			{
				// A word starts a new line when it would push the width past maxW, or when it is a
				// final word of at most one character, so it never hangs alone. The check counts
				// the words but not the joining space: "aa bb cc" with maxW 5 gives "aa bb\ncc".
				if ((line.Length + strs[i].Length) > maxW || 
					(strs[i].Length <= 1 && i >= (strs.Length - 1))) 
				{
					// res starts as null, and string concatenation treats null as empty, so the
					// first break adds no extra text.
					res 	+= (line + "\n");
					line 	= strs[i];
				} 
				else 
				{
					if (line.Length > 0) 
					{
						line += " ";
					}
					line 	+= strs[i];
				}
			}
			
			res 			+= line;
		}

		return res;
	}
	
	public static string insertString(string str, char splitterChar, string insertStr)
	{
		// Only the text before the first splitter and the part up to the next one survive: "a|b|c"
		// with '|' and "X" gives "aXb".
		string[] strs 		= str.Split(new char[] {splitterChar});
		if(strs==null || strs.Length < 2)
			return str;
		
		return strs[0] + insertStr + strs[1];
	}
	
	//==================================================================================
	
	public static int getIndex(string str)
	{
		int res				= -1;
		
		// A plain number such as "12" is returned directly.
		if(int.TryParse(str, out res) == true)
		{
			return res;
		}
		else
		{
			string[] strs 	= null;
			// These checks overwrite each other, so the last separator found wins: space, then
			// underscore, then dash, then colon. "a-b 5" splits on the space and gives 5.
			if(str.Contains(":")==true)
				strs 		= str.Split(new char[] {':'});
			
			if(str.Contains("-")==true)
				strs 		= str.Split(new char[] {'-'});
			
			if(str.Contains("_")==true)
				strs 		= str.Split(new char[] {'_'});
			
			if(str.Contains(" ")==true)
				strs 		= str.Split(new char[] {' '});
			
			if(strs!=null && strs.Length>1)
			{
				// The first numeric part after the leading piece is used: "MENU-2" gives 2; a name
				// with none gives -1.
				for(int i=1; i < strs.Length; i++)
				{
					if(int.TryParse(strs[i], out res)==true)
					{
						return res;
					}
				}
			}
		}
		return -1;
	}
	
	public static GameObject[] SortByIndex(GameObject[] objs)
	{
		// The array is sorted in place, swapping each pair out of order by the index in its name,
		// and is also returned; names without an index count as -1 and sort first.
		for (int i = 0; i < objs.Length - 1; i++) 
		{
			for (int j = i + 1; j < objs.Length; j++) 
			{
				GameObject first 	= objs[i]; 
				GameObject second 	= objs[j];
				int firstIndex 			= getIndex(first.name);
				int secondIndex 			= getIndex(second.name);
				if(firstIndex > secondIndex)
				{
					objs[j]			= first;
					objs[i]			= second;
				}
			}
		}
		
		return objs;
	}
}
