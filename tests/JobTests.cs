/*
 * Drives boneworld frame by frame and checks spawning, limb growth, camera zoom, hand and foot
 * control, the countdown and rattle, reset and quit, and the limit on flying bones. All engine
 * state is static, so the constructor clears the axes and the quit flag and reloads the scene
 * before each test. Time.time is not reset and keeps counting across tests. The helpers step
 * frames, list flying bones, wait for a spawn, grow a limb by setting needsNewBone for one frame,
 * and capture console output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class JobTests {

	public JobTests () {
		Input.axes.Clear ();
		Engine.quit = false;
		Runner.Load ();
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame ();
		}
	}

	static FlyingBone[] Flying () {
		return Engine.scene.SelectMany (g => g.GetComponents<FlyingBone> ()).ToArray ();
	}

	static FlyingBone Spawn () {
		while (Flying ().Length == 0) {
			Engine.Frame ();
		}
		return Flying ()[0];
	}

	static void Grow (Limb limb) {
		limb.needsNewBone = true;
		Engine.Frame ();
	}

	static string Output (Action run) {
		StringWriter text = new StringWriter ();
		Console.SetOut (text);
		run ();
		return text.ToString ();
	}

	[Fact]
	public void FlyingBonesCrossSpinningAndAreCountedPastTheEdge () {
		FlyingBone bone = Spawn ();
		Vector3 start = bone.transform.position;
		Assert.Equal (15, Math.Abs (start.x));
		Engine.Frame ();
		Assert.True (Math.Abs (bone.transform.position.x) < 15);
		Assert.NotEqual (Quaternion.identity, bone.transform.rotation);
		// Puts the bone at 19.99 on the side it is heading toward, so the next two frames carry it
		// further out; there it must be gone from the scene and counted once.
		bone.transform.position = new Vector2 (-Math.Sign (start.x) * 19.99f, 5);
		Frames (2);
		Assert.DoesNotContain (bone.gameObject, Engine.scene);
		Assert.Equal (1, Runner.manager.bonesdestroyed);
	}

	[Fact]
	public void ABoneThatReachesAHandOrFootGrowsThatLimb () {
		// With maxbones at 1, Spawn returns the only bone in flight.
		Runner.manager.maxbones = 1;
		HingeJoint2D[] hinges = Engine.scene.Single (g => g.name == "Skeleton").GetComponents<HingeJoint2D> ();
		foreach (Limb limb in Runner.limbs) {
			FlyingBone bone = Spawn ();
			bone.transform.position = limb.transform.position;
			Frames (2);
			Assert.DoesNotContain (bone.gameObject, Engine.scene);
			Assert.Equal (1, limb.numberBones);
			// The grown bone is the body of a torso hinge whose own hinge is tied to this limb, so
			// it sits between the torso and the limb.
			GameObject grown = hinges.Single (h => h.connectedBody.GetComponent<HingeJoint2D> ()?.connectedBody.gameObject == limb.gameObject).connectedBody.gameObject;
			Assert.Equal (limb.GetComponent<HandMovement> () != null ? "hingebone" : "distbone", grown.name);
		}
	}

	[Fact]
	public void TheCameraZoomsOutAsTheLimbsGrow () {
		Grow (Runner.limbs[0]);
		Grow (Runner.limbs[0]);
		Grow (Runner.limbs[3]);
		Assert.Equal (1.3f, Runner.cam.orthographicSize, 4);
	}

	[Fact]
	public void HandsMoveWithTheAxesWithinTheirReach () {
		Limb hand = Runner.limbs[0];
		Rigidbody2D body = hand.GetComponent<Rigidbody2D> ();
		Grow (hand);
		Input.axes["Horizontal"] = 1;
		Frames (2);
		float speed = body.velocity.x;
		Assert.True (speed > 0 && hand.transform.position.x > -1);
		Input.axes["Fire1"] = 1;
		Engine.Frame ();
		Assert.Equal (speed, body.velocity.x);
		Input.axes["Fire1"] = 0;
		// The hand is placed 0.57 from its start, just over the 0.56 sprite width of its one grown
		// bone. The speed must then hold at Horizontal=1 and drop only when the axis turns back.
		hand.transform.position.x = -1 + 0.57f;
		Engine.Frame ();
		Assert.Equal (speed, body.velocity.x);
		Input.axes["Horizontal"] = -1;
		Engine.Frame ();
		Assert.True (body.velocity.x < speed);
	}

	[Fact]
	public void AFootMovesWhileFire1IsHeldItsBonesOnLayer11 () {
		Limb foot = Runner.limbs[2];
		Rigidbody2D body = foot.GetComponent<Rigidbody2D> ();
		Grow (foot);
		Grow (foot);
		GameObject[] bones = Engine.scene.Where (g => g.name == "distbone").ToArray ();
		Input.axes["Fire1"] = 1;
		Input.axes["Vertical"] = 1;
		Frames (30);
		Assert.Equal (-0.9f + 1.2f, foot.transform.position.y, 4);
		Assert.Equal (0, body.gravityScale);
		Assert.All (bones, b => Assert.Equal (11, b.layer));
		Input.axes["Vertical"] = -1;
		Engine.Frame ();
		Assert.Equal (-0.9f + 1.1f, foot.transform.position.y, 4);
		Input.axes.Clear ();
		Frames (2);
		Assert.Equal (1, body.gravityScale);
		Assert.All (bones, b => Assert.Equal (10, b.layer));
	}

	[Fact]
	public void TheCountdownThenRattleBreaksEveryLimbBone () {
		foreach (Limb limb in Runner.limbs) {
			Grow (limb);
		}
		RATTLE[] bones = Engine.scene.SelectMany (g => g.GetComponents<RATTLE> ()).ToArray ();
		Assert.Equal (4, bones.Length);
		Assert.StartsWith ("COUNTDOWN", Output (Engine.Gui));
		Input.axes["Rattle"] = 1;
		Engine.Frame ();
		Assert.DoesNotContain (bones, b => b.rattle);
		Input.axes.Clear ();
		// 3000 frames at 0.02 s advance game time by 60 s before the prompt is expected.
		Frames (3000);
		Assert.StartsWith ("PRESS THE A BUTTON", Output (Engine.Gui));
		Input.axes["Rattle"] = 1;
		Engine.Frame ();
		Input.axes["Rattle"] = 0;
		Assert.All (bones, b => Assert.True (b.rattle));
		// 700 frames are 14 s, and every hinge is still present. 800 more bring the total to 30 s,
		// by which every hinge is gone.
		Frames (700);
		Assert.All (bones, b => Assert.NotNull (b.GetComponent<HingeJoint2D> ()));
		Frames (800);
		Assert.All (bones, b => Assert.Null (b.GetComponent<HingeJoint2D> ()));
	}

	[Fact]
	public void QuitEndsTheRunAndResetReloadsBoneworld () {
		Limb hand = Runner.limbs[0];
		Grow (hand);
		Input.axes["Reset"] = 1;
		Engine.Frame ();
		Assert.DoesNotContain (hand.gameObject, Engine.scene);
		Assert.All (Runner.limbs, l => Assert.Equal (0, l.numberBones));
		Assert.Contains ("COUNTDOWN\n60", Output (Engine.Gui));
		float time = Time.time;
		// "oops" fails the count and "5 Horizontal" has no '=', so both print errors. "1 Quit=1"
		// runs one frame, after which quit stops the loop before "100" is read, so the test
		// expects exactly one deltaTime added. Run also reloads the scene first.
		string output = Output (() => Runner.Run (new StringReader ("oops\n5 Horizontal\n1 Quit=1\n100\n")));
		Assert.Equal (time + Time.deltaTime, Time.time);
		Assert.Contains ("'oops' is not", output);
		Assert.Contains ("'5 Horizontal' is not", output);
	}

	[Fact]
	public void NoMoreThanMaxbonesFlyAtOnce () {
		Runner.manager.maxbones = 1;
		int most = 0;
		for (int i = 0; i < 3000; i++) {
			Engine.Frame ();
			most = Math.Max (most, Flying ().Length);
		}
		Assert.Equal (1, most);
	}
}
