/*
 * Base for pop-up menus. Start adds a pause and wires the standard buttons to handlers that set
 * toKill, after optionally recording a message or action to run later. Update sees toKill and
 * calls Close, which slides the content down and fades the background. The fade's completion calls
 * Kill, which releases the pause, sends the message or runs the action, reactivates the menu on
 * top of the unhide stack, then hides or deletes this one. Subclasses hook in through init,
 * onActivate, Update_This and CatchMessage_This.
 */
using System;
using UnityEngine;
using System.Collections;

public class Menu : MenuClass
{
	public const string MESSAGE_RESURRECT = "MENU_MESSAGE_RESURRECT";
	public const string MESSAGE_REPLAY = "MENU_MESSAGE_REPLAY";
	public const string MESSAGE_NEXT = "MENU_MESSAGE_NEXT";

	public AudioClip onOpenSound;
	public AudioClip onCloseSound;
	
	public bool hideble = false;
	
	/// <summary>
	/// Used as a stack whose last element is the menu Kill reactivates; null when empty, and a null
	/// element may be pushed, which Kill then skips.
	/// </summary>
	protected GameObject[] onKillUnhideList;
	
	/// <summary>
	/// Any message listed here sets toKill when CatchMessage receives it.
	/// </summary>
	protected ArrayList messagesToClose = new ArrayList();
	
	protected bool toKill=false;
	protected string onKillMessage = null;
	protected Action onKillAction=null;
	
	// Null until Start; then whether this menu holds one of GAME.pauseCount's pauses.
	bool? pausing = null;
	
	GameObject content;
	GameObject bg;
	/// <summary>
	/// The bg sprite's alpha as authored; Activate fades back to it.
	/// </summary>
	float bgAlfa=1.0f;
	Sprite2D bgSprite;
	
	void Awake () {
		// Requires CONTENT and bg descendants, with bg carrying a Sprite2D.
		content = findWithNameDeep("CONTENT");
		bg = findWithNameDeep("bg");
		bgSprite = bg.GetComponent<Sprite2D>();
		bgAlfa = bgSprite.getAlfa();
	}
	
	// Use this for initialization
	void Start () {
		// Every menu that starts adds one pause, and a hideble menu adds it again when Activate
		// reshows it after its Kill; Kill or OnDestroy gives it back once, clamped at zero.
		++GAME.pauseCount;
		pausing = true;
		
		attachTapAction("button-replay", onReplay);
		attachTapAction("button-exit", onExit);
		attachTapAction("button-back", onBack);
		attachTapAction("button-next", onNext);
		attachTapAction("button-ammo", onBuyAmmo);
		attachTapAction("button-bank", onBank);
		attachTapAction("button-settings", onSettings);

		// Runs after the standard buttons are wired, so a subclass attaching to one of those names
		// replaces the handler.
		init();
		
		// Wired after init, so button-close always ends in onClose; unlike attachTapAction, each
		// match must carry a TouchObject.
		GameObject[] objClosers = findWithNameDeepSet("button-close");
		if (objClosers!=null)
			foreach (GameObject obj in objClosers){
				TouchObject objT = obj.GetComponent<TouchObject>();
				objT.onTapActionExtern = onClose;
			}
	}
	
	/// <summary>
	/// Pushes by copying into an array one longer, e.g. [A] plus B gives [A, B].
	/// </summary>
	public void AddOnKillUnhide(GameObject obj){
		if (onKillUnhideList==null){
			onKillUnhideList = new GameObject[]{obj};
			return;
		}
		
		GameObject[] list = new GameObject[onKillUnhideList.Length+1];
		onKillUnhideList.CopyTo(list, 0);
		list[list.Length-1] = obj;
		onKillUnhideList = list;
	}

	/// <summary>
	/// Peeks at the top without removing it.
	/// </summary>
	public GameObject GetOnKillUnhide(){
		if (onKillUnhideList!=null)
			return onKillUnhideList[onKillUnhideList.Length-1];
		
		return null;
	}
	
	/// <summary>
	/// Pops the top, e.g. [A, B] returns B and leaves [A]; popping the last element sets the field
	/// back to null, so GetOnKillUnhide's null check still holds.
	/// </summary>
	public GameObject WithdrawOnKillUnhide(){
		if (onKillUnhideList==null) return null;
		
		GameObject resultObj = onKillUnhideList[onKillUnhideList.Length-1];
		
		if (onKillUnhideList.Length>1){
			GameObject[] list = new GameObject[onKillUnhideList.Length-1];
			for (int i=0; i<list.Length;i++) list[i] = onKillUnhideList[i];
			onKillUnhideList = list;
		}else
			onKillUnhideList = null;
		
		return resultObj;
	}
	
	protected virtual void init() {}
	
	protected virtual void onActivate() {}

	public void Activate() {
		PUBLIC.OutDebug("Activate: " + this.name);
		
		this.gameObject.SetActive(true);
		// Only a menu whose Kill released its pause takes one again; before Start pausing is null
		// and Start adds the pause instead.
		if (pausing == false) { ++GAME.pauseCount; pausing = true; }

		// Content starts 1000 units below and moves to local zero over 0.7 s, while bg fades from
		// 0 to its authored alpha in 0.3 s.
		content.transform.localPosition = Vector3.down * 1000.0f;
		
		iTween.MoveTo(content, iTween.Hash("position", Vector3.zero, 
						"islocal", true, 
						"time", 0.7f, 
						"easetype", "linear"));
		
		bgSprite.setAlfa(0.0f);
		iTween.FadeTo(bg, bgAlfa, 0.3f);
		
		playAudio(onOpenSound);
		
		onActivate();
	}
	
	public void Close() {
		PUBLIC.OutDebug("Deactivate: " + this.name);
		// Cleared at once so Update does not call Close again on each frame while the tweens run.
		toKill = false;
		
		iTween.MoveTo(content, iTween.Hash("position", Vector3.down * 1000.0f, 
						"islocal", true, 
						"time", 0.5f, 
						"easetype", "linear"));
		
		// Kill is invoked by name when this 0.7 s fade completes, so the menu keeps its pause
		// until then.
		iTween.FadeTo(bg, iTween.Hash("amount", 0, "time", 0.7f, "easetype", "linear", 
						"oncompletetarget", this.gameObject, 
						"oncomplete", "Kill"));
		
		playAudio(onCloseSound);
	}
	
	private void Kill() {
		if (pausing == true) { GAME.pauseCount = Mathf.Max(0, GAME.pauseCount-1); pausing = false; }
		toKill = false;
		
		if (onKillMessage!=null)
			SendMessage(onKillMessage);
		if (onKillAction!=null)
			onKillAction();

		// Cleared after running so a hideble menu shown again does not repeat them.
		onKillMessage = null;
		onKillAction = null;
		
		// The menu beneath on the stack is reactivated before this one hides or is deleted.
		GameObject objOnKillUnhide = WithdrawOnKillUnhide();
		if (objOnKillUnhide!=null)
			objOnKillUnhide.GetComponent<Menu>().Activate();
		
			
		// A hideble menu only deactivates, keeping its objects and stack for a later Activate; any
		// other menu is deleted.
		if (hideble) this.gameObject.SetActive(false);
		else this.Delete();
	}
	
	protected virtual void onClose(){
		toKill = true;
	}
	    
	// Update is called once per frame
	void Update () {
		// Closing is deferred to Update, so handlers and messages only set a flag.
		if (toKill) Close();
		else Update_This();
	}

	protected virtual void Update_This(){}
	
	/// <summary>
	/// Assigns the action to every descendant of that name that has a TouchObject, replacing any
	/// earlier one; no match does nothing.
	/// </summary>
	protected void attachTapAction(string objName, Action action){
		GameObject[] obj = findWithNameDeepSet(objName);
		if (obj!=null)
			foreach (GameObject o in obj){
				TouchObject objTouch = o.GetComponent<TouchObject>();
				if (objTouch!=null) objTouch.onTapActionExtern = action;
			}
	}

	/// <summary>
	/// Like attachTapAction, but sets the touch handler instead of the tap handler.
	/// </summary>
	protected void attachTouchAction(string objName, Action action){
		GameObject[] obj = findWithNameDeepSet(objName);
		if (obj!=null)
			foreach (GameObject o in obj){
				TouchObject objTouch = o.GetComponent<TouchObject>();
				if (objTouch!=null) objTouch.onTouchActionExtern = action;
			}
	}
	
	void openBuyMenu(){
		PUBLIC.OpenMenu("MENU-RECOMMEND");
	}
	
	void openBankMenu(){
		PUBLIC.OpenMenu("MENU-IAP").GetComponent<MenuIAP>().Init(RecordLocalization.getStringLoc("buymoney").getString(), null);
	}
	
	void openSettings(){
		PUBLIC.OpenMenu("MENU-SETTINGS");
	}
	
	void onBuyAmmo(){
		// The next menu opens only in Kill, after this one has animated away.
		onKillAction = openBuyMenu;
		toKill=true;
	}
	
	void onReplay(){
		onKillMessage = MESSAGE_REPLAY;
		toKill=true;
	}
	
	void onExit(){
		onKillMessage = GAME.MESSAGE_EXIT; 
		toKill=true;
	}
	
	void onBack(){
		toKill=true;
	}
	
	/// <summary>
	/// With 5 scenes, index 3 satisfies 3 &lt; 4 and sends MESSAGE_NEXT; index 4 is the last and
	/// sends GAME.MESSAGE_EXIT.
	/// </summary>
	void onNext(){
		int indexNow = LEVELS.GetSceneIndex(GAME.currentScene.id);
		int indexMax = LEVELS.getSCENESLen();
		PUBLIC.OutDebug("=== obNext: index="+indexNow + " maxLen="+indexMax);
		if (indexNow<indexMax-1) 
			onKillMessage = MESSAGE_NEXT; 
		else 
			onKillMessage = GAME.MESSAGE_EXIT; 
		toKill=true;
	}
	
	void onBank(){
		onKillAction = openBankMenu;
		toKill=true;
	}

	void onSettings(){
		onKillAction = openSettings;
		toKill=true;
	}
	
	/// <summary>
	/// Replaces any earlier action; Kill runs it once and clears it.
	/// </summary>
	public void SetOnKillAction(Action action){ onKillAction = action; }
	
	
	void OnDestroy(){
		// Balances the increment in Start when the menu is destroyed without going through Kill;
		// after Kill the menu holds no pause and nothing is taken away.
		if (pausing == true) GAME.pauseCount = Mathf.Max(0, GAME.pauseCount-1);
	}
	
	protected virtual void CatchMessage_This(string message){}
	/// <summary>
	/// The subclass hook sees every message, including ones that request a close.
	/// </summary>
	protected override void CatchMessage(string message ){
		for (int i=0; i<messagesToClose.Count; i++)
			if (message == (string)messagesToClose[i])
				toKill = true;
		
		CatchMessage_This(message);
	}
}
