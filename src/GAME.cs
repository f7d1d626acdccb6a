/*
 * Runs one word-puzzle level. Init picks the scene (the first when none is set), draws the hidden
 * word and sets the copper, silver and gold limits; Start builds the letter cells, scatters the
 * mixed letters over objects tagged CRASH and shows a task or unlock menu. Play moves through
 * gameState: LETTERS while letters are gathered, WORD once the cells hold as many letters as the
 * word and the clock starts, and STOP when solved or failed. CatchMessage drives steps, weapons,
 * pauses and closing, and MESSAGE_ENDSAVE triggers scoring, saving and the result, achievement or
 * rating menus. Closing passes through an optional interstitial, then darkness, then Kill.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class GAME:Scene
{
    public enum GameMode
    {
        QUEST,
        TOURNAMENT
    }

    /// <summary>
    /// LETTERS lasts until the cells hold the word's length in letters, WORD is the timed phase,
    /// and STOP covers the time before Go and after a finish.
    /// </summary>
    public enum GameState
    {
        LETTERS,
        WORD,
        STOP
    }

    /// <summary>
    /// Weapon messages carry the weapon id after a colon, e.g. "GAME_WEAPON_ACTIVATED_MESSAGE:X"
    /// runs DoWeapon("X"); CatchMessage matches with Contains, so the prefix may sit anywhere in
    /// the message.
    /// </summary>
    public const string MESSAGE_WEAPON_ACTIVATED = "GAME_WEAPON_ACTIVATED_MESSAGE";
    public const string MESSAGE_EXIT = "GAME_MESSAGE_EXIT";
    public const string MESSAGE_ABORT = "GAME_MESSAGE_ABORT";
    public const string MESSAGE_START = "GAME_MESSAGE_START";
    public const string MESSAGE_STEP = "GAME_MESSAGE_STEP";
    public const string MESSAGE_STATE_LETTER = "GAME_MESSAGE_STATE_LETTER";
    public const string MESSAGE_STATE_WORD = "GAME_MESSAGE_STATE_WORD";
    public const string MESSAGE_STATE_STOP = "GAME_MESSAGE_STATE_STOP";

    private static bool ready = true;
    /// <summary>
    /// Static, so it outlives one GAME instance; Init falls back to LEVELS.getSCENE(0) only while
    /// it is null.
    /// </summary>
    public static SceneData currentScene = null;

    public static int totalWordLength = 3;
    /// <summary>
    /// Static and shared by every GAME instance; Update skips the time checks while it is STOP.
    /// </summary>
    public static GameState gameState = GameState.STOP;

    public static string hiddenWord;
    
    /// <summary>
    /// Incremented on each Init, so it counts levels started while the process runs.
    /// </summary>
    public static int levelCount = 0;
    public static int pauseCount = 0;
    private static int roundCrossPromo = 0;
    private static int roundCrossPromoMax = Mathf.RoundToInt(2.5f);

    public GameMode gameMode;
    public AudioClip onWordAudio = null;

    public bool borderPhysic = false;

    public bool hideInterfaceGame = false;

    private FontCells fontCells;
    private InterfaceGame interfaceGame;
    private GameObject buttonActivate;

    /// <summary>
    /// Raised by MESSAGE_STEP and by solver weapons, and lowered by onContinue when extra steps are
    /// bought.
    /// </summary>
    private int gameSteps=0;
    private bool gameWin=false;
    private int wordLength=-1;
    private RecordResult gameResult;
    private RecordAward gameAward;
    private Menu currentMenu=null;
    private GameObject objMenuBuy;
    private string achievementPersonId;

    /// <summary>
    /// Medal limits stay -1 until initGameData runs. Times are seconds compared with Time.time
    /// differences, and lower is better for both times and steps. Weapons with add_time raise
    /// timeCopper during play.
    /// </summary>
    public int timeCopper=-1;
    public int timeSilver=-1;
    public int timeGold=-1;
    public int stepsCooper=-1;
    public int stepsSilver=-1;
    public int stepsGolden=-1;

    /// <summary>
    /// -1 until onWordState starts the clock, so a value above 0 means the clock runs. finishTime
    /// stays below 0 while the word is unsolved, and pauseTime is above 0 only while paused.
    /// </summary>
    private float startTime=-1;
    private float finishTime=-1;
    private float pauseTime=-1;
    private float lastWeaponTime=0;
    /// <summary>
    /// Snapshot of the rating when the object is created; finishGame compares against it to decide
    /// whether to show the rating-up menu.
    /// </summary>
    private int currentRating=RATINGS.getRatingN();

    public static bool isReady()
    {
        return ready;
    }

    protected override void Init()
    {
        if(currentScene==null)
        {
            currentScene=LEVELS.getSCENE(0);
        }

        // Registers this instance in PUBLIC.game for other code to reach.
        PUBLIC.game=this;

        levelCount++;

        initButtonActivate();

        initGameData();

        gameState=GameState.STOP;
    }

    /// <summary>
    /// The collider is disabled before the tweens so a second tap during the half-second shrink
    /// does nothing; the tap itself also sends PUBLIC.MESSAGE_STARTSAVE.
    /// </summary>
    private void onButtonActivate()
    {
        buttonActivate.collider.enabled=false;
        iTween.ScaleTo(buttonActivate,Vector3.zero,0.5f);

        iTween.ScaleTo(fontCells.gameObject,Vector3.one*2.0f,0.5f);
        iTween.FadeTo(fontCells.gameObject,0.0f,0.5f);
    }

    private void initButtonActivate()
    {
        // Half the screen height minus the banner height, in world units; the button sits 50 units
        // above that lower edge, e.g. height 400 puts it at y = -350.
        float height=TouchObject.screenToWorldY((Screen.height/2)-BANNER.getSize().y);

        buttonActivate=Instantiate(Resources.Load("BUTTON-ACTIVATE")) as GameObject;
        buttonActivate.transform.position=Vector3.down*(height-50.0f);
        buttonActivate.transform.parent=this.transform;
        buttonActivate.GetComponent<TouchObject>().onTapMessage=PUBLIC.MESSAGE_STARTSAVE;
        buttonActivate.GetComponent<TouchObject>().onTapActionExtern=new Action(onButtonActivate);
        // The button starts with zero scale and no collider, so it stays hidden and untappable
        // until startSaving.
        buttonActivate.collider.enabled=false;

        buttonActivate.transform.localScale=Vector3.zero;
    }



    private void initGameData()
    {
        SceneData scn=currentScene;
        wordLength=scn.wordLen;
        hiddenWord=WORDLIST.getWord(wordLength).ToLower();
        // The length of the word actually drawn replaces the scene's value, and the cells and the
        // length checks use this one.
        wordLength=hiddenWord.Length;

        int dfc=0;
        // Time limits are copied only when the scene gives a copper time; the step limits follow
        // the same rule.
        if(scn.timeCooper>0)
        {
            timeCopper =scn.timeCooper+dfc;
            timeSilver =scn.timeSilver+dfc;
            timeGold   =scn.timeGolden+dfc;
        }

        if(scn.stepCooper>0)
        {
            stepsCooper =scn.stepCooper+dfc;
            stepsSilver =scn.stepSilver+dfc;
            stepsGolden =scn.stepGolden+dfc;
        }

        correctTimes();

        PUBLIC.sceneData=scn;

        // Defaults are applied after correctTimes, so a scene without time data ends with
        // 60/45/30.
        if(timeCopper<=0)
        {
            timeCopper=60;
        }
        if(timeSilver<=0)
        {
            timeSilver=45;
        }
        if(timeGold<=0)
        {
            timeGold=30;
        }
        // Only the time limits double, e.g. 60/45/30 becomes 120/90/60; step limits stay as they
        // are.
        if(PUBLIC.iddqd)
        {
            timeCopper*=2;
            timeSilver*=2;
            timeGold  *=2;
        }
    }

    private void correctTimes()
    {
        if(timeSilver<=0)
        {
            // Silver defaults to three quarters of copper, e.g. 60 gives 45.
            timeSilver=Mathf.RoundToInt(timeCopper*3/4.0f);
        }
        // Gold defaults to half of silver, e.g. 45 gives 22; without any time data it comes to 0 and
        // is replaced by the default 30 later.
        if(timeGold<=0 || timeGold>=timeSilver)
        {
            timeGold=Mathf.RoundToInt(timeSilver*1/2.0f);
        }
    }

    private int getWordLength()
    {
        return wordLength;
    }

    /// <summary>
    /// The order matters: the cells must exist before initHiddenWord attaches letters to them, and
    /// initInterface reads the limits set in Init.
    /// </summary>
    void Start()
    {
        if(borderPhysic)
        {
            initBorderPhysic();
        }

        if(PUBLIC.isiPadScreen())
        {
            initBorder();
        }

        initFontCells();
        initHiddenWord();
        initInterface();
        initButtonClose();

        gameState=GameState.STOP; 
        // Task is passed as the callback, so the task or no-stars menu comes after the darkness
        // call.
        PUBLIC.downDarkness(Task);
    }

    private void Task()
    {
        // Stars still missing, e.g. 10 required and 7 owned gives 3, which is shown in the
        // no-stars menu. A scene already unlocked skips this check.
        int stars=currentScene.required_stars-ACCOUNT.GetStars();
        if(stars<=0 || ACCOUNT.IsSceneUnlocked(currentScene.id))
        {
            MenuTask menu=PUBLIC.OpenMenu("MENU-TASK").GetComponent<MenuTask>(); 
            menu.Init(currentScene.id);
            currentMenu=menu;
        }else
        {
            MenuMessage mm=PUBLIC.OpenMenu("MENU-NO-STARS").GetComponent<MenuMessage>();
            // The two callbacks let the player buy the level (openMenuBuyLevel) or leave to the
            // main menu (Abort).
            mm.Init("txt-value",stars.ToString(),openMenuBuyLevel,Abort);
            currentMenu=mm;
        }
    }

    private void openMenuBuyLevel()
    {
        objMenuBuy=PUBLIC.OpenMenu("MENU-BUY-COMBO");
        MenuBuyCombo mbc=objMenuBuy.GetComponent<MenuBuyCombo>();
        // onBuyLevel runs on purchase and Task reopens the previous prompt, at the scene's
        // level_cost.
        mbc.Init(onBuyLevel,Task,currentScene.level_cost);
        currentMenu=mbc;
    }

    /// <summary>
    /// Saves the unlock before calling Task again, which now takes the unlocked branch and opens
    /// the task menu.
    /// </summary>
    private void onBuyLevel()
    {
        ACCOUNT.UnlockScene(currentScene.id);
        ACCOUNT.Save();
        Task();
    }

    private void noIAP()
    {
        MenuIAP menu=PUBLIC.OpenMenu("MENU-IAP").GetComponent<MenuIAP>();
        menu.Init("nomoney",objMenuBuy);
        currentMenu=menu;
    }

    /// <summary>
    /// Opens a single recommend menu if any available weapon has a count of zero or less, however
    /// many such weapons there are.
    /// </summary>
    private void checkWeaponRecommend()
    {
        RecordWeapon[] list=WEAPON.GetAvailableList();
        if(list!=null)
        {
            bool outed=false;
            foreach(RecordWeapon weapon in list)
            {
                if(ACCOUNT.GetWeaponCount(weapon.id)<=0)
                {
                    outed=true;
                }
            }
            if(outed)
            {
                PUBLIC.OpenMenu("MENU-RECOMMEND").transform.parent=this.transform;            
            }
        }
    }

    /// <summary>
    /// Shows the about-weapon menu for the first available owned weapon whose require_arena_n
    /// equals this scene's index, at most one. Go skips the recommend menu when this returns true.
    /// </summary>
    private bool outAboutWeapon()
    {
        bool outed=false;
        int sceneIndex=LEVELS.GetSceneIndex(currentScene.id);
        RecordWeapon[] list=WEAPON.GetAvailableList();
        if(list!=null)
        {
            foreach(RecordWeapon weapon in list)
            {
                if(sceneIndex==weapon.require_arena_n && ACCOUNT.GetWeaponCount(weapon.id)>0)
                {
                    MenuBuyWeapon menu=PUBLIC.OpenMenu("MENU-ABOUT-WEAPON").GetComponent<MenuBuyWeapon>();
                    menu.Init(weapon.id);
                    outed=true;
                    break;
                }
            }
        }
        return outed;
    }

    /// <summary>
    /// Reached through MESSAGE_START. It wakes the bodies frozen elsewhere and enters the letter
    /// phase.
    /// </summary>
    public void Go()
    {
        unfreezeAll();
        gameState=GameState.LETTERS;
        SendMessage(MESSAGE_STATE_LETTER);
        if(!outAboutWeapon())
        {
            checkWeaponRecommend();
        }
    }

    private void Abort()
    {
        freezeAll();
        // Resetting startTime stops the clock checks before the close sequence starts.
        startTime=-1;
        onKillMessage=PUBLIC.MESSAGE_MAINMENU;
        toCLOSE();
    }

    private void Exit()
    {
        onKillMessage=PUBLIC.MESSAGE_MAINMENU;
        toCLOSE();
    }

    private void initButtonClose()
    {
        Vector3 offset=transform.position;
        // The top-right corner, inset 40 world units on each axis; taps send MESSAGE_ABORT.
        offset=transform.position+
            Vector3.up*(TouchObject.screenToWorldY(Screen.height/2)-40)+
            Vector3.right*(TouchObject.screenToWorldX(Screen.width/2)-40);

        GameObject obj=Instantiate(Resources.Load("BUTTON-CLOSE"),offset,transform.rotation) as GameObject;
        obj.transform.parent=this.transform;
        obj.transform.localScale=Vector3.one*0.8f;
        obj.GetComponent<TouchObject>().onTapMessage=MESSAGE_ABORT;
    }

    private void initBorder()
    {
        Vector3 offset=transform.position;
        offset=new Vector3(offset.x,offset.y,offset.z-1);

        GameObject obj=Instantiate(Resources.Load("BORDER"),transform.position,transform.rotation) as GameObject;
        obj.transform.parent=this.transform;
    }

    private void initFontCells()
    {
        GameObject obj=new GameObject("FONT CELLS");
        obj.AddComponent<FontCells>();
        obj.transform.position=Vector3.down*(TouchObject.screenToWorldY(Screen.height/2f-BANNER.getSize().y)-50);
        obj.transform.parent=this.transform;
        fontCells=obj.GetComponent<FontCells>();
        fontCells.init(hiddenWord);
        // Cells start deactivated; onWordState activates them when the word phase begins.
        fontCells.Deactivate();
    }

    /// <summary>
    /// Each letter of the mixed word goes to a random CRASH object that has not been used, and is
    /// paired with the lowest-numbered free cell. With cellIndex fixed at 0, the cells fill in
    /// order 0, 1, 2…
    /// </summary>
    private void initHiddenWord()
    {
        GameObject[] arr=GameObject.FindGameObjectsWithTag("CRASH");
        PUBLIC.OutDebug("GAME: crash count = "+arr.Length);
        ArrayList baseArr =new ArrayList();
        for(int a=0;a<arr.Length;a++)
        {
            baseArr.Add(arr[a]);
        }
        ArrayList cellsArr=new ArrayList();
        for(int a=0;a<fontCells.getCellsCount();a++)
        {
            cellsArr.Add(a);
        }
        string w=WordMixer.Mix(hiddenWord);
        for(int a=0;a<w.Length;a++)
        {
            // Range with int bounds excludes the maximum, so any remaining object may be picked.
            int baseRnd=UnityEngine.Random.Range(0,baseArr.Count);
            GameObject obj  =(GameObject)baseArr[baseRnd];
            FontContainer fc=obj.GetComponent<FontContainer>();
            if(fc!=null)
            {
                int cellIndex=0;
                FontCellItem cell = fontCells.getFontCell((int)cellsArr[cellIndex]);
                fc.attachChar(w[a],cell);
                                        
                baseArr.RemoveAt(baseRnd);
                cellsArr.RemoveAt(cellIndex);
            }
            else
            {
                // An object without FontContainer is logged and not removed from the pool.
                PUBLIC.OutDebugWarning(obj.name+"has no FontContainer");
            }
        }
    }

    private void initInterface()
    {
        // Removes any earlier INTERFACE-GAME in the hierarchy so only one interface is present.
        GameObject objOld=findWithNameDeep("INTERFACE-GAME");
        if(objOld!=null)
        {
            ObjBase.Delete(objOld);
        }

        GameObject obj=Instantiate(Resources.Load("INTERFACE-GAME"),transform.position,transform.rotation) as GameObject;
        obj.transform.parent=this.transform;
        interfaceGame=obj.GetComponent<InterfaceGame>();

        // A positive step limit selects the step counter; otherwise the time scale is shown.
        if(stepsCooper>0)
        {
            interfaceGame.Init(stepsCooper,stepsSilver,stepsGolden,ControlTimeScale.Type.STEPS);
        }else
        {
            // Uses the corrected times, with their defaults, that the limit and scoring use.
            interfaceGame.Init(timeCopper,timeSilver,timeGold,ControlTimeScale.Type.TIME);
        }
    }

    /// <summary>
    /// Builds four invisible walls around an area of 768 by 1024 screen pixels converted to world
    /// units, each 50 pixels thick and placed just outside the edges. With a 1:1 conversion, the
    /// bottom wall is 768 wide and centred at y = -537. The int casts truncate the converted sizes.
    /// </summary>
    private void initBorderPhysic()
    {
        int width=(int)TouchObject.screenToWorldX(50);
        int border=(int)TouchObject.screenToWorldX(384);
        
        int height=(int)TouchObject.screenToWorldY(512);

        borderPhysicElement(new Vector2(border*2,width)     ,new Vector2( 0,-height-width/2));
        borderPhysicElement(new Vector2(border*2,width)     ,new Vector2( 0, height+width/2));
        borderPhysicElement(new Vector2(width   ,height*2)  ,new Vector2(-border-width/2,0));
        borderPhysicElement(new Vector2(width   ,height*2)  ,new Vector2( border+width/2,0));
    }

    private void borderPhysicElement(Vector2 size,Vector2 place)
    {
        GameObject obj=GameObject.CreatePrimitive(PrimitiveType.Cube);
        obj.transform.parent=this.transform;
        // Depth 100 at z 50 so the walls span the physics layer; size comes in already converted
        // to world units.
        obj.transform.localScale   =new Vector3(size.x, size.y, 100  );
        obj.transform.localPosition=new Vector3(place.x,place.y,50);

        obj.collider.material= new PhysicMaterial();
        obj.collider.material.staticFriction=0;
        obj.collider.material.dynamicFriction=0;
        // Zero friction and bounciness above 1 make bodies leave a wall faster than they hit it.
        obj.collider.material.bounciness = 1.5f;

        // Only the collider matters; the cube is never drawn.
        obj.renderer.enabled=false;
    }

    void Update()
    {
        if(!killThis && gameState!=GameState.STOP)
        {
            checkGameTime();
        }
        // CLOSE sets killThis, and the kill happens here on the next frame.
        if(killThis)
        {
            Kill();
        }else
        if((gameState!=GameState.WORD) && TapJoy.tapJoyPoints>0)
        {
            onTapjoyPoints();
        }
    }

    void onWordState()
    {
        // The clock starts only here, so gathering letters is untimed.
        startTime=Time.time;
        fontCells.Activate();
        fontCells.lineCells();
        interfaceGame.ShakeCounter();
        playAudio(onWordAudio);
    }

    void updateCounter()
    {
        float dt=Mathf.Max(0,(Time.time-startTime));
        if(pauseTime>0)
        {
            dt=0;
        }
        // The scene's step limit picks the step counter; otherwise the elapsed seconds are shown
        // when a time limit exists.
        if(currentScene.stepCooper>0)
        {
            interfaceGame.SetCounter(gameSteps);
        }else
        if(timeCopper>0)
        {
            interfaceGame.SetCounter(dt);
        }
    }

    void checkGameTime()
    {
        // finishTime is set on a solve, after which nothing here runs.
        if(finishTime<0)
        {
            string word=fontCells.getCurrWord();
            // Enters WORD once, when the cell word reaches the hidden word's length; shorter words
            // keep the cells frozen each frame.
            if(word.Length==hiddenWord.Length)
            {
                if(gameState!=GameState.WORD)
                {
                    gameState=GameState.WORD;
                    
                    onWordState();
                    SendMessage(MESSAGE_STATE_WORD);
                }
            }else
            {
               fontCells.freezeAll(); 
            }
            if(startTime>0)
            {
                float dt=Mathf.Max(0,(Time.time-startTime));
                if(pauseTime>0)
                {
                    dt=0;
                }
                if(currentScene.stepCooper>0)
                {
                    // Fails when the steps reach the limit without a solve, e.g. with stepCooper
                    // 12 the twelfth wrong step ends the round.
                    if(gameSteps>=currentScene.stepCooper && word!=hiddenWord)
                    {
                        finishGame(false);
                    }
                }else
                if(timeCopper>0)
                {
                    // Fails once elapsed time passes the copper limit, e.g. after 60.1 s with a 60
                    // s limit; weapon add_time raises this limit.
                    if(dt>timeCopper)
                    {
                        finishGame(false);
                    }
                }
                updateCounter();
            }
        }
    }

    /// <summary>
    /// Runs after each step and weapon. It does not score: it sets finishTime, which fixes the time
    /// GetResults measures, and shows the activate button. finishGame(true) runs later, on
    /// MESSAGE_ENDSAVE.
    /// </summary>
    private void checkGameFinish()
    {
        if(finishTime<0)
        {
            string word=fontCells.getCurrWord();
            if(word==hiddenWord)
            {
                gameState=GameState.STOP;
                SendMessage(MESSAGE_STATE_STOP);
                updateCounter();
                startSaving();
                finishTime=Time.time;
                interfaceGame.freeze();
                fontCells.freezeAll();
                fontCells.setOK();
            }
        }
    }

    private void startSaving()
    {
        PUBLIC.OutDebug("---- START SAVING!! ---");
        buttonActivate.collider.enabled=true;
        iTween.ScaleTo(buttonActivate,Vector3.one,0.5f);
        iTween.ScaleTo(fontCells.gameObject,Vector3.one*0.75f,0.5f);
        // Shrinks the cells to three quarters and lifts them 60 units to make room for the
        // activate button.
        iTween.MoveTo(fontCells.gameObject,fontCells.transform.position+Vector3.up*60.0f,0.5f);
        playAudio(onWordAudio);
    }

    private void finishGame(bool win)
    {
        bool isAchieve=false;
        gameWin=win;
        gameState=GameState.STOP;
        interfaceGame.freeze();
        freezeAll();

        if(win)
        {
            // A win unlocks the scene's person only if the account does not have that person yet.
            if(currentScene.person_id!=null)
            {
                if(!ACCOUNT.HasPerson(currentScene.person_id))
                {
                    isAchieve=true;
                    achievementPersonId=currentScene.person_id;
                }
            }
        }
        
        // A result kept from an earlier call is reused; onContinue clears it so a continued round
        // is rescored.
        if(gameResult==null)
        {
            gameResult=GetResults();
        } 


        // Rounded up to a tenth with at least 0.5, e.g. 12.34 s becomes 12.4; it is only reported
        // when stars are earned.
        float dt=Mathf.Ceil(Mathf.Max(0.5f,(finishTime-startTime))*10.0f)/10.0f;

        // Stars decide whether anything is saved. A win over the copper limit gets 0 stars and is
        // reported as failed, while the win flag still picks the menu.
        if(gameResult.stars>0)
        {
            // First completion of the scene is reported separately, before saveResult stores the
            // stars.
            if(ACCOUNT.GetStars(currentScene.id)<=0)
            {
                FLURRY.levelComplete(gameResult,ACCOUNT.GetAward(currentScene.id,gameResult.stars).score);
            }
            saveResult(gameResult);
            FLURRY.levelTime(currentScene.id,dt,gameSteps,gameResult.stars);

            TapJoy.CheckEngagements();
        }else
        {
            FLURRY.levelFailed(currentScene.id);
        }

        // A changed rating shows the rating-up menu first, which then opens the achievement or
        // result menu on close.
        if(RATINGS.getRatingN()!=currentRating)
        {
            if(isAchieve)
            {
                OutRatingUp(OutAchivement);
            }else
            {
                OutRatingUp(OutResult);
            }
        }else
        if(isAchieve)
        {
            OutAchivement(currentScene.person_id);
        }else
        {
            OutResult(win);
        }
    }

    /// <summary>
    /// Reached when the continue offer is declined; it shows the scene's loss text and the hidden
    /// word.
    /// </summary>
    private void OutFail()
    {
        MenuResultFail menu=PUBLIC.OpenMenu("MENU-RESULT-FAIL").GetComponent<MenuResultFail>();
        menu.Init(currentScene.textLost.getString(),hiddenWord);
        currentMenu=menu;
        SendMessage(PUBLIC.MESSAGE_FAILSAVE);
    }

    /// <summary>
    /// Buys more play after a failure. Steps: e.g. 12 steps used with GetStepCount 5 leaves 7, so 5
    /// more steps are allowed. Time: startTime is moved so GetTimeCount seconds remain, e.g. limit
    /// 60 and count 15 makes elapsed 45.
    /// </summary>
    void onContinue()
    {
        if(currentScene.stepCooper>0)
        {
            gameSteps-=ACCOUNT.GetStepCount();
        }else
        if(timeCopper>0)
        {
            startTime=Time.time-timeCopper+ACCOUNT.GetTimeCount();
            PUBLIC.OutDebug("startTime="+startTime+" pauseTime="+pauseTime+" dt="+ACCOUNT.GetTimeCount());
        }
        // Clearing finishTime lets checkGameTime run again, and clearing gameResult forces a new
        // result.
        finishTime=-1.0f;                 

        gameState=GameState.WORD;
        gameResult=null;
        unfreezeAll();
        fontCells.unfreezeAll();
        interfaceGame.unfreeze();

        PUBLIC.OutDebug("==== CONTINUE: gameSteps="+gameSteps);
    }

    /// <summary>
    /// The parameterless form fits Action callbacks and reuses the stored win flag.
    /// </summary>
    void OutResult()
    {
        OutResult(gameWin);
    }

    private void OutResult(bool win)
    {
        if(!win)
        {
            // The continue offer matches the mode that failed: steps when the scene has a step
            // limit, otherwise time.
            MenuBuyCombo.Mode mode=MenuBuyCombo.Mode.STEPS;
            if(currentScene.stepCooper<=0)
            {
                mode=MenuBuyCombo.Mode.TIME;
            }
            MenuBuyCombo menu=PUBLIC.OpenMenu("MENU-BUY-COMBO").GetComponent<MenuBuyCombo>();
            menu.Init(onContinue,OutFail,mode);
            currentMenu=menu;
        }else
        {
            if(gameResult==null)
            {
                gameResult=GetResults();
            }
            if(gameAward==null)
            {
                gameAward=ACCOUNT.GetAward(currentScene.id,gameResult.stars);
            }

            RecordResult prevResult=ACCOUNT.GetResults(currentScene.id);

            MenuResult result=PUBLIC.OpenMenu("MENU-RESULT").GetComponent<MenuResult>();           
            result.Init(gameResult,prevResult,gameAward);
            currentMenu=result;
        }
    }

    /// <summary>
    /// The parameterless form for menu callbacks reuses the person id saved in finishGame.
    /// </summary>
    void OutAchivement()
    {
        OutAchivement(achievementPersonId);
    }

    void OutAchivement(string person_id)
    {
        PUBLIC.OutDebug("-- OUT ACHIVEMENT: "+person_id);
        MenuAchivement menu=PUBLIC.OpenMenu("MENU-ACHIVEMENT").GetComponent<MenuAchivement>();
        menu.Init(person_id,OutResult);
        currentMenu=menu;
    }

    void OutRatingUp(Action onCloseAction)
    {
        PUBLIC.OutDebug("-- OUT RATING UP");
        RecordRating rat=RATINGS.getRating();
        // Reports the game achievement of the new rating, if any, before showing the menu.
        if(rat!=null)
        {
            GameScore.ReportAchievement(rat.achievementId);
        }
        MenuRatingUp menu=PUBLIC.OpenMenu("MENU-RATING-UP").GetComponent<MenuRatingUp>();
        menu.Init(RATINGS.getRating(),onCloseAction);
        currentMenu=menu;
    }

    /// <summary>
    /// Time is rounded up to a tenth with a floor of 1.0, e.g. 23.41 becomes 23.5. Tiers are
    /// checked from copper down, so the best one met wins: with 60/45/30, a time of 40 gives 2
    /// stars. An unsolved word always gives 0.
    /// </summary>
    private RecordResult GetResults()
    {
        int stars=0;
        float time=Mathf.Max(1.0f,Mathf.Ceil((finishTime-startTime)*10.0f)/10.0f);
        if(fontCells.getCurrWord()==hiddenWord)
        {
            // Step scoring needs at least one step; the mode is picked by the scene's limit, but
            // the thresholds are the copied step fields.
            if(currentScene.stepCooper>0 && gameSteps>0)
            {
                if(gameSteps<=stepsCooper)
                {
                    stars=1;  
                }
                if(gameSteps<=stepsSilver)
                {
                    stars=2;  
                }
                if(gameSteps<=stepsGolden)
                {
                    stars=3;  
                }
            }else
            if(timeCopper>0 && time>0)
            {
                if(time<=timeCopper)
                {
                    stars=1;  
                }
                if(time<=timeSilver)
                {
                    stars=2;  
                }
                if(time<=timeGold)
                {
                    stars=3;  
                }
            }
        }
        return new RecordResult()
        {
            scene_id=currentScene.id,
            stars=stars,
            steps=gameSteps,
            time=time
        };
    }

    /// <summary>
    /// Opens the MENU-OTHERS menu under this scene and runs the action when that menu is killed.
    /// </summary>
    private void outCrossPromo(Action onCloseAction)
    {
        GameObject obj = PUBLIC.OpenMenu("MENU-OTHERS");
        obj.transform.parent=this.transform;
        Menu menu = obj.GetComponent<Menu>();
        menu.SetOnKillAction(onCloseAction);
    }

    /// <summary>
    /// Shows an interstitial when one is required and passes it the action; otherwise runs the
    /// action at once, allowing null.
    /// </summary>
    private void outAdvertisment(Action onCloseAction)
    {
        if(BANNER.RequiredInterstitial())
        {
            roundCrossPromo=0;
            STARTBanner.Create(onCloseAction);
        }else
        {
            if(onCloseAction!=null)
            {
                onCloseAction();
            }
        }
    }

    /// <summary>
    /// Close sequence: optional ad, then rising darkness, then CLOSE sets killThis, and Update
    /// calls Kill. onKillMessage must be set before this to choose the destination.
    /// </summary>
    private void toCLOSE()
    {
        outAdvertisment(startCLOSE);
    }
    private void startCLOSE()
    {
        PUBLIC.riseDarkness(CLOSE);
    }

    private void CLOSE()
    {
        ObjectMirror.Reset();
        killThis=true;
    }

    /// <summary>
    /// The award is looked up once for the earned stars and reused by the result menu. Weapon items
    /// are added only when an item id and a positive count exist, and the account's total score is
    /// reported afterwards.
    /// </summary>
    private void saveResult(RecordResult result)
    {
        if(gameAward==null)
        {
            gameAward=ACCOUNT.GetAward(currentScene.id,result.stars);
        }
        if(gameAward.item_id!=null && gameAward.item_count>0)
        {
            ACCOUNT.AddWeaponCount(gameAward.item_id,(int)gameAward.item_count);
        }
        ACCOUNT.AddPerson(currentScene.person_id);
        ACCOUNT.AddMoney(gameAward.money);
        ACCOUNT.AddScore(gameAward.score);
        ACCOUNT.AddResults(result);

        GameScore.ReportScore(ACCOUNT.GetScore());
    }

    private void DoWeapon(string weapon_id)
    {
        RecordWeapon wpn=WEAPON.GetItem(weapon_id); 
        if(wpn!=null)
        {
            // Time.time does not change within a frame, so a second activation in the same frame
            // is ignored.
            if((Time.time-lastWeaponTime)>0)
            {
                lastWeaponTime=Time.time;
                // Adds seconds to the failure limit only; silver and gold limits do not move, and
                // one charge is used.
                if(wpn.add_time>0)
                {
                    timeCopper+=(int)wpn.add_time;
                    ACCOUNT.AddWeaponCount(weapon_id,-1);
                }
                // A solver works only in the word phase; it counts as one step, solves the word
                // and uses one charge.
                if(wpn.type==RecordWeapon.WeaponType.SOLVER && gameState==GameState.WORD)
                {
                    gameSteps+=1;
                    fontCells.solveWord();
                    ACCOUNT.AddWeaponCount(weapon_id,-1);
                }
                // A finder works only in the letter phase; it taps every TouchObject on every
                // CRASH object and uses one charge.
                if(wpn.type==RecordWeapon.WeaponType.FINDER && gameState==GameState.LETTERS)
                {
                    GameObject[] objs = GameObject.FindGameObjectsWithTag("CRASH");
                    if(objs!=null)
                    {
                        foreach(GameObject obj in objs)
                        {
                            TouchObject[] buttons =obj.GetComponents<TouchObject>();
                            if(buttons!=null)
                            {
                                foreach(TouchObject btn in buttons)
                                {
                                    btn.activateOnTap();
                                }
                            }
                        }
                    }
                    ACCOUNT.AddWeaponCount(weapon_id,-1);
                }
                // Sent after any accepted activation, even when no branch matched.
                PUBLIC.SendMessageDown(ControlWeapon.WEAPON_CHANGES);
            }
        }
    }

    // The engine's pause message; ObjBase names it OnPause.
    void OnApplicationPause(bool pause) { OnPause(pause); }

    protected override void OnPause(bool pause)
    {
        // The pauseTime<0 guard keeps the first pause time when pause is reported twice.
        if(pause && pauseTime<0)
        {
            pauseTime = Time.time;
            FLURRY.close();
        }

        if(!pause && pauseTime>0)
        {
            // Shifts startTime by the paused span so pause time is not counted; before the word
            // phase startTime stays unset.
            if(startTime>0) startTime+=Time.time-pauseTime;
            pauseTime =-1;            
            FLURRY.open();
        }
    }

    void checkAndroidButtons()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            bool toAbort=true;
            // An active currentMenu is closed first. Otherwise every active Menu in PUBLIC's list
            // is closed, and Abort runs only if none was found.
            if(currentMenu!=null && currentMenu.gameObject.activeSelf)
            {
                currentMenu.Close();
                currentMenu=null;
            }else
            {
                GameObject[] arr=PUBLIC.GetActiveMenuList();
                if(arr!=null)
                {
                    foreach(GameObject obj in arr)
                    {
                        if(obj!=null)
                        {
                            Menu mnu=obj.GetComponent<Menu>();
                            if(mnu!=null)
                            {
                                mnu.Close();
                                toAbort=false;
                            }
                        }
                    }
                }
            }
            if(toAbort)
            {
                Abort();
            }
        }
    }

    /// <summary>
    /// Besides the base freeze, every child rigidbody is put to sleep; unfreezeAll wakes them the
    /// same way.
    /// </summary>
    private void freezeAll()
    {
        freeze();
        
        Rigidbody[] objs = GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody obj in objs)
        {
            if(obj!=null)
            {
                obj.Sleep();
            }
        }
    }

    private void unfreezeAll()
    {
        unfreeze();

        Rigidbody[] objs = GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody obj in objs)
        {
            if(obj!=null)
            {
                obj.WakeUp();
            }
        }
    }

    protected override void CatchMessage(string message)
    {
        // Each message is checked against every case, not as else-if branches. The time pause and
        // resume pair shifts startTime the same way OnPause does.
        if(message==PUBLIC.MESSAGE_TIME_PAUSE)
        {
            pauseTime=Time.time;
        }
        if(message==PUBLIC.MESSAGE_TIME_GO)
        {
            if(pauseTime>0)
            {
                    float d=Time.time-pauseTime;
                    if(startTime>0) startTime+=d;
                    pauseTime=-1;
            }
        }
        if(message==MESSAGE_STEP)
        {
            // The step is counted before the solve check, so the step that solves the word is part
            // of the score.
            gameSteps++;
            checkGameFinish();
        }
        if(message==MESSAGE_START)
        {
            Go();
        }
        if(message==MESSAGE_ABORT)
        {
            Abort();
        }
        if(message==MESSAGE_EXIT)
        {
            Exit();
        }
        if(message==Menu.MESSAGE_NEXT)
        {
            // "NEXT-LEVEL" is a literal string here, not a shared constant.
            onKillMessage="NEXT-LEVEL";
            toCLOSE();
        }
        if(message==Menu.MESSAGE_REPLAY)
        {
            onKillMessage=PUBLIC.MESSAGE_REPLAY;
            toCLOSE();
        }
        if(message=="MESSAGE_ENDSAVE")
        {
            finishGame(true);
        }
        if(message.Contains(MESSAGE_WEAPON_ACTIVATED))
        {
            // Uses only the text after the first colon as the weapon id; a message without a colon
            // skips DoWeapon but still checks for a solve, since a solver may have completed the
            // word.
            string[] ss = message.Split(new char[]{':'});
            if(ss!=null && ss.Length>1)
            {
                DoWeapon(ss[1]);
            }
            checkGameFinish();
        }
    }
}
