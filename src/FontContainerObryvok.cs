/*
 * Peels a tile away with a drag in a chosen direction. The tap records where the drag began, and
 * each global slide event maps the drag length onto frames caderFrom..cadefTo, which only ever
 * advance. Dragging past the last frame releases the character, launches a falling release sprite
 * and either shows the hole sprite or deletes the tile. The base audioAction clip is taken over in
 * Awake and played during slides instead.
 */
using UnityEngine;

public class FontContainerObryvok : FontContainer {
	public string caderName = null;
	public int		caderFrom = 1;
	public int		cadefTo = 2;
	public float		slideDirection;
	public string 	holeSpriteName; //спрайт на который попадает последний кадр
	public string	releaseSpriteName;//спрайт в котором объект взрывается
	public float	releaseSpriteLifeTime = 3;
	
	private SpriteTextureMap2D spr;
	private Vector3 firstTouch = Vector3.zero;
	private int currCader;
	private bool complete = false;
	private bool toKill = false;
	private AudioClip thisAudio = null;
	private float slideMaxSize = -1;
	private bool isDrag = false;

	private void Awake(){
		// The base field is cleared once the clip is stored, and the clip is played from
		// outThisAudio while the user slides.
		currCader = caderFrom;
		if (audioAction != null) {
			thisAudio = audioAction;
		}
		audioAction = null;
	}
	private void setCader(int n){
		if (spr == null) {
			spr = GetComponent <SpriteTextureMap2D>();
		}
		string str = caderName + n.ToString() + ".png";
		// A negative frame number selects the hole sprite, which finish relies on.
		if (n < 0){
			str = holeSpriteName + ".png";
		}
		spr.setPictureName(str);
	}
	private void outThisAudio(){
		if (thisAudio != null) {
			if (audio == null) {
				// An AudioSource is added on demand, so the tile needs none to start with.
				gameObject.AddComponent <AudioSource>();
			}
			if (audio.isPlaying == false) {
				audio.clip = thisAudio;
				audio.Play();
			}
		}
	}
	protected override void Update_This(){
		if (isDrag == true) {
			Vector2 inp = TouchObject.getTouchPoint();
			// A touch point beyond magnitude 10000 ends the drag, and the next tap can start a new
			// one.
			if (inp.magnitude > 10000) {
				isDrag = false;
			}
		}
		if (audio != null && ! audio.isPlaying) {
			audio.clip = null;
		}
		if (toKill == true) {
			ObjBase.Delete(gameObject);
		}
	}
	protected override void onTapAction (){

		if (toKill == false && complete == false && isDrag == false) {
			firstTouch = TouchObject.getTouchPoint();
			isDrag = true;
		}

	}
	protected override void onGlobalSlideAction (Vector2 ds){

		if (complete == false && toKill == false && isDrag == true) {
			Vector3 inp = TouchObject.getTouchPoint();
			if (inp.magnitude < 10000) {
				Vector3 slideVector = inp - firstTouch;
				// Atan2 gives the drag angle in degrees, -180..180. It must lie within 45° of
				// slideDirection for any frame to advance.
				float v = Mathf.Atan2(slideVector.y, slideVector.x) * 180.0f / Mathf.PI; 
				if (slideMaxSize < 0) {
					// Half the BoxCollider's diagonal is the drag length that reaches cadefTo. The
					// size is read once, so the tile needs a BoxCollider.
					slideMaxSize = GetComponent<BoxCollider>().size.magnitude * 0.5f;
				}
				if (Mathf.Abs(v - slideDirection) < 45) { //направление правильное
					// Example: caderFrom 1, cadefTo 2, and a collider size of (120,160,0) give
					// slideMaxSize 100. A 40-unit drag gives round(1.4) = 1, 60 units gives 2, and
					// 160 units gives 3, which is past cadefTo and completes the peel.
					int c = (int)Mathf.Round(caderFrom + (slideVector.magnitude) * (cadefTo - caderFrom) / slideMaxSize);
					int newCurr = Mathf.Max(currCader, c);
					if (newCurr > cadefTo) {
						createLeaf(transform.position, slideVector*5);
						finish();
						complete = true;
					}
					else if (newCurr != currCader){
						currCader = newCurr;
						setCader(currCader);
					}
				}
				// The sound plays on every in-range slide event, whatever the direction.
				outThisAudio();
			}
		}

	}
	/// <summary>
	/// Spin of either sign, scaled by speed. The factor lies in -1..-0.5 or 1..1.5, times
	/// 0.02·speed.
	/// </summary>
	protected float getTorqueSpeed(float speed){
		return 0.02f * speed *(Random.Range(-1,-0.5f) + 2 * Mathf.Round(Random.Range(0f,1f)));
	}
	private GameObject	createSprite(string sprName){
		GameObject result = new GameObject();
		result.name = sprName;
		result.AddComponent <MeshFilter>();
		result.AddComponent <MeshRenderer>();
		result.renderer.sharedMaterial = renderer.sharedMaterial;
		result.AddComponent <SpriteTextureMap2D>();
		string pieceString = sprName + ".png";
	
		SpriteTextureMap2D sprite_samp = result.GetComponent <SpriteTextureMap2D>();
		sprite_samp.setPictureName(pieceString);
		return (result);
	}
	private void createLeaf(Vector3 pos, Vector3 speed){
		if (releaseSpriteName != null && releaseSpriteName.Length > 0) {
			// The leaf gets no parent and inherits the tile's rotation. Its velocity is five times
			// the drag vector, and its spin grows with that velocity.
			GameObject newPart = createSprite(releaseSpriteName);
			ObjectFallSimple ofs = newPart.AddComponent <ObjectFallSimple>();
			newPart.transform.position = pos;
			newPart.transform.rotation = transform.rotation;
			ofs.addTorque(getTorqueSpeed(speed.magnitude));
			ofs.lifeTime = releaseSpriteLifeTime * (1.0f + Random.Range(-0.1f,0.1f));
			ofs.accelerationRate = 1000;
			ofs.addVelocity(speed);
		}
	}
	private void	finish(){
		releaseChar ();
		if (collider != null) {
			collider.enabled = false;
		}
		//остаются два спрайта - обои и трещина.
		if (holeSpriteName != null && holeSpriteName.Length > 0) {
			setCader (-1); //присоединим дырку
		}
		else {
			toKill = true;
		}

	}
}
