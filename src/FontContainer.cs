/*
 * Acts as a touch target that can hold one letter sprite, linked through a FontItem to the
 * FontCellItem whose letter it holds. attachChar fits the sprite inside the container and hides
 * the letter on the tile. releaseChar calls release on the FontItem and forgets it, and subclasses
 * hook in through onStart and onAttachChar.
 */
using UnityEngine;

public class FontContainer : TouchObject
{
	public bool disableColliderReleaseChar = false;
	public float fontItemScale = 0.5f;
	public bool isVisible = true;
	public float charPlaceZ = 0.1f;

	protected FontItem fontItem;
	private bool	ready;
	
	protected int	tapCount = 1;

	void Start () {
		
		if(isVisible==false && renderer!=null)
			renderer.enabled = false;
		onStart();

		ready = true;
	}

	public bool Ready() {

		return	ready;
	}

	public bool hasChar() {

		if(fontItem!=null)		return true;

		return	false;
	}
	
	public void attachChar(char charItem, FontCellItem fontCell) {
		
		GameObject charObj = FontCharManager.createCharSprite(charItem);
		
		Vector3 pos = transform.position;
		
		Vector2	offset = charObj.GetComponent<SpriteTextureMap2D>().getOffset();
		
		// z is pushed by charPlaceZ here and again below, ending 2 × charPlaceZ beyond the
		// container, 0.2 by default.
		charObj.transform.position = new Vector3(pos.x-offset.x, pos.y-offset.y, pos.z+charPlaceZ);
		
		charObj.transform.position += Vector3.forward * charPlaceZ;
		
		Vector2	sizeParent = PUBLIC.getObjectSize(gameObject);
		Vector2	sizeObj = PUBLIC.getObjectSize(charObj);
		
		// For example, a 100 by 100 container and a 50 by 80 sprite give r = 1.25; with scale 1
		// and fontItemScale 0.5 the letter's scale is 0.625, and no result goes above 1.
		float r = Mathf.Min(sizeParent.x/sizeObj.x, sizeParent.y/sizeObj.y);
		
		Vector3 scale = Vector3.one*Mathf.Abs(Mathf.Min(transform.localScale.x,transform.localScale.y)*r*fontItemScale);
		charObj.transform.localScale = new Vector3(Mathf.Min(1.0f, scale.x), Mathf.Min(1.0f, scale.y), 1.0f);
		
		charObj.AddComponent<FontItem>();
		charObj.transform.parent = transform;
		fontItem = charObj.GetComponent<FontItem>();
		fontItem.attachTo(fontCell);
		
		fontCell.setChar(charItem);
		fontCell.hideChar();
		
		if(isVisible==false)	charObj.renderer.enabled = false;
		
		onAttachChar();
	}
	public void showChar() {
		
		if(fontItem!=null)	fontItem.showChar();
	}
	
	protected void releaseChar() {
		
		if(disableColliderReleaseChar)	if(collider!=null)	collider.enabled = false;
		
		if(fontItem!=null)	fontItem.release();
		fontItem = null;
	}
	

	protected virtual void onStart(){}
	
	protected virtual void onAttachChar() {}
}
