// Stands in for the Unity engine: only the members that the game's scripts call, and the engine's frame that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public override string ToString () { return name; }
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		/// <summary>
		/// Only sets the flag, while Unity also disables the object's scripts and calls their
		/// OnDisable or OnEnable.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components)
				if (component is T)
					return (T) component;
			return null;
		}

		// Only an object that is active, as are all its parents, is found
		public static GameObject Find (string name) {
			return all.Find (o => o.name == name && o.activeInHierarchy);
		}

		bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }

		// Calls the named method, private ones too, on each script of this object that has one
		public void SendMessage (string methodName) {
			// An object with no such method is passed over silently, while Unity by default logs
			// an error when no script receives the message.
			foreach (Component component in gameObject.components.ToArray ()) {
				MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				if (method != null)
					method.Invoke (component, null);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) { Engine.Resume (routine); }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);
		public Transform parent { get; private set; }
		List<Transform> children = new List<Transform> ();

		public void SetParent (Transform parent) {
			// The transform stays in an old parent's children and a null parent throws, while
			// Unity's SetParent detaches it from the old parent and takes null to unparent.
			this.parent = parent;
			parent.children.Add (this);
		}

		public Transform GetChild (int index) { return children [index]; }

		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator * (Vector3 v, float d) { return new Vector3 (v.x * d, v.y * d, v.z * d); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }

		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	// A rotation; Euler angles are in degrees, turned about Z, then X, then Y
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion Euler (Vector3 euler) {
			double hx = euler.x * Math.PI / 360, hy = euler.y * Math.PI / 360, hz = euler.z * Math.PI / 360;
			double cx = Math.Cos (hx), sx = Math.Sin (hx), cy = Math.Cos (hy), sy = Math.Sin (hy), cz = Math.Cos (hz), sz = Math.Sin (hz);
			return new Quaternion ((float) (cy * sx * cz + sy * cx * sz), (float) (sy * cx * cz - cy * sx * sz),
				(float) (cy * cx * sz - sy * sx * cz), (float) (cy * cx * cz + sy * sx * sz));
		}

		public Vector3 eulerAngles {
			get {
				double sinX = Math.Clamp (2 * (x * w - y * z), -1, 1);
				return new Vector3 (Degrees (Math.Asin (sinX)), Degrees (Math.Atan2 (2 * (x * z + y * w), 1 - 2 * (x * x + y * y))),
					Degrees (Math.Atan2 (2 * (x * y + z * w), 1 - 2 * (x * x + z * z))));
			}
		}

		static float Degrees (double radians) { return (float) ((radians * 180 / Math.PI + 360) % 360); }

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 axis = new Vector3 (q.x, q.y, q.z), t = Cross (axis, v) * 2;
			return v + t * q.w + Cross (axis, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	}

	public class Animator : Behaviour {
		// The state last played
		public string state { get; private set; }

		public void Play (string stateName) { state = stateName; }
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
	}

	public class CharacterController : Collider {
	}

	public class Texture : Object {
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { T }

	public static class Input {
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }

		// The start's keyboard: the key is down in the next frame only
		public static void Press (KeyCode key) { pressed.Add (key); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for the run, while Unity keeps them on disk between sessions.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) { return ints.GetValueOrDefault (key); }
		public static void SetInt (string key, int value) { ints [key] = value; }
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message); }
	}

	// The engine's loop: its clock, the keys of a frame and the coroutines that wait
	public static class Engine {
		static List<KeyValuePair<float, IEnumerator>> waiting = new List<KeyValuePair<float, IEnumerator>> ();

		// Runs the routine up to its next yield, then keeps it until its wait is over
		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				waiting.Add (new KeyValuePair<float, IEnumerator> (Time.time + (wait == null ? 0 : wait.seconds), routine));
			}
		}

		public static void Frame (float deltaTime) {
			Input.down = Input.pressed;
			Input.pressed = new HashSet<KeyCode> ();
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<KeyValuePair<float, IEnumerator>> due = waiting.FindAll (w => w.Key <= Time.time);
			waiting.RemoveAll (due.Contains);
			foreach (KeyValuePair<float, IEnumerator> w in due)
				Resume (w.Value);
		}

		internal static void Clear () {
			GameObject.all.Clear ();
			waiting.Clear ();
			Input.pressed.Clear ();
			Time.time = 0;
		}
	}
}

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public float fillAmount;
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
	}

	public class Text : MonoBehaviour {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// Drops every object and waiting coroutine of the level before and starts the clock afresh
		public static void LoadScene (string sceneName) { Engine.Clear (); }
	}
}
