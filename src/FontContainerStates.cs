/*
 * Cycles its own sprite through stateName frames stateNFrom..stateNTo on each tap. A tap past the
 * last frame explodes it like the explosion tile, leaving an optional hole sprite and launching
 * falling pieces. startMessage skips the states and explodes at once. Explosion sets toKill, and
 * Update_This then deletes the object once its sound is done.
 */
using UnityEngine;

//статичный тайл переключается в данный по тапу - например в облако идеи
public class FontContainerStates : FontContainer {

	public string	startMessage = null;
	public string	stateName = null;
	public string	pieceName = null;//spriteclass
	public int		stateNFrom = 1;
	public int		stateNTo = 2;
	public int		pieceNFrom = 1;
	public int		pieceNTo = 2;

	public int		pieceNumber = 20;
	public float	pieceScale = 1;
	public float	pieceSpeed = 200;
	public float	pieceLifeTime = 3;
	public bool		explodeOnTap = true;
	public bool		explodeOnCollide = true;
	public bool		startFromCenter = false;
	public bool		collidablePieces = false;
	public float	delay = 2;
	public string	holeSpriteName;

	private bool	isCollided = false;
	private bool	toKill	= false;
	private float	dTime = 0;	
	private SpriteTextureMap2D	sprite;

	/// <summary>
	/// -1 means no state frame has been shown yet.
	/// </summary>
	private int stateN = -1;

	protected override void Update_This(){
		dTime += Time.deltaTime;
		// isCollided is cleared every delay seconds. Collision still needs toKill to be false,
		// which explode sets.
		if (dTime > delay) {
			dTime = 0;
			isCollided = false;
		}

		if (toKill == true) {
			if (audio == null || ! audio.isPlaying) {
				delete();
			}
		}
	}
	private Transform	getParent(){
		Transform result = transform.root;
		return (result);
	}
	private GameObject	getPiece(int id){
		GameObject result = new GameObject();
		result.name = name + " piece";
		result.AddComponent <MeshFilter>();
		result.AddComponent <MeshRenderer>();
		result.renderer.sharedMaterial = renderer.sharedMaterial;
		result.AddComponent <SpriteTextureMap2D>();
		int t = id;
		if (t < pieceNFrom || t > pieceNTo) {
			// Both bounds are ints, so the exclusive upper bound pieceNTo+1 makes the pick
			// inclusive. With 1..2 it returns 1 or 2.
			t = (int)Mathf.Round(Random.Range(pieceNFrom,pieceNTo+1));
		}
		string pieceNameTmp = string.Empty;
		if (pieceNFrom >= 0 && pieceNTo >= 0) {
			pieceNameTmp = t.ToString();
		}
		string pieceString = pieceName + pieceNameTmp + ".png";
		SpriteTextureMap2D sprite_samp = result.GetComponent <SpriteTextureMap2D>();
		sprite_samp.setPictureName(pieceString);
		if (collidablePieces){
			result.AddComponent<SphereCollider>();
		}
		return result;
	}
	private void	generatePieces(Vector3 srcPos){
		for (int i=0; i < pieceNumber; i++) {
			Vector3 moveDirection  = Vector3.zero;
			Vector3 position = srcPos;
			Quaternion rot = transform.rotation;
			float scaleC = pieceScale;

			int typeId = -1;
			if (startFromCenter == true) {
				typeId = i;
			}
			GameObject newPart = getPiece(typeId);

			ObjectFallSimple ofs;
			ofs = newPart.AddComponent <ObjectFallSimple>();
			// As in the explosion tile, except that pieces move in z = 0 and the random-direction
			// pieces always get a scale between half and full pieceScale.
			if (startFromCenter == true && typeId <= pieceNTo) {
				Vector2 nrm;
				nrm = getSprVector (newPart).normalized;
				moveDirection = new Vector3 (nrm.x * 10, nrm.y * 10, 0);
			}
			else {
				moveDirection  = new Vector3(Random.Range(-100,100), Random.Range(-100,100),0);
				position += moveDirection.normalized * Random.Range (5, 40);
				rot = Random.rotation;
				rot.x = rot.y = 0;
				scaleC = Random.Range(pieceScale / 2, pieceScale);
			}
			newPart.transform.position = position;
			newPart.transform.rotation = rot;
			newPart.name += i.ToString();
			// The spin factor is -1..-0.8 or 1..1.2. With pieceSpeed 200 the torque is -4..-3.2 or
			// 4..4.8.
			ofs.addTorque(0.02f * pieceSpeed *(Random.Range(-1,-0.8f) + 2 * Mathf.Round(Random.Range(0f,1f))));
			newPart.transform.parent = getParent();
			newPart.transform.localScale = gameObject.transform.localScale * scaleC;
			
			ofs.addVelocity(moveDirection.normalized * Random.Range(pieceSpeed / 2 , pieceSpeed));
			ofs.lifeTime = pieceLifeTime * (1.0f + Random.Range(-0.1f,0.1f));
			ofs.accelerationRate = 1000;
		}
	}
	private Vector3	getSprVector(GameObject obj){
		Vector3 result = Vector3.zero;
		SpriteTextureMap2D spr = obj.GetComponent<SpriteTextureMap2D>();
		if (spr != null) {
			result = spr.getOffset();
		}
		return (result);
	}	
	private void OnCollisionEnter(Collision collision){
		
		if (explodeOnCollide == true && toKill == false && isCollided == false && pieceName != null) {
			explode(collision.transform.position);
			SendMessage(onTapMessage);
		}
	}
	private void createHole(){
		if (holeSpriteName != null && holeSpriteName.Length > 0) {
			string className = renderer.material.mainTexture.name;
			// The hole is a sibling of the tile at the same position, so it stays when the tile is
			// deleted.
			GameObject holeSprite = ResourceManager.createSprite(className, holeSpriteName);
			holeSprite.transform.position = transform.position;
			holeSprite.transform.parent = transform.parent;
		}
	}
	private void	explode(Vector3 pos){
		createHole ();
		generatePieces(pos);
		toKill = true;
		isCollided = true;
		renderer.enabled = false;

		if (collider != null) {
			collider.enabled = false;
		}
		// The character is released last, after the tile is hidden and its collider is off.
		releaseChar ();
	}
	private void	hide(GameObject obj){
		if (obj != null) {
			for (int i = 0; i < obj.transform.childCount; i++) {
				hide(obj.transform.GetChild ( i).gameObject);
			}
			if (obj.renderer != null) {
				if (fontItem == null || obj.name != fontItem.name) {
					obj.renderer.enabled = false;
				}
			}
		}
	}
	private void	switchState(){
		// Example with states 1..2: the first tap shows state 1, the second shows state 2, and the
		// third explodes.
		if (stateN < 0) {
			stateN = stateNFrom;
		}
		else {
			stateN ++;
		}
		if (stateN > stateNTo) {
			explode(transform.position);
		}
		else {
			if (sprite == null) {
				sprite = GetComponent<SpriteTextureMap2D>();
			}
			sprite.setPictureName(stateName + stateN.ToString() + ".png");
		}
	}
	protected override void onTapAction(){
		if (explodeOnTap == true && toKill == false) {
			switchState();
		}
	}
	protected override void CatchMessage(string message){
		if (message.Length > 0 && message == startMessage && toKill == false) {
			SendMessage(onTapMessage);
			explode(transform.position);
		}
	}
}
