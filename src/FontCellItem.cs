/*
 * Makes one draggable letter tile that follows a touch and slides back to its slot, its base
 * position, when released. The static currentId holds the instance ID of the tile being dragged,
 * or 0, so only one drag can run at a time across all tiles. onTapAction claims the drag, and
 * Update_This moves the tile with the touch; on release it sends GAME.MESSAGE_STEP and tweens the
 * tile back. onBackComplete then shakes the tile, and CatchMessage removes the oscillator again
 * when its finish message comes back.
 */
using UnityEngine;

public class FontCellItem : TouchObject {

	private bool	drag = false;
	private bool	playSound = false;
	private bool	toShake = false;
	private bool	fontCharEnabled = false;

	private Vector3	basePosition = Vector3.zero;	
	private Vector2 lastTouchPoint = NULL_VECTOR2;
	private GameObject	spriteChar;
	private	char	fontChar = ' ';
	private string shakeFinishMessage = null;
	
	AudioClip 	clipCatch;
	AudioClip 	clipMove;
	
	private static	int	currentId = 0;
	
	void	Awake() {
		
		basePosition = transform.localPosition;
		
		// Creating any tile clears the shared drag owner.
		currentId = 0;
		
		clipCatch = Resources.Load("Sound/cell-catch") as AudioClip;
		clipMove = Resources.Load("Sound/cell-move") as AudioClip;
	}

	protected override void	Update_This () { // Update is called once per frame

		if(frozen==false)
		{
			Vector2 currentTouchPoint = getTouchPointScreen();
			
			if(currentTouchPoint != NULL_VECTOR2) {

				// Moves the tile by the touch delta since the last frame, converted through
				// screenToWorld3, so the tile keeps its grab offset.
				if(currentId==gameObject.GetInstanceID() && lastTouchPoint!=NULL_VECTOR2) {
					
					Vector3 worldDelta = screenToWorld3(currentTouchPoint-lastTouchPoint);
					transform.localPosition += worldDelta;
					lastTouchPoint = currentTouchPoint;
					
					if(playSound==true)
					{
						// The move sound plays once per drag, after the tile is more than 50 units
						// from its slot.
						if((transform.localPosition-basePosition).magnitude>50.0f)
						{
							playSound = false;
							playAudio(clipMove);
						}
					}
				}
			} else {
				
				// Only the tile that was dragging reacts to the touch ending.
				if(drag) {
					drag = false;
					toShake = true;
					currentId = 0;
					goBack();
					SendMessage(GAME.MESSAGE_STEP);
				}
			}
		}
	}
	
	void	goBack() {
		
		// The tile is frozen during the 0.3 s tween so that touches cannot start a drag; iTween
		// calls onBackComplete by name when the tween ends.
		freeze();
		
		string easeType = "easeInOutCubic";
		if(toShake)	easeType = "easeInCubic";
		
		iTween.MoveTo(gameObject, iTween.Hash("position", basePosition, "islocal", true, 
			"time", 0.3f, "easeType", easeType, "oncomplete", "onBackComplete"));
	}
	
	private void	onBackComplete() {
		
		unfreeze();
		
		// Sets the slot exactly so the tile rests on it once the tween ends.
		transform.localPosition = basePosition;
		
		if(toShake)
		{
			shake();
			toShake = false;
		}
	}

	protected override void	onTapAction(){
		
		if(currentId==0) {
			
			drag = true;
			currentId = gameObject.GetInstanceID();
			lastTouchPoint = getTouchPointScreen();
			playSound = true;
		}
	}

	public Vector3 getBasePosition() {

		return	basePosition;
	}

	public void setBasePosition(Vector3 basePosition) {

		this.basePosition = basePosition;

		// Slot changes made while the tile is away from its slot animate it back; a dragged tile
		// stays under the finger and returns on release.
		if((transform.localPosition-basePosition).magnitude>2.0f && !drag)
		goBack();
	}

	public bool	IsDrag() {

		return	drag;
	}
	
	public char	getChar() {

		return	fontChar;
	}
	
	public char	getCurrChar() {
		
		char result = ' ';
		
		// A hidden letter reads as a space, which FontCells.getCurrWord skips.
		if(fontCharEnabled==true)	result = fontChar;

		return	result;
	}
	
	public void	setChar(char c) {
	
		fontChar = c;
		
		if(spriteChar!=null)	ObjBase.Delete(spriteChar);
		spriteChar  = FontCharManager.createCharSprite(fontChar);
		spriteChar.transform.position = transform.position;
		spriteChar.transform.parent = transform;
		
		SpriteTextureMap2D spt2d = spriteChar.GetComponent<SpriteTextureMap2D>();
		
		Vector2 offset = spt2d.getOffset();
		
		spriteChar.transform.localPosition = new Vector3(-offset.x, 10.0f-offset.y, -1.0f);
	}
	
	public void	showChar() {
		
		if(spriteChar!=null)
		{
			spriteChar.SetActive(true);
			fontCharEnabled = true;
			shake();
		}
	}
	
	public void	hideChar() {
		
		if(spriteChar!=null)
		{
			spriteChar.SetActive(false);
			fontCharEnabled = false;
		}
	}
	
	public void	setActive() {
		GameObject	go = findWithNameDeep("add");
		go.SetActive(true);
		go.GetComponent<SpriteTextureMap2D>().setAlpha(0);
		iTween.FadeTo(go, 1.0f, 0.5f);
	}
	
	public void	setPassive() {
		GameObject	go = findWithNameDeep("add");
		go.SetActive(false);
	}

	public void	setOK() {
		GameObject	go = findWithNameDeep("add");
		iTween.FadeTo(go, 0.0f, 0.5f);
	}

	public void	shake() {

		shake(40.0f);
	}
	
	public void	shake(float dy) {
		
		ObjectOscillator	oscill = 
				gameObject.GetComponent<ObjectOscillator>();
		
		if(oscill==null)
		{
			gameObject.AddComponent<ObjectOscillator>();
			oscill = gameObject.GetComponent<ObjectOscillator>();
			oscill.actionTime = 0.5f;
			oscill.maxDX = 0.0f;
			oscill.maxDY = dy;
			oscill.oscillNum = 1;
			oscill.dir = -1.0f;

			// The message is built once and kept, so later oscillators report the same message
			// that CatchMessage checks for.
			if(shakeFinishMessage==null)	shakeFinishMessage = "SHAKE-FINISHED-"+oscill.name;
			oscill.messageOnFinish = shakeFinishMessage;
		}

		// An oscillator left over from an unfinished shake is reused with its old settings, so dy
		// then has no effect.
		oscill.activateOnTap();
		playAudio(clipCatch);
	}
	
	protected override void	CatchMessage(string message){

		if(message==shakeFinishMessage)
		{
			ObjectOscillator	oscill = 
				gameObject.GetComponent<ObjectOscillator>();
			
			if(oscill!=null)	Destroy(oscill);
		}
	}
}
