/*
 * Builds a breakable tile that, when tapped, hit or sent its start message, turns into a spray of
 * flying sprite pieces. explode is the one path that tears it down. It spawns an optional
 * broken-state sprite, lets go of the attached character and bonus, launches pieceNumber falling
 * pieces, then hides the tile. The flags isCollided and toKill are set there and checked by every
 * trigger, so each trigger fires only until the first explosion. Pulsar derives from this class
 * and reads toKill, isCollided, dTime and delay.
 */
using UnityEngine;

public class FontContainerExplosionClass : FontContainer {
	public string	startMessage = null;
	public string	pieceName = null;//spriteclass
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
	public string	brokenSpriteName;

	protected bool	isCollided = false;
	protected bool	toKill	= false;
	protected float	dTime = 0;

	private BonusItem	bonus;

	/// <summary>
	/// Copies position, rotation, scale, parent and sprite zero offset onto the broken sprite so it
	/// lands exactly where the tile was. The result tells explode whether to leave the tile under
	/// its current parent.
	/// </summary>
	private bool outBroken(){
		bool result = false;
		if (brokenSpriteName != null && brokenSpriteName.Length > 0) {
			// The material's texture name serves as the sprite class for ResourceManager lookups.
			string className = renderer.sharedMaterial.mainTexture.name;
			GameObject brokenSprite = ResourceManager.createSprite(className, brokenSpriteName);
			if (brokenSprite != null) {
				brokenSprite.transform.position = transform.position;
				brokenSprite.transform.rotation = transform.rotation;
				brokenSprite.transform.localScale = transform.localScale;
				brokenSprite.transform.parent = transform.parent;
				SpriteTextureMap2D ss = GetComponent <SpriteTextureMap2D>();
				SpriteTextureMap2D bs = brokenSprite.GetComponent <SpriteTextureMap2D>();
				bs.setZeroOffset(ss.getZeroOffset());
				result = true;
			}
				
		}

		return (result);
	}
	private Transform	getParent(){
		Transform result = transform.root;
		return (result);
	}
	/// <summary>
	/// Picks a spin of either sign. Random.Range(-1,-0.5f) gives -1..-0.5, and adding 0 or 2 gives
	/// -1..-0.5 or 1..1.5. With pieceSpeed 200 the factor is 4, so the torque is -4..-2 or 4..6.
	/// </summary>
	protected float getTorqueSpeed(){
		return 0.02f * pieceSpeed *(Random.Range(-1,-0.5f) + 2 * Mathf.Round(Random.Range(0f,1f)));
	}
	/// <summary>
	/// The piece shares this tile's material, so its picture name must exist in the same texture.
	/// </summary>
	private GameObject	getPiece(int id){
		GameObject result = new GameObject();
		result.name = name + " piece";
		result.AddComponent <MeshFilter>();
		result.AddComponent <MeshRenderer>();
		result.renderer.sharedMaterial = renderer.sharedMaterial;
		result.AddComponent <SpriteTextureMap2D>();
		int t = id;
		// Ids outside pieceNFrom..pieceNTo pick a random piece frame between them; a negative
		// pieceNFrom or pieceNTo drops the number from the name entirely.
		if (t < pieceNFrom || t > pieceNTo) {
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
		// With startFromCenter, piece i asks for frame i, and pieces up to pieceNTo fly straight
		// out along their sprite offset at full scale. All other pieces, and every piece when
		// startFromCenter is off, get a random direction, start 5..39 units out, get a random spin
		// about z, and may get a smaller scale.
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
			if (startFromCenter == true && typeId <= pieceNTo) {
				Vector2 nrm;
				// The sprite offset of each frame supplies its outward direction, which makes the
				// pieces look like they burst from the centre.
				nrm = getSprVector (newPart).normalized;
				moveDirection = new Vector3 (nrm.x * 10, nrm.y * 10, -1);
			}
			else {
				moveDirection  = new Vector3(Random.Range(-100,100), Random.Range(-100,100),-1);
				position += moveDirection.normalized * Random.Range (5, 40);
				rot = Random.rotation;
				// Zeroing x and y leaves only rotation about the z axis, so the piece stays flat
				// on screen.
				rot.x = rot.y = 0;
				if (pieceNFrom >= 0) {
					scaleC = Random.Range(pieceScale / 2, pieceScale);
				}
			}
			newPart.transform.position = position;
			newPart.transform.rotation = rot;
			newPart.name += i.ToString();
			ofs.addTorque(getTorqueSpeed());
			// Pieces hang under the topmost ancestor, so they survive the tile's own removal.
			newPart.transform.parent = getParent();
			newPart.transform.localScale = gameObject.transform.localScale * scaleC;

			// Speed is random between half and full pieceSpeed, so 200 gives 100..200. Lifetime
			// varies by ±10%, so 3 gives 2.7..3.3 seconds.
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

		// toKill and isCollided are both set by explode, so only the first qualifying collision
		// explodes the tile.
		if (explodeOnCollide == true && toKill == false && isCollided == false && pieceName != null) {
			explode(collision.transform.position);
			SendMessage(onTapMessage);
		}
	}
	protected void	explode(Vector3 pos){

		// outBroken must run while the tile still has its own transform and parent, because it
		// copies them.
		bool broken;
		broken = outBroken ();
		releaseChar ();
		releaseBonus ();

		generatePieces(pos);
		toKill = true;
		isCollided = true;
		renderer.enabled = false;

		if (collider != null) {
			collider.enabled = false;
		}
		if (audio != null && ! audio.isPlaying) {
			audio.Play();
		}
		// Without a broken sprite the hidden tile is moved under ObjBase.ROOT.
		if (broken == false) {
			transform.parent = ObjBase.ROOT.transform;
		}
	}
	public void	attachBonus(BonusItem bonusItem){
		Vector3 pos = transform.position;
		bonus = bonusItem;
		bonus.transform.position = new Vector3(pos.x, pos.y, pos.z +1);
		bonus.transform.parent = transform;
		// Zero local scale keeps the bonus invisible until releaseBonus hands it over.
		bonus.transform.localScale = Vector3.zero;
	}
	private void	releaseBonus(){
		if (bonus != null) {
			bonus.release();
		}
		// Clearing the reference means a later call releases nothing a second time.
		bonus = null;
	}
	protected override void onTapAction(){
		if (explodeOnTap == true && toKill == false) {
			explode(transform.position);
		}
	}
	protected override void CatchMessage(string message){
		// A matching startMessage also turns on explodeOnTap before the tap is triggered, even if
		// the inspector had it off.
		if (message.Length > 0 && message == startMessage && toKill == false) {
			explodeOnTap = true;
			if (onTapMessage != null && onTapMessage.Length > 0) {
				SendMessage(onTapMessage);
			}
			activateOnTap();
		}
	}
}
