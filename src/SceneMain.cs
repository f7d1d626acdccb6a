/*
 * Level-selection screen with up to four horizontal pages of level cells. Start builds the cells,
 * wires the navigation and page buttons, jumps to the current page and fades in. The scene ends by
 * setting onKillMessage and fading out to Kill, or by Update seeing the killThis flag. Subclasses
 * override initPage and getCurrentN to reuse the same layout.
 */
using UnityEngine;

public class SceneMain : Scene {
	
	public const string MESSAGE_START_SCENE = "SceneMain_MESSAGE_START_SCENE";
	
	/// <summary>
	/// Horizontal distance between pages, in world units.
	/// </summary>
	private const int pageDX = 1100;
	
	private string openSceneId;
	
	private ObjectButtonText[] buttons;
	private GameObject pages;
	/// <summary>
	/// Cells per page, used to turn a level index into a page number.
	/// </summary>
	public int itemsOnPage = 15;
	
	private Vector3 pagesStartPos = Vector3.zero;

	private void Start() {
		PUBLIC.OutDebug (this.name + " started");
		this.pages = this.findWithNameDeep("PAGES");
		this.pagesStartPos = this.pages.transform.position;
		
		this.initPage ();
		this.initButtons ();
		this.initPageButtons ();
		this.SendMessage("START-MAIN-ANIMATION");
		
		PUBLIC.downDarkness(this.Go);
	}
	
	private void Go() {
		
	}
	
	/// <summary>
	/// Each ITEM cell, taken in index order, gets the scene with the same index and a 1-based
	/// number.
	/// </summary>
	protected virtual void initPage() {
		GameObject[] list = GameObject.FindGameObjectsWithTag("ITEM");
		list = PUBLIC.SortByIndex(list);
		for(int i=0; i < list.Length; i++) {
			SceneData d = LEVELS.getSCENE(i);
			list[i].AddComponent<SceneMainItem>().Init(d, (i+1));
		}
	}
	
	private void initButtons() {
		this.attachButtonAction("button-journal", this.onJournal);
		this.attachButtonAction("button-avatar", this.onAvatar);
		this.attachButtonAction("button-main", this.onMain);
	}
	
	private ObjectButtonText getButtonText(string objName, System.Action actionOnTap) {
		GameObject b = this.findWithNameDeep(objName);		
		if (b != null) {
			ObjectButtonText button = b.GetComponent<ObjectButtonText>();
			if (button != null) {
				button.onTapActionExtern = actionOnTap;
			}
			return button;
		}
		return null;
	}
	
	/// <summary>
	/// Integer division picks the page: a solved count of 20 with 15 per page gives page 1, the
	/// second page. When a current scene is set, its index replaces the solved count.
	/// </summary>
	protected virtual int getCurrentN() {
		int n = Mathf.CeilToInt((float)(ACCOUNT.GetSolvedNumber() / this.itemsOnPage));
		
		if (GAME.currentScene != null) {
			n = Mathf.CeilToInt((float)(LEVELS.GetSceneIndex(GAME.currentScene.id) / this.itemsOnPage));
		}
		return n;
	}
	
	private void initPageButtons() {
		this.buttons = new ObjectButtonText[4];
		this.buttons[0] = this.getButtonText("button-1", this.onButton1);
		this.buttons[1] = this.getButtonText("button-2", this.onButton2);
		this.buttons[2] = this.getButtonText("button-3", this.onButton3);
		this.buttons[3] = this.getButtonText("button-4", this.onButton4);
		
		int n = this.getCurrentN();
		
		// Page numbers past the four buttons fall back to the first page.
		if (n < this.buttons.Length) {
			this.onButton(n);
		}
		else {
			this.onButton(0);
		}
	}
	
	 private void onButton1() {
		this.onButton(0);
	}
	
	 private void onButton2() {
		this.onButton(1);
	}
	
	 private void onButton3() {
		this.onButton(2);
	}
	
	 private void onButton4() {
		this.onButton(3);
	}
	
	 /// <summary>
	 /// Selects button n, clears the others, and slides the pages left by n page widths over one
	 /// second; n=2 moves them 2200 units.
	 /// </summary>
	 private void onButton(int n) {
		if (this.pages != null) {		
			for (int i=0; i < this.buttons.Length; i++) {
					if (this.buttons[i] != null) {
						if (i != n) {
							this.buttons[i].SetState (false);
						}
						else {
							this.buttons[i].SetState(true);
						}
					}
				}
			
			iTween.MoveTo(this.pages, this.pagesStartPos + (Vector3.left * n * pageDX), 1);
		}
	}
	
	private void onMain() {
		this.onKillMessage = PUBLIC.MESSAGE_MAINMENU;
		PUBLIC.riseDarkness(this.Kill);
		
	}
	
	private void onAvatar() {
		this.onKillMessage = PUBLIC.MESSAGE_AVATARMENU;
		PUBLIC.riseDarkness(this.Kill);
	}
	
	private void onJournal() {
		this.onKillMessage = PUBLIC.MESSAGE_JOURNAL;
		PUBLIC.riseDarkness(this.Kill);
	}
	
	/// <summary>
	/// killThis lets OpenScene end the scene on the next frame. Otherwise, pending TapJoy points
	/// open the reward menu.
	/// </summary>
	private void Update() {
		if (this.killThis) {
			this.Kill();
		}
		else if (TapJoy.tapJoyPoints > 0) {
			this.onTapjoyPoints();
		}
	}
	
	private void OpenScene() {
		PUBLIC.OutDebug ("+++++++ OpenScene: id=" + this.openSceneId);
		
		this.killThis = true;
	}
	
	private void checkAndroidButtons() {
		// Escape is also the Android back key.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			PUBLIC.OpenMenu("MENU-EXIT");
		} 
	}

	/// <summary>
	/// Expects "SceneMain_MESSAGE_START_SCENE:&lt;id&gt;". The text between the first colon and any
	/// second colon becomes "STARTLEVEL:&lt;id&gt;" before the fade and Kill.
	/// </summary>
	protected override void CatchMessage (string message)
	{
		if (message.Contains(SceneMain.MESSAGE_START_SCENE)) {
			string[] strs = message.Split(new char[] {':'});
			if (strs != null && strs.Length > 1) {
				this.onKillMessage = "STARTLEVEL:" + strs[1];
				PUBLIC.riseDarkness(this.Kill);
			}
		}
	}

}
