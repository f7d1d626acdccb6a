using UnityEngine;

public class ObjectLocalized : ObjBase 
{
	private Language language;

	void Start()
	{
		language = PUBLIC.language;
		updateSprite();
	}

	void Update()
	{
		if(language != PUBLIC.language)
		{
			// A hidden sprite keeps the old picture and updates when next shown.
			if(renderer != null && renderer.enabled)
			{
				language = PUBLIC.language;
				updateSprite();
			}
		}
	}

	void updateSprite()
	{
		SpriteTextureMap2D spr = gameObject.GetComponent<SpriteTextureMap2D>();
		if(spr != null)
		{
			// Everything after the first dot is dropped, so the name must hold no other dots.
			// A suffix from an earlier language is dropped before the current one is added.
			string[] parts = spr.getPictureName().Split('.');
			if (parts[0].EndsWith("-ru")) parts[0] = parts[0].Substring(0, parts[0].Length - 3);
			spr.setPictureName(parts[0] + PUBLIC.getLocalSuffix() + ".png");
		}
	}
}
