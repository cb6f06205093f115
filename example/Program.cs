/*
 * Builds the scene "boneworld" and plays it from text: each input line sets the axes and steps the
 * engine a given number of frames, then runs one GUI pass and prints a status line. Build stores
 * the limbs, camera and manager in static fields that Status and the tests read, so Load must run
 * first. Each load starts a fresh scene and refills those fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// Does the engine's part: builds the scene "boneworld" out of the game's scripts and plays frames from typed input.
public static class Runner {

	public static Limb[] limbs;
	public static Camera cam;
	public static FlyingBoneManager manager;

	public static void Load () {
		// The builder is registered by name, so any later Engine.Load of "boneworld", such as one
		// queued by Application.LoadLevel, rebuilds the whole scene.
		Engine.levels["boneworld"] = Build;
		Engine.Load ("boneworld");
	}

	static void Build () {
		// The true flag keeps this object out of Engine.scene, so it serves only as a template:
		// frames never step it and Status never counts it.
		GameObject flyingbone = new GameObject ("flyingbone", true);
		flyingbone.layer = 8;
		FlyingBone bone = flyingbone.AddComponent<FlyingBone> ();
		flyingbone.AddComponent<Collider2D> ();

		// The order is fixed: index 0 is the left hand at (-1, -0.3), 1 the right hand, 2 the left
		// foot at (-0.5, -0.9) and 3 the right foot. The assignments below and the tests rely on
		// it.
		limbs = new Limb[] { End ("LeftHand", -1, -0.3f), End ("RightHand", 1, -0.3f), End ("LeftFoot", -0.5f, -0.9f), End ("RightFoot", 0.5f, -0.9f) };
		GameObject torso = new GameObject ("Skeleton");
		Skeleton skeleton = torso.AddComponent<Skeleton> ();
		skeleton.hingebone = Prefab ("hingebone");
		skeleton.distbone = Prefab ("distbone");
		skeleton.leftHand = limbs[0];
		skeleton.rightHand = limbs[1];
		skeleton.leftFoot = limbs[2];
		skeleton.rightFoot = limbs[3];
		foreach (Limb limb in limbs) {
			torso.AddComponent<HingeJoint2D> ().connectedBody = limb.GetComponent<Rigidbody2D> ();
		}

		GameObject game = new GameObject ("Game");
		manager = game.AddComponent<FlyingBoneManager> ();
		manager.bone = bone;
		game.AddComponent<Timer> ().skeleton = skeleton;
		game.AddComponent<UIBehavior> ();
		GameObject camera = new GameObject ("Camera");
		cam = camera.AddComponent<Camera> ();
		camera.AddComponent<CameraZoomOut> ().limbs = limbs;
	}

	static GameObject Prefab (string name) {
		GameObject bone = new GameObject (name, true);
		bone.layer = 10;
		bone.AddComponent<Rigidbody2D> ();
		bone.AddComponent<HingeJoint2D> ();
		bone.AddComponent<Collider2D> ();
		bone.AddComponent<RATTLE> ();
		// bounds is a field of struct type, so this chained assignment writes into the value the
		// renderer itself holds.
		bone.AddComponent<SpriteRenderer> ().bounds.size.x = 0.56f;
		return bone;
	}

	// A hand or foot, where the first flying bones pass.
	static Limb End (string name, float x, float y) {
		GameObject end = new GameObject (name);
		end.transform.position = new Vector2 (x, y);
		end.AddComponent<Rigidbody2D> ();
		end.AddComponent<Collider2D> ().isTrigger = true;
		end.AddComponent<SpriteRenderer> ();
		Limb limb = end.AddComponent<Limb> ();
		if (name.EndsWith ("Hand")) {
			end.AddComponent<HandMovement> ();
		} else {
			end.AddComponent<FootControl> ();
		}
		return limb;
	}

	// A line is a frame count, then axis=value pairs held for those frames.
	public static void Run (TextReader input) {
		// Invariant culture makes float.TryParse accept "0.5" and the status print "0.50" whatever
		// the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Load ();
		string line;
		while (!Engine.quit && (line = input.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			Dictionary<string, float> axes = new Dictionary<string, float> ();
			// "5 Horizontal=1 Fire1=0" gives 5 frames with two axes. A bad count, a word without
			// exactly one '=', a bad number or a repeated axis ends the loop and rejects the line.
			bool read = uint.TryParse (words[0], out uint frames);
			for (int i = 1; read && i < words.Length; i++) {
				string[] pair = words[i].Split ('=');
				read = pair.Length == 2 && float.TryParse (pair[1], out float value) && axes.TryAdd (pair[0], value);
			}
			if (!read) {
				Console.WriteLine ($"'{line}' is not a frame count and axis=value pairs");
				continue;
			}
			// The whole dictionary is replaced, so any axis not named on this line reads 0. A bare
			// "100" runs 100 frames with no input.
			Input.axes = axes;
			// Checking quit here skips the rest of a line's frames once something quits, but the
			// GUI and status still print for that line.
			for (uint i = 0; i < frames && !Engine.quit; i++) {
				Engine.Frame ();
			}
			Engine.Gui ();
			Status ();
		}
	}

	static void Status () {
		string status = "";
		foreach (Limb limb in limbs) {
			Vector3 at = limb.transform.position;
			status += $"{limb.gameObject.name} {limb.numberBones} ({at.x:0.00}, {at.y:0.00})  ";
		}
		// hinged counts scene objects that hold both a RATTLE and a HingeJoint2D.
		int flying = 0, hinged = 0;
		foreach (GameObject g in Engine.scene) {
			flying += g.GetComponent<FlyingBone> () != null ? 1 : 0;
			hinged += g.GetComponent<RATTLE> () != null && g.GetComponent<HingeJoint2D> () != null ? 1 : 0;
		}
		Console.WriteLine (status + $"camera {cam.orthographicSize:0.00}  flying {flying}  destroyed {manager.bonesdestroyed}  hinged {hinged}");
	}

	static void Main () {
		Run (Console.In);
	}
}
