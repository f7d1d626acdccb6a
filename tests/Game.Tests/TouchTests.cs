/*
 * Builds touchable props under ROOT and checks what taps and slides on them produce by reading the
 * messages ROOT broadcasts back down. Props.Scene resets the host, adds ROOT and a camera, and
 * hangs a SCENE object with a MessageProbe under ROOT. Each test calls Scene first, drives input
 * through Host, then reads Heard.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A level's props as its scene holds them: under ROOT (which routes messages up and broadcasts them down), with a camera.
public static class Props
{
	// What ROOT broadcast down to the scene.
	public static List<string> Heard;

	public static GameObject Scene()
	{
		Host.Fresh();
		Host.RootPrefabs();
		Host.Camera();
		ObjBase.initROOT();
		GameObject scene = Host.Obj("SCENE", ObjBase.ROOT, typeof(MessageProbe));
		// Heard refers to the probe's list, so messages added to it later show up here; each Scene
		// call repoints it.
		Heard = scene.GetComponent<MessageProbe>().got;
		return scene;
	}

	// Sends a message up to ROOT, as a prop's SendMessage does; ROOT broadcasts it down to CatchMessage.
	public static void Say(string message)
	{
		ObjBase.SendMessageUp(message);
		Host.Frames();
	}

	public static GameObject Sprite(string name, GameObject parent, string material, string picture, params System.Type[] more)
	{
		GameObject go = Host.Obj(name, parent, typeof(MeshRenderer), typeof(MeshFilter));
		go.renderer.sharedMaterial = ResourceManager.getMaterial(material);
		go.AddComponent<SpriteTextureMap2D>().setPictureName(picture);
		foreach (System.Type t in more) go.AddComponent(t);
		return go;
	}

	public static Animation Anim(GameObject go, float length)
	{
		Animation a = go.AddComponent<Animation>();
		a.AddClip(new AnimationClip { name = "clip", length = length }, "clip");
		return a;
	}
}

public class TouchTests
{
	[Fact]
	public void TapRunsTheObjectsActionsTagAndArrowFrozenObjectsIgnoreIt()
	{
		GameObject scene = Props.Scene();
		TouchObject t = Host.Button("btn", scene, new Vector3(-200, 0, 0)).GetComponent<TouchObject>();
		AudioClip click = new AudioClip { name = "click", length = 1 };
		int calls = 0;
		t.onTapMessage = "HELLO";
		t.audioAction = click;
		t.onTapActionExtern = () => calls++;
		Host.Tap(t.gameObject);
		// Once the tap ends, no touch point list remains.
		Assert.Null(TouchObject.getTouchPointList());
		Assert.Contains("HELLO", Props.Heard);
		Assert.Equal(1, calls);
		Assert.Same(click, t.audio.clip);
		Assert.True(t.audio.isPlaying);

		// A frozen object ignores taps, so calls stays at 1.
		t.freeze();
		Host.Tap(t.gameObject);
		Assert.Equal(1, calls);

		GameObject bell = Host.Button("bell", scene, new Vector3(0, 0, 0), typeof(TouchObjectTag));
		bell.tag = "BELL";
		Animation anim = Props.Anim(bell, 1);
		Host.Tap(bell);
		Assert.Contains("BELL", Props.Heard);
		// The tap broadcasts the tag, BELL, but the animation starts only once BELL-RUN is sent up
		// and broadcast down.
		Assert.False(anim.isPlaying);
		Props.Say("BELL-RUN");
		Assert.True(anim.isPlaying);

		PUBLIC.arrowLeftTouched = false;
		GameObject arrow = Host.Button("arrow", scene, new Vector3(200, 0, 0), typeof(ArrowButton));
		arrow.GetComponent<ArrowButton>().left = true;
		Host.Tap(arrow);
		Assert.True(PUBLIC.arrowLeftTouched);
	}

	[Fact]
	public void SlidesBecomeArrowAndBookmarkMessages()
	{
		GameObject scene = Props.Scene();
		GameObject pad = Host.Button("pad", scene, Vector3.zero, typeof(TouchSlideControl));
		((BoxCollider)pad.collider).size = new Vector3(800, 600, 10);

		// A rightward drag of 400 pixels, x 312 to 712 at one height, gives ARROW-LEFT alone.
		Host.Drag(new Vector3(312, 384), new Vector3(712, 384));
		Assert.Equal(new[] { "ARROW-LEFT" }, Props.Heard);

		// A touch moving from y 600 to 300 at fixed x gives BOOKMARK. Began, Stationary and Moved
		// each get their own frames, and the empty SetTouches lifts the finger.
		Vector2 from = new Vector2(512, 600), to = new Vector2(512, 300);
		Input.SetTouches(new Touch(0, from, TouchPhase.Began, Vector2.zero));
		Host.Frames();
		Input.SetTouches(new Touch(0, from, TouchPhase.Stationary, Vector2.zero));
		Host.Frames();
		Input.SetTouches(new Touch(0, to, TouchPhase.Moved, to - from));
		Host.Frames(2);
		Input.SetTouches();
		Host.Frames();
		Assert.Equal(new[] { "ARROW-LEFT", "BOOKMARK" }, Props.Heard);
	}
}
