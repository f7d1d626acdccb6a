/*
 * Stretches a Sprite2D or SpriteTextureMap2D on the same object to the world-space size of the
 * screen, in Start and again every frame so it follows screen changes.
 */
using UnityEngine;

public class Sprite2DFullScreen : ObjBase
{
	private Sprite2D spr2D = null;
	private SpriteTextureMap2D sprTex = null;
	
	void Start()
	{
		spr2D = GetComponent < Sprite2D >();
		sprTex = GetComponent < SpriteTextureMap2D >();
		
		if (spr2D != null)
		{
			resize2D(spr2D);	
		}
		
		if (sprTex != null)
		{
			resizeTex(sprTex);
		}
	}
	
	private void resize2D(Sprite2D spr)
	{
		Vector2 size = getFullSize();
		if (size != spr.Size)
		{
			spr.setSize(size);
		}	
	}
	
	private void resizeTex(SpriteTextureMap2D spr)
	{
		Vector2 size = getFullSize();
		if (size != spr.getSize())
		{
			spr.setSize(size);
		}	
	}
	
	private Vector2 getFullSize()
	{
		// The top-right screen corner in world coordinates is used directly as width and height.
		Vector3 world = TouchObject.screenToWorld3(new Vector3(Screen.width, Screen.height, 0));
		return new Vector2(world.x, world.y);
	}
	
	void Update()
	{
		if (spr2D != null)
		{
			resize2D(spr2D);
		}
		
		if (sprTex != null)
		{
			resizeTex(sprTex);
		}
	}
}
