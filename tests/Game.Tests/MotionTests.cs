/*
 * Checks the single-purpose scene props one behaviour at a time on a Props.Scene. Each prop is
 * built with Host and given its public fields. It is then driven by taps, drags, raw mouse input,
 * Props.Say messages or frames. It is judged by its transform, alpha, colliders and parent, and by
 * what lands in Props.Heard. Shown builds a rendered prop with a collider before adding the
 * components under test. Flipper exposes ObjBase's protected flip to a test, and the last test
 * covers the camera size and AccelerationManager.
 */
using UnityEngine;
using Xunit;

public class MotionTests
{
	static GameObject Shown(string name, GameObject parent, params System.Type[] components)
	{
		GameObject go = Host.Obj(name, parent, typeof(MeshRenderer), typeof(BoxCollider));
		// A new material per object gives each its own alpha to read, and the 40 by 40 collider
		// below gives the prop an area that taps can hit.
		go.renderer.sharedMaterial = new Material();
		((BoxCollider)go.collider).size = new Vector3(40, 40, 10);
		foreach (System.Type t in components) go.AddComponent(t);
		return go;
	}

	[Fact]
	public void AnimatorsAndFadesStartOnMessageOrTapAndReportTheEnd()
	{
		GameObject scene = Props.Scene();
		GameObject swing = Host.Obj("swing", scene);
		Animation anim = Props.Anim(swing, 0.5f);
		ObjectAnimator animator = swing.AddComponent<ObjectAnimator>();
		// Two plays are asked for, and the finish message comes only after both.
		animator.messageToStart = "SWING"; animator.onFinishMessage = "SWUNG"; animator.playNumber = 2;

		ObjectAnimatorFade lamp = Shown("lamp", scene, typeof(ObjectAnimatorFade)).GetComponent<ObjectAnimatorFade>();
		lamp.fadeTime = 0.5f; lamp.onFinishMessage = "LIT";

		ObjectFade ghost = Shown("ghost", scene, typeof(ObjectFade)).GetComponent<ObjectFade>();
		GameObject veil = Shown("veil", ghost.gameObject);
		ghost.fadeTime = 0.5f; ghost.oneWay = true; ghost.disableColliderOnTransparent = true;
		ghost.messageToStart = "FADE"; ghost.messageFadeFinish = "GONE";
		ghost.transform.localPosition = new Vector3(200, 0, 0);
		Host.Frames();

		Props.Say("SWING");
		Assert.True(anim.isPlaying);
		Host.Frames(20);
		// Twenty frames in, the plays are not done; the message arrives within 25 more frames.
		Assert.DoesNotContain("SWUNG", Props.Heard);
		Host.Until(() => Props.Heard.Contains("SWUNG"), 25);
		// A pause on click and a new finish message are set before the second start, and this run
		// ends within 40 frames.
		animator.onClickPause = 1; animator.onFinishMessage = "SWUNG-AGAIN";
		Props.Say("SWING");
		Assert.True(anim.isPlaying);
		Host.Until(() => Props.Heard.Contains("SWUNG-AGAIN"), 40);
		animator.speedRate = 2;
		// Two Resets still leave the clip speed at 2, not 4, so Reset sets the speed rather than
		// multiplying it.
		animator.Reset(); animator.Reset();
		Assert.Equal(2f, anim["clip"].speed);

		// The fade starts transparent; a tap brings it to alpha 1 and sends LIT.
		Assert.Equal(0f, lamp.getAlpha());
		Host.Tap(lamp.gameObject);
		Host.Until(() => Props.Heard.Contains("LIT"), 20);
		Assert.Equal(1f, lamp.getAlpha());

		Props.Say("FADE");
		// The collider stays on while the fade runs and turns off only once the object is
		// transparent.
		Assert.True(ghost.collider.enabled);
		Host.Until(() => Props.Heard.Contains("GONE"), 20);
		Assert.Equal(0f, veil.renderer.material.color.a);
		Assert.False(ghost.collider.enabled);
		// The child veil fades with the object and loses its collider as well.
		Assert.False(veil.collider.enabled);
	}

	[Fact]
	public void ButtonsToggleAndKeepInStepAndBlockersFollowMessages()
	{
		GameObject scene = Props.Scene();
		EngineHost.RegisterPrefab("off", () => new GameObject("off"));
		EngineHost.RegisterPrefab("on", () => new GameObject("on"));
		GameObject toggle = Host.Button("toggle", scene, new Vector3(-300, 0, 0), typeof(ObjectButton));
		// The button shows its state through a child instantiated from the off or on prefab,
		// swapped on each tap.
		Assert.Equal("off(Clone)", toggle.transform.GetChild(0).name);
		Host.Tap(toggle);
		Assert.Equal("on(Clone)", toggle.transform.GetChild(0).name);
		Assert.True(toggle.GetComponent<ObjectButton>().GetState());

		ObjectButtonSprite[] sound = new ObjectButtonSprite[2];
		for (int i = 0; i < 2; i++) {
			GameObject go = Props.Sprite("sound" + i, scene, "interface", "num-0.png", typeof(BoxCollider), typeof(ObjectButtonSprite));
			go.transform.localPosition = new Vector3(-200 + 100 * i, 0, 0);
			((BoxCollider)go.collider).size = new Vector3(40, 40, 10);
			sound[i] = go.GetComponent<ObjectButtonSprite>();
			sound[i].stateNames = new[] { "num-0.png", "num-1.png" };
			sound[i].onTapMessage = "SOUND";
		}
		// Both sound buttons share the SOUND tap message, yet a tap presses only the one tapped.
		Host.Tap(sound[0].gameObject);
		Assert.True(sound[0].isPressed());
		Assert.Equal("num-1.png", sound[0].GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.False(sound[1].isPressed());
		// SOUND-ON brings the other button to its on picture as well, and SOUND-OFF releases both.
		Props.Say("SOUND-ON");
		Assert.Equal("num-1.png", sound[1].GetComponent<SpriteTextureMap2D>().getPictureName());
		Props.Say("SOUND-OFF");
		Assert.False(sound[0].isPressed() || sound[1].isPressed());

		GameObject music = Props.Sprite("music", scene, "interface", "num-0.png", typeof(BoxCollider), typeof(ObjectButtonText));
		((BoxCollider)music.collider).size = new Vector3(40, 40, 10);
		ObjectText txt = Host.Obj("txt", music, typeof(ObjectText)).GetComponent<ObjectText>();
		ObjectButtonText mb = music.GetComponent<ObjectButtonText>();
		// The music button swaps its own picture and the font of its child text by its state.
		mb.buttonOn = "num-1.png"; mb.buttonOff = "num-0.png"; mb.typeOn = FONT.FontType.RED;
		Host.Tap(music);
		Assert.True(mb.GetState());
		Assert.Equal("num-1.png", music.GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.Equal(FONT.FontType.RED, txt.FontType);

		GameObject gate = Host.Button("gate", scene, new Vector3(200, 0, 0), typeof(ObjectBlocker));
		GameObject bar = Host.Obj("bar", gate, typeof(BoxCollider));
		ObjectBlocker blocker = gate.GetComponent<ObjectBlocker>();
		blocker.messageToBlock = "LOCK"; blocker.messageToUnblock = "OPEN";
		Props.Say("LOCK");
		// LOCK disables the colliders of the blocker and of its child bar; OPEN enables both
		// again.
		Assert.False(gate.collider.enabled || bar.collider.enabled);
		Props.Say("OPEN");
		Assert.True(gate.collider.enabled && bar.collider.enabled);
	}

	[Fact]
	public void DragStaysInItsBoxAndSpringsBackAndASlideOpensTheDoor()
	{
		GameObject scene = Props.Scene();
		ObjectDrag lid = Host.Button("lid", scene, Vector3.zero, typeof(ObjectDrag)).GetComponent<ObjectDrag>();
		lid.dragDXY = new Vector2(100, 100);
		int released = 0;
		lid.onReleaseAction = () => released++;
		Host.Frames();
		// (512, 384) is where the lid, at the scene origin, falls on screen, as the door drag
		// below at screen y 184 for y -200 also shows; the press is held for frames before the
		// move.
		Input.SetMouse(new Vector3(512, 384), true);
		Host.Frames(2);
		Input.SetMouse(new Vector3(812, 384), true);
		Host.Frames(2);
		// The mouse moved 300 pixels right, but the lid stops at x 100, the limit set in dragDXY.
		Assert.Equal(new Vector3(100, 0, 0), lid.transform.localPosition);
		Input.SetMouse(new Vector3(812, 384), false);
		// On release the action runs once and the lid springs back to the origin within 15 frames.
		Host.Frames(15);
		Assert.Equal(1, released);
		Assert.Equal(Vector3.zero, lid.transform.localPosition);

		ObjectDoor door = Host.Button("door", scene, new Vector3(0, -200, 0), typeof(ObjectDoor)).GetComponent<ObjectDoor>();
		door.onSlideMessage = "OPENED"; door.scaleTo = new Vector3(0, 1, 1); door.openTime = 0.2f;
		// A 200-pixel slide across the door opens it at once: OPENED is heard and its collider
		// goes off.
		Host.Drag(new Vector3(512, 184), new Vector3(712, 184));
		Assert.Equal(new[] { "OPENED" }, Props.Heard);
		Assert.False(door.collider.enabled);
		Host.Frames(10);
		// With openTime 0.2 the x scale reaches scaleTo's 0 within 10 frames.
		Assert.Equal(0f, door.transform.localScale.x);
	}

	[Fact]
	public void PropsFallOrbitWanderCompensateAndHangOnChains()
	{
		GameObject scene = Props.Scene();
		ObjectFallZ nut = Host.Button("nut", scene, new Vector3(-300, 0, 0), typeof(ObjectFallZ)).GetComponent<ObjectFallZ>();
		// The tap gives the nut startSpeed as its velocity, and once lifeTime has run it is
		// destroyed.
		nut.startSpeed = new Vector3(0, -50, 0); nut.lifeTime = 0.3f;

		GameObject ring = Host.Obj("ring", scene, typeof(ObjectHorovod));
		Vector3[] at = { new Vector3(100, 0, 0), new Vector3(0, 50, 0), new Vector3(-100, 0, 0), new Vector3(0, -50, 0) };
		// Four dancers stand at the right, top, left and bottom of the ring.
		foreach (Vector3 p in at) Host.Obj("dancer", ring).transform.localPosition = p;

		EngineHost.RegisterPrefab("dot", () => new GameObject("dot"));
		ObjectCloud cloud = Host.Obj("cloud", scene, typeof(ObjectCloud)).GetComponent<ObjectCloud>();
		cloud.particleName = "dot"; cloud.particlesNumber = 3; cloud.size = new Vector2(200, 200); cloud.particleOscillationWidth = 40;
		// Equal minimum and maximum rotations fix every particle's rotation at 90.
		cloud.particleMinRotation = cloud.particleMaxRotation = 90;

		GameObject arm = Host.Obj("arm", scene);
		arm.transform.Rotate(Vector3.forward, 60);
		GameObject hand = Host.Obj("hand", arm, typeof(ObjectCompensator));
		hand.transform.localRotation = Quaternion.identity;	// turned with the arm, 60 in the world

		foreach (string link in new[] { "chain1", "chain2" })
			EngineHost.RegisterPrefab(link, () => Host.Obj("link", null, typeof(Rigidbody)));
		GameObject lamp = Host.Obj("lamp", scene);
		GameObject bulb = Host.Obj("bulb", lamp);
		// ObjectChains adds its links under the lamp after bulb, which is why the chain starts at
		// child 1.
		lamp.AddComponent<ObjectChains>();

		// One 0.05-second frame lets the cloud place its dots; the first dot's position is kept to
		// compare later.
		Host.Frames(1, 0.05f);
		Vector3 dot = cloud.transform.GetChild(0).localPosition;
		Host.Frames(5, 0.05f);
		// After six frames the first dancer, which started at (100, 0), stands at (0, 50), where
		// the second one began.
		Assert.Equal(0f, ring.transform.GetChild(0).position.x, 2);
		Assert.Equal(50f, ring.transform.GetChild(0).position.y, 2);
		Assert.Equal(3, cloud.transform.childCount);
		// The cloud still has three particles, and the first one has moved between frames.
		Assert.NotEqual(dot, cloud.transform.GetChild(0).localPosition);
		Assert.Equal(90f, cloud.transform.GetChild(0).localRotation.eulerAngles.z, 1);
		// 60 times 0.975 to the sixth is about 51.5 degrees, because each 0.05-second frame
		// removes 0.025 of the remaining angle.
		Assert.Equal(60 * Mathf.Pow(0.975f, 6), hand.transform.rotation.eulerAngles.z, 1);	// 0.5 of the angle per second, over 6 frames of 0.05

		Transform l1 = lamp.transform.GetChild(1), l2 = l1.GetChild(0), l3 = l2.GetChild(0);
		// The links nest one inside another and alternate the two prefabs: chain1, chain2, chain1.
		Assert.Equal(new[] { "chain1(Clone)", "chain2(Clone)", "chain1(Clone)" }, new[] { l1.name, l2.name, l3.name });
		Assert.Equal(-30f, l3.position.y);
		Assert.Equal(-31f, bulb.transform.position.y);
		// Each hinge joins a link to the next one, and the last link to the bulb, which hangs at y
		// -31, just below the last link at -30.
		Assert.Same(l2.rigidbody, l1.hingeJoint.connectedBody);
		Assert.Same(bulb.rigidbody, l3.hingeJoint.connectedBody);

		Host.Tap(nut.gameObject);
		Assert.Equal(new Vector3(0, -50, 0), nut.rigidbody.velocity);
		Host.Frames(10);
		Assert.True(nut == null);
	}

	[Fact]
	public void ScaleAndOscillatorPulseOnTapAndComeBack()
	{
		GameObject scene = Props.Scene();
		ObjectScale pump = Host.Button("pump", scene, new Vector3(-200, 0, 0), typeof(ObjectScale)).GetComponent<ObjectScale>();
		pump.scaleTo = 2;
		ObjectOscillator bell = Host.Button("bell", scene, new Vector3(200, 0, 0), typeof(ObjectOscillator)).GetComponent<ObjectOscillator>();
		bell.messageOnFinish = "RUNG";
		Host.Tap(pump.gameObject);
		Host.Frames(12);
		// Twelve frames bring the pump near scaleTo 2, and twenty more bring it back to 1.
		Assert.InRange(pump.transform.localScale.x, 1.9f, 2f);
		Host.Frames(20);
		Assert.Equal(1f, pump.transform.localScale.x, 4);

		Host.Tap(bell.gameObject);
		// The tap moves the bell off its y; within 15 frames it is back at its start and RUNG is
		// heard once.
		Assert.NotEqual(0f, bell.transform.localPosition.y);
		Host.Frames(15);
		Assert.Equal(new Vector3(200, 0, 0), bell.transform.localPosition);
		Assert.Equal(new[] { "RUNG" }, Props.Heard);
	}

	[Fact]
	public void ExplosionsBurstOnTapOrMessageIntoFallingPieces()
	{
		GameObject scene = Props.Scene();
		GameObject vase = Host.Button("vase", scene, new Vector3(-200, 0, 0), typeof(ObjectExplosionChilds));
		GameObject shard = Host.Button("shard", vase, new Vector3(20, 0, 0));
		GameObject pot = Props.Sprite("pot", scene, "interface", "num-1.png", typeof(BoxCollider), typeof(ObjectExplosionSprite));
		ObjectExplosionSprite boom = pot.GetComponent<ObjectExplosionSprite>();
		boom.pieceName = "num-"; boom.pieceNumber = 4; boom.startMessage = "BOOM"; boom.onExplodeMessage = "BOOMED";
		GameObject stray = Host.Obj("stray", scene, typeof(ExplosionPiece));

		Host.Tap(vase);
		// A tap on the vase turns its collider off and moves its child under ROOT, without its
		// TouchObject, falling below the scene.
		Assert.False(vase.collider.enabled);
		Assert.Same(ObjBase.ROOT.transform, shard.transform.parent);
		Assert.Null(shard.GetComponent<TouchObject>());
		Assert.InRange(shard.transform.position.y, -1000f, -1f);

		Props.Say("BOOM");
		Host.Frames();
		// BOOM destroys the pot by the next frame and sends BOOMED.
		Assert.True(pot == null);
		Assert.Contains("BOOMED", Props.Heard);
		// Pieces are named after the pot, then piece and an index from 0 to 3 for pieceNumber 4;
		// each has a num- picture, and piece3 carries ObjectFallSimple.
		GameObject piece = GameObject.Find("pot piece0");
		Assert.Same(ObjBase.ROOT.transform, piece.transform.parent);
		Assert.StartsWith("num-", piece.GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.NotNull(GameObject.Find("pot piece3").GetComponent<ObjectFallSimple>());

		Assert.True(stray.rigidbody.useGravity);
		// ExplosionPiece turns gravity on; moved to x 500, the stray piece is gone within 100
		// frames, and so are the falling shard and pot piece.
		stray.transform.position = new Vector3(500, 0, 0);
		Host.Frames(100);
		Assert.True(stray == null && shard == null && piece == null);
	}

	[Fact]
	public void BonusFliesToItsTargetAndPausesTheClockMeanwhile()
	{
		GameObject scene = Props.Scene();
		GameObject target = Host.Obj("target", scene);
		target.transform.position = new Vector3(300, 300, 5);
		BonusItem bonus = Host.Obj("bonus", scene, typeof(BonusItem)).GetComponent<BonusItem>();
		bonus.attachTo(target);
		// Release sends TIME_PAUSE and moves the bonus under ROOT before it flies.
		bonus.release();
		Host.Frames();
		Assert.Equal(new[] { "TIME_PAUSE" }, Props.Heard);
		Assert.Same(ObjBase.ROOT.transform, bonus.transform.parent);
		Host.Frames(78, 0.05f);
		// After 78 frames of 0.05 seconds it is within 1 to 40 units of the target; three more
		// frames end the flight, send TIME_GO and destroy it.
		Assert.InRange(Vector3.Distance(target.transform.position, bonus.transform.position), 1f, 40f);
		Host.Frames(3, 0.05f);
		Assert.Equal(new[] { "TIME_PAUSE", "TIME_GO" }, Props.Heard);
		Assert.True(bonus == null);
	}

	[Fact]
	public void PropsConnectAndDestroyThemselvesWhenTold()
	{
		GameObject scene = Props.Scene();
		GameObject branch = Host.Obj("branch", scene);
		ObjectConnectTo bird = Host.Obj("bird", scene, typeof(ObjectConnectTo)).GetComponent<ObjectConnectTo>();
		// PERCH moves the bird under the object named branch.
		bird.messageToConnect = "PERCH"; bird.connectToName = "branch";
		GameObject puff = Props.Sprite("puff", scene, "interface", "num-1.png", typeof(AnimatedSprite), typeof(ObjectDestroyOnFinish));
		AnimatedSprite a = puff.GetComponent<AnimatedSprite>();
		// The puff plays its num- frames once, forward only, and ObjectDestroyOnFinish removes it
		// when they end.
		a.cadersName = "num-"; a.startOnAwake = true; a.frontAndBack = false;
		ObjectDestroyOnMessage note = Host.Obj("note", scene, typeof(ObjectDestroyOnMessage)).GetComponent<ObjectDestroyOnMessage>();
		note.messageToDestroy = "BYE";
		Mesh[] lines = new Mesh[2];
		// Each line child holds its own mesh, and both meshes are destroyed along with the note.
		for (int i = 0; i < 2; i++) lines[i] = Host.Obj("line", note.gameObject, typeof(MeshFilter)).GetComponent<MeshFilter>().mesh;
		ObjectDestroyOnOS android = Host.Obj("android", scene, typeof(ObjectDestroyOnOS)).GetComponent<ObjectDestroyOnOS>();
		android.onAndroid = true;
		GameObject ios = Host.Obj("ios", scene, typeof(ObjectDestroyOnOS));
		GameObject bubble = Host.Button("bubble", scene, new Vector3(200, 0, 0), typeof(ObjectDestroyOnTap));
		Host.Frames();
		Assert.True(android != null);	// the game runs here as on a desktop
		Assert.True(ios != null);
		Assert.True(puff != null);

		Props.Say("PERCH");
		Assert.Same(branch.transform, bird.transform.parent);
		Props.Say("BYE");
		Host.Frames();
		Assert.True(note == null);
		Assert.True(lines[0] == null && lines[1] == null);
		Host.Tap(bubble);
		Assert.True(bubble == null);
		Host.Until(() => puff == null, 20);

		// Once the platform reports Android, a new object marked onAndroid destroys itself within
		// a frame.
		Application.platform = RuntimePlatform.Android;
		android = Host.Obj("android", scene, typeof(ObjectDestroyOnOS)).GetComponent<ObjectDestroyOnOS>();
		android.onAndroid = true;
		Host.Frames();
		Assert.True(android == null);
	}

	// A prop whose own code calls ObjBase's protected flip.
	class Flipper : ObjBase
	{
		public void Flip(GameObject obj) { flip(obj); }
	}

	[Fact]
	public void FlipTurnsAndMirrorsTheGivenObjectOnly()
	{
		GameObject scene = Props.Scene();
		Flipper self = Host.Obj("self", scene, typeof(Flipper)).GetComponent<Flipper>();
		GameObject other = Host.Obj("other", scene);
		self.Flip(other);
		// flip leaves the calling object as it is and changes only its argument, turned 180
		// degrees about y and with a z scale of -1.
		Assert.True(self.transform.rotation == Quaternion.identity);
		Assert.True(other.transform.rotation == Quaternion.Euler(0, 180, 0));
		Assert.Equal(new Vector3(1, 1, -1), other.transform.localScale);
	}

	[Fact]
	public void CameraKeepsTheTargetSizeAndTiltBecomesADirection()
	{
		Props.Scene();
		Camera cam = Camera.main;
		Assert.True(cam.orthographic);
		cam.orthographicSize = 5;
		Screen.width = 800; Screen.height = 600;
		Host.Frames();
		// After one frame the size is back at 384, though it was set to 5 on an 800 by 600 screen.
		Assert.Equal(384f, cam.orthographicSize);

		Input.deviceOrientation = DeviceOrientation.Portrait;
		Input.acceleration = new Vector3(3, 4, 0);
		// (3, 4) has length 5, so it becomes (0.6, 0.8), in portrait and in LandscapeLeft alike.
		Assert.Equal(new Vector2(0.6f, 0.8f), AccelerationManager.getAcceleration());
		Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
		Assert.Equal(new Vector2(0.6f, 0.8f), AccelerationManager.getAcceleration());
		Input.deviceOrientation = DeviceOrientation.FaceUp;
		Vector2 flat = AccelerationManager.getAcceleration();
		// Face up, the same tilt gives a fifth of that, (0.12, 0.16).
		Assert.Equal(0.12f, flat.x, 4);
		Assert.Equal(0.16f, flat.y, 4);
		Input.acceleration = Vector3.zero;
		// With no tilt at all the direction is (0, -1).
		Assert.Equal(new Vector2(0, -1), AccelerationManager.getAcceleration());
	}
}
