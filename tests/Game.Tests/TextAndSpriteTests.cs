/*
 * Checks the text, atlas sprite, digit and animation components by reading back the picture names,
 * sizes, positions and texture coordinates they produce. Pic reads one object's frame name, and
 * Pics reads the frames of all of an object's children in order. Each test builds its own scene
 * with Props or Host and drives redraws with Host.Frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TextAndSpriteTests
{
	static string Pic(Transform t) { return t.GetComponent<SpriteTextureMap2D>().getPictureName(); }

	static List<string> Pics(Transform t)
	{
		List<string> res = new List<string>();
		for (int i = 0; i < t.childCount; i++) res.Add(Pic(t.GetChild(i)));
		return res;
	}

	[Fact]
	public void ObjectTextDrawsGlyphsAlignedAndSizedRedrawsAndFallsBackToQuestionMark()
	{
		GameObject scene = Props.Scene();
		ObjectText txt = Host.Obj("txt", scene, typeof(ObjectText)).GetComponent<ObjectText>();
		txt.setTextAll("AB");
		txt.setSize(36);
		Host.Frames();
		Transform data = txt.transform.GetChild(0);
		// Glyph frames are named by four-digit character code: A is 65 and B is 66. The glyph
		// container is scaled by 0.5, and each glyph is 40 by 72.
		Assert.Equal(new[] { "font-0065.png", "font-0066.png" }, Pics(data));
		Assert.Equal(Vector3.one * 0.5f, data.localScale);
		Assert.Equal(new Vector3(-22, 0, 0), data.GetChild(0).localPosition);	// 40 wide + 4.8 gap, centred
		Assert.Equal(new Vector2(40, 72), data.GetChild(0).GetComponent<SpriteTextureMap2D>().getSize());

		txt.setTextAll("A\u20ac");
		txt.setAlign(FONT.Align.LEFT);
		Host.Frames();
		// A redraw replaces the glyph container rather than adding a second one.
		Assert.Equal(1, txt.transform.childCount);
		data = txt.transform.GetChild(0);
		// € has no glyph and is drawn as code 63, the question mark.
		Assert.Equal(new[] { "font-0065.png", "font-0063.png" }, Pics(data));
		Assert.Equal(new Vector3(66, 0, 0), data.GetChild(1).localPosition);
		Assert.Equal(new Vector2(40, 72), data.GetChild(1).GetComponent<SpriteTextureMap2D>().getSize());

		GameObject letter = FontCharManager.createCharSprite('i');
		// Lower-case i is drawn with frame 0073, the code of upper-case I.
		Assert.Equal("font-0073.png", Pic(letter.transform));
		Assert.Equal("font-yellow", letter.renderer.sharedMaterial.name);
		Assert.Equal(new Vector2(40, 72), letter.GetComponent<SpriteTextureMap2D>().getSize());
	}

	[Fact]
	public void AtlasSpritesShowTheirFramesAndNumbersTheirDigits()
	{
		GameObject scene = Props.Scene();
		GameObject three = Props.Sprite("three", scene, "interface", "num-3.png");
		GameObject four = Props.Sprite("four", scene, "interface", "num-4.png");
		SpriteTextureMap2D s = three.GetComponent<SpriteTextureMap2D>();
		Assert.Equal(new Vector2(32, 48), s.getSize());
		Mesh mesh = three.GetComponent<MeshFilter>().sharedMesh;
		// The mesh is centred, so a 32 by 48 frame runs from −16 to 16 and from −24 to 24. Texture
		// coordinates are in atlas pixels, from 96 to 128.
		Assert.Equal(new Vector3(-16, -24, 0), mesh.vertices[0]);
		Assert.Equal(96, mesh.uv[0].x);
		Assert.Equal(128, mesh.uv[2].x);
		Assert.Same(ResourceManager.getAtlas("interface"), s.getTexMap());
		Assert.Same(ResourceManager.getMaterial("interface"), four.renderer.sharedMaterial);
		s.setAlpha(0.5f);
		Assert.Equal(0.5f, s.getAlpha());
		Assert.Equal(1f, four.GetComponent<SpriteTextureMap2D>().getAlpha());
		// An unknown frame name gives a zero size.
		s.setPictureName("none.png");
		Assert.Equal(Vector2.zero, s.getSize());

		SpriteNumber2D num = Host.Obj("num", scene, typeof(SpriteNumber2D)).GetComponent<SpriteNumber2D>();
		num.setValue(305);
		// Each digit is a child of the one before it. For 305 they sit 32 apart, centred on 0.
		Transform d3 = num.transform.GetChild(0), d0 = d3.GetChild(0), d5 = d0.GetChild(0);
		Assert.Equal(new[] { "num-3.png", "num-0.png", "num-5.png" }, new[] { Pic(d3), Pic(d0), Pic(d5) });
		Assert.Equal(new[] { -32f, 0f, 32f }, new[] { d3.position.x, d0.position.x, d5.position.x });
		num.setValue(7);
		Assert.Equal(new Vector2(32, 48), num.getSize());
		Assert.Equal("num-7.png", Pic(num.transform.GetChild(0)));
	}

	[Fact]
	public void AtlasValuesReadTheSameUnderACommaDecimalLocale()
	{
		System.Globalization.CultureInfo was = System.Threading.Thread.CurrentThread.CurrentCulture;
		// ru-RU uses a comma as its decimal separator, so this checks that "918.5" still reads as
		// 918.5. The old culture is restored in finally.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
		try {
			TextureMapItem item = new TextureMapItem();
			item.init("pic.png", new System.Collections.Hashtable { { "textureRect", "{{918.5, 437}, {52, 80}}" }, { "spriteSize", "{52.5, 80}" } });
			Assert.Equal(new Rect(918.5f, 437, 52, 80), item.textureRect);
			Assert.Equal(new Vector2(52.5f, 80), item.spriteSize);
		} finally {
			System.Threading.Thread.CurrentThread.CurrentCulture = was;
		}
	}

	[Fact]
	public void SpritesStretchStepAndAnimate()
	{
		GameObject scene = Props.Scene();
		// The full-screen sprite is 768 high and keeps the screen's aspect ratio: 1280 × 768 / 720
		// ≈ 1365.33 wide.
		Screen.width = 1280; Screen.height = 720;
		GameObject bg = Host.Obj("bg", scene, typeof(Sprite2D), typeof(Sprite2DFullScreen));
		Host.Frames();
		Assert.Equal(1280 * 768f / 720, bg.GetComponent<Sprite2D>().Size.x, 3);
		Assert.Equal(768f, bg.GetComponent<Sprite2D>().Size.y, 3);

		Sprite2D film = Host.Obj("film", scene, typeof(Sprite2D)).GetComponent<Sprite2D>();
		film.setSize(new Vector2(128, 128));
		film.TextureCoords = new Rect(0, 0, 128, 128);
		AnimationCaders caders = film.gameObject.AddComponent<AnimationCaders>();
		caders.cadersNumber = 8;
		Host.Frames(2, 0.1f);
		// Cells are 128 wide with a 2-pixel gap, so the second cell starts at x 130.
		Assert.Equal(130, film.TextureCoords.x);
		Host.Frames(3, 0.1f);
		Assert.Equal(new[] { 130f, 130f }, new[] { film.TextureCoords.x, film.TextureCoords.y });	// 3 columns of 128 + 2 fit in 512

		AnimatedSprite walk = Props.Sprite("walk", scene, "interface", "num-1.png", typeof(AnimatedSprite)).GetComponent<AnimatedSprite>();
		walk.cadersName = "num-"; walk.lastCader = 3; walk.startOnAwake = true;
		walk.caderDelay = walk.lastCaderDelay = 0.05f;
		List<string> seen = new List<string>();
		// With 0.05-second delays and 0.1-second frames, the sprite plays up to frame 3 and back
		// down to frame 1. It then stops on frame 1.
		for (int i = 0; i < 5; i++) { Host.Frames(1, 0.1f); seen.Add(Pic(walk.transform)); }
		Assert.Equal(new[] { "num-2.png", "num-3.png", "num-2.png", "num-1.png", "num-1.png" }, seen);
		Assert.False(walk.isPlaying());

		GameObject flip = Props.Sprite("flip", scene, "interface", "num-1.png", typeof(BoxCollider), typeof(AnimatedSprite));
		((BoxCollider)flip.collider).size = new Vector3(40, 40, 10);
		AnimatedSprite f = flip.GetComponent<AnimatedSprite>();
		// With switchOnTap and loop on and frontAndBack off, each tap advances one frame, and
		// frame 3 wraps to frame 1.
		f.cadersName = "num-"; f.lastCader = 3; f.switchOnTap = true; f.frontAndBack = false; f.loop = true;
		seen.Clear();
		for (int i = 0; i < 3; i++) { Host.Tap(flip); seen.Add(Pic(flip.transform)); }
		Assert.Equal(new[] { "num-2.png", "num-3.png", "num-1.png" }, seen);
	}
}
