// A stand-in for the Unity engine, not Unity itself: only the members that src/ and the runner call,
// a plain frame loop, plain physics (no gravity, no joints, nothing pushed apart), no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	// The running scene and its frame, as the engine plays it.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject> ();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		public static string next;
		public static bool quit;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		public static void Load (string name) {
			scene = new List<GameObject> ();
			levels[name] ();
		}

		// Each script of the scene, Start called once on those that have not had it.
		static MonoBehaviour[] Scripts () {
			MonoBehaviour[] scripts = scene.SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour script in scripts) {
				if (!script.started) {
					script.started = true;
					script.Call ("Start");
				}
			}
			return scripts;
		}

		public static void Frame () {
			MonoBehaviour[] scripts = Scripts ();
			foreach (Rigidbody2D body in scene.Select (g => g.GetComponent<Rigidbody2D> ()).Where (b => b != null)) {
				// Velocity moves the body, but gravityScale is never read, so nothing falls,
				// unlike Unity, which adds gravity scaled by gravityScale.
				body.transform.position.x += body.velocity.x * Time.deltaTime;
				body.transform.position.y += body.velocity.y * Time.deltaTime;
			}
			Collider2D[] colliders = scene.SelectMany (g => g.GetComponents<Collider2D> ()).ToArray ();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			foreach (Collider2D trigger in colliders.Where (c => c.isTrigger)) {
				foreach (Collider2D other in colliders) {
					Vector2 apart = trigger.transform.position - other.transform.position;
					if (other.gameObject != trigger.gameObject && apart.magnitude < 2 * Collider2D.radius && now.Add ((trigger, other)) && !touching.Contains ((trigger, other))) {
						foreach (MonoBehaviour script in trigger.gameObject.GetComponents<MonoBehaviour> ()) {
							// Only the trigger's own scripts are told, unlike Unity, which also
							// sends OnTriggerEnter2D to the other collider's object.
							script.Call ("OnTriggerEnter2D", other);
						}
					}
				}
			}
			touching = now;
			foreach (MonoBehaviour script in scripts) {
				script.Call ("Update");
			}
			Time.time += Time.deltaTime;
			if (next != null) {
				Load (next);
				next = null;
			}
		}

		public static void Gui () {
			foreach (MonoBehaviour script in Scripts ()) {
				script.Call ("OnGUI");
			}
		}
	}

	public class Object {
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject from = original as GameObject ?? (original as Component).gameObject;
			// The copy keeps the original's name, unlike Unity, which appends "(Clone)".
			GameObject copy = new GameObject (from.name);
			copy.layer = from.layer;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Object result = copy;
			foreach (Component component in from.components) {
				// This is a shallow copy: fields that point at other components still point at the
				// original's, unlike Unity, which remaps references inside the copied object.
				Component made = (Component)component.MemberwiseClone ();
				made.gameObject = copy;
				copy.components.Add (made);
				if (component == original) {
					result = made;
				}
			}
			return (T)result;
		}

		public static void Destroy (Object obj) {
			if (obj is GameObject g) {
				// Removal happens at once, unlike Unity, which destroys the object after the
				// current Update loop.
				Engine.scene.Remove (g);
			} else if (obj is Component c) {
				c.gameObject.components.Remove (c);
			}
		}
	}

	public class GameObject : Object {
		public string name;
		public int layer;
		public Transform transform = new Transform ();
		internal List<Component> components = new List<Component> ();

		// A prefab stays outside the running scene; every other GameObject joins it.
		public GameObject (string name, bool prefab = false) {
			this.name = name;
			if (!prefab) {
				Engine.scene.Add (this);
			}
		}

		public GameObject gameObject { get { return this; } }

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public static void print (object message) {
			Console.WriteLine (message);
		}

		// Unity calls Start, Update, OnGUI and OnTriggerEnter2D by name, private or not.
		internal void Call (string method, params object[] args) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
		}
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Camera : Component {
		public float orthographicSize;
	}

	public class Rigidbody2D : Component {
		public float gravityScale = 1;
		public Vector2 velocity;

		// Mass 1: the force of one frame changes the velocity.
		public void AddForce (Vector2 force) {
			velocity.x += force.x * Time.deltaTime;
			velocity.y += force.y * Time.deltaTime;
		}
	}

	public class HingeJoint2D : Component {
		public Rigidbody2D connectedBody;
		public Vector2 connectedAnchor;
	}

	public class Collider2D : Component {
		public const float radius = 0.25f;
		public bool isTrigger;
	}

	public class SpriteRenderer : Component {
		public Bounds bounds;
	}

	public struct Bounds {
		public Vector3 size;
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }

		public static float Dot (Vector2 a, Vector2 b) {
			return a.x * b.x + a.y * b.y;
		}

		public static Vector2 operator - (Vector2 a, Vector2 b) {
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 forward = new Vector3 (0, 0, 1);

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity = new Quaternion { w = 1 };

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			float half = angle * Mathf.PI / 360;
			float sin = (float)Math.Sin (half);
			return new Quaternion { x = axis.x * sin, y = axis.y * sin, z = axis.z * sin, w = Mathf.Cos (half) };
		}
	}

	public struct Rect {
		/// <summary>
		/// The arguments are ignored, unlike Unity, where a Rect holds its position and size.
		/// </summary>
		public Rect (float x, float y, float width, float height) { }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 180 / PI;
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Log (float f) { return (float)Math.Log (f); }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Time {
		public static float time;
		/// <summary>
		/// Every frame lasts exactly 0.02 s, unlike Unity, where deltaTime varies from frame to
		/// frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis (string axisName) {
			axes.TryGetValue (axisName, out float value);
			return value;
		}
	}

	// No window: the text of a GUI control is written as lines of output.
	public static class GUI {
		public static string TextArea (Rect position, string text) {
			Console.WriteLine (text);
			return text;
		}
	}

	public static class Application {
		public static void Quit () {
			Engine.quit = true;
		}

		// The named scene is loaded afresh at the end of this frame.
		public static void LoadLevel (string name) {
			Engine.next = name;
		}
	}
}
