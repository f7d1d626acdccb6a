/*
 * Breaks an object into sprite pieces when it explodes. explode acts only after delay seconds have
 * passed since tapTime; it then creates a crash sprite and calls generatePieces. generatePieces
 * builds pieceNumber pieces with getPiece. Each piece is a new GameObject that shares this
 * renderer's material and shows the picture pieceName + number + ".png", and it gets an
 * ObjectFallSimple with a velocity, a lifetime and an optional torque. With startFromCenter,
 * pieces are numbered in order from pieceNFrom and fly out along their sprite offset; otherwise
 * number, position, rotation and scale are random.
 */
using UnityEngine;

public class ObjectExplosionSprite : ObjectExplosion
{
	public string pieceName;
	public bool startFromCenter;
	public int pieceNFrom = 1;
	public int pieceNTo = 2;
	public int pieceNumber = 20;
	public float pieceScale = 1;

	GameObject getPiece(int id)
	{
		GameObject pieceObj = new GameObject();
		pieceObj.name = name + " piece";
		pieceObj.AddComponent<MeshFilter>();
		pieceObj.AddComponent<MeshRenderer>();
		pieceObj.renderer.sharedMaterial = renderer.sharedMaterial;
		pieceObj.AddComponent<SpriteTextureMap2D>();
		int j = id;
		// An id below zero or above pieceNTo picks a random piece number from pieceNFrom to pieceNTo;
		// the int Random.Range excludes its maximum, hence pieceNTo + 1.
		if(j < 0 || j > pieceNTo) j = (int)Mathf.Round(Random.Range(pieceNFrom, pieceNTo + 1));
		string num = string.Empty;
		// If either bound is negative, num stays empty and every piece uses pieceName + ".png";
		// otherwise pieceName "shard" with j = 3 gives "shard3.png".
		if(pieceNFrom >= 0 && pieceNTo >= 0) num = j.ToString();
		string fileName = pieceName + num + ".png";
		SpriteTextureMap2D sprObj = pieceObj.GetComponent<SpriteTextureMap2D>();
		sprObj.setPictureName(fileName);
		TextureMapItem item = sprObj.getTexMap().getItem(fileName);
		// The zero offset is the sprite offset as a fraction of the sprite size on each axis.
		sprObj.setZeroOffset(new Vector2(item.spriteOffset.x / item.spriteSize.x, item.spriteOffset.y / item.spriteSize.y));
		if(collidablePieces) 
		{
			pieceObj.AddComponent<Rigidbody>();
			pieceObj.AddComponent<SphereCollider>();
		}
		return pieceObj;
	}

	protected override void generatePieces(Vector3 srcPos)
	{
		for(int i = 0; i < pieceNumber; i++)
		{
			Vector3 deltaSpeed = Vector3.zero;
			Vector3 pos = srcPos;
			Quaternion rot = transform.rotation;
			float scale = pieceScale;
			int id = -1;
			// Ids run pieceNFrom, pieceNFrom+1, and so on; with the defaults 1 and 2, pieces 0 and
			// 1 get ids 1 and 2, and later ids pass pieceNTo, so getPiece picks those at random.
			if(startFromCenter) id = i + pieceNFrom;
			GameObject pieceObj = getPiece(id);
			pieceObj.name += i.ToString(); 
			ObjectFallSimple objSimple = pieceObj.AddComponent<ObjectFallSimple>();
			if(startFromCenter)
			{
				// Only the direction of the offset matters, since the velocity is normalized again
				// below; a zero offset gives no movement.
				Vector2 spriteVector = getSprVector(pieceObj).normalized;
				deltaSpeed = new Vector3(spriteVector.x * 10, spriteVector.y * 10, 0);
			}
			else
			{
				// The int Random.Range excludes 100, so each component falls in -100..99.
				deltaSpeed = new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), 0);
				// Moves the start point 5 to 39 units along the random direction.
				pos += deltaSpeed.normalized * Random.Range(5, 40);
				rot = Random.rotation;
				// Only the z and w parts of the random quaternion are kept.
				rot.x = rot.y = 0;
				scale = Random.Range(pieceScale/2, pieceScale);
			}
			pieceObj.transform.position = pos;

			if(spin == ObjectExplosion.SpinType.ROTATE)
			{
				if(startFromCenter == false)
					pieceObj.transform.rotation = rot;
				objSimple.addTorque(getTorqueSpeed());
			}

			pieceObj.transform.parent = getParent();
			pieceObj.transform.localScale = gameObject.transform.localScale * scale;
			// Speed falls between half of pieceSpeed and the full value.
			objSimple.addVelocity(deltaSpeed.normalized * Random.Range(pieceSpeed/2, pieceSpeed));
			objSimple.spin = spin;
			// Lifetime varies by up to ±10%, so pieces do not all vanish together.
			objSimple.lifeTime = pieceLifeTime * (1f + Random.Range(-0.1f, 0.1f));
			objSimple.accelerationRate = 1000;
		}
	}

	Vector3 getSprVector(GameObject obj)
	{
		Vector3 v = Vector3.zero;
		SpriteTextureMap2D sprObj = obj.GetComponent<SpriteTextureMap2D>();
		if(sprObj != null) v = sprObj.getOffset();
		return v;
	}

	protected override void explode(Vector3 pos)
	{
		if(Time.time - tapTime >= delay)
		{
			tapTime = Time.time;
			createCrashSprite(transform.position);
			generatePieces(pos);
			if(explodeOnTap)
			{
				toKill = true;
				if(renderer != null) renderer.enabled = false;
				if(collider != null) collider.enabled = false;
			}
		}
	}
}
