// Stand-in for the Unity engine: only the members that the game's scripts call, plus the engine's own part
// (objects, components, frames, timers, coroutines, input, saved prefs, screen rects) that the player (player/) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The engine's side that the host program drives: the scenes it knows, the objects alive, and the frames.
	public static class Engine
	{
		public const float step = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly List<GameObject> kept = new List<GameObject> ();
		public static string scene = "";
		public static bool quit;
		internal static bool loading;
		internal static string next;
		internal static KeyCode? key;
		internal static Vector3? click;
		internal static Vector3 mouse;
		static readonly List<(float at, MonoBehaviour owner, Action run)> timers = new List<(float, MonoBehaviour, Action)> ();

		public static void Load (string name)
		{
			if (!scenes.TryGetValue (name, out Action build)) {
				Console.WriteLine ("Scene '" + name + "' is not in this build");
				return;
			}
			foreach (GameObject o in objects.Where (o => !kept.Contains (o)).ToArray ()) {
				o.SetActive (false);
				objects.Remove (o);
			}
			timers.RemoveAll (t => t.owner != null && !objects.Contains (t.owner.gameObject));
			int first = objects.Count;
			scene = name;
			loading = true;
			build ();
			loading = false;
			foreach (GameObject o in objects.Skip (first).Where (o => o.transform.parent == null && o.activeSelf).ToArray ())
				o.Activate (true);
		}

		// One frame at the fixed step: Start, then Update of the live behaviours, then the Invokes and coroutines due.
		public static void Frame (KeyCode? pressed = null, Vector3? at = null)
		{
			key = pressed;
			click = at;
			mouse = at ?? mouse;
			// The step is always 0.02 seconds times timeScale, unlike Unity, where deltaTime is
			// the real time the last frame took.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live ().Where (b => !b.started)) {
				b.started = true;
				b.Send ("Start");
			}
			foreach (MonoBehaviour b in Live ())
				if (b.enabled && b.gameObject.activeInHierarchy)
					b.Send ("Update");
			foreach (var t in timers.Where (t => t.at <= Time.time + 0.0001f).OrderBy (t => t.at).ToArray ()) {
				timers.Remove (t);
				if (t.owner == null || objects.Contains (t.owner.gameObject))
					t.run ();
			}
			key = null;
			click = null;
			if (next != null) {
				string name = next;
				next = null;
				Load (name);
			}
		}

		static MonoBehaviour[] Live ()
		{
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<MonoBehaviour> ().Where (b => b.enabled).ToArray ();
		}

		internal static void After (float seconds, MonoBehaviour owner, Action run)
		{
			timers.Add ((Time.time + seconds, owner, run));
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext ())
				After (routine.Current is WaitForSeconds w ? w.seconds : 0, owner, () => Resume (owner, routine));
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// This is only a null check, unlike Unity, which also reads a destroyed object as false.
		/// </summary>
		public static implicit operator bool (Object o)
		{
			return o != null;
		}
	}

	public class GameObject : Object
	{
		public readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public bool activeSelf = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool active { get { return activeSelf; } set { SetActive (value); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault (type.IsInstanceOfType);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			if (!Engine.loading && activeInHierarchy)
				c.Switch (true);
			return c;
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!Engine.loading && was != activeInHierarchy)
				Activate (value);
		}

		internal void Activate (bool on)
		{
			foreach (Component c in components.ToArray ())
				c.Switch (on);
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf)
					child.gameObject.Activate (on);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal void Switch (bool on)
		{
			if (on && !awoken) {
				awoken = true;
				Send ("Awake");
			}
			if (this is Behaviour b && b.enabled)
				Send (on ? "OnEnable" : "OnDisable");
		}

		internal MethodInfo Method (string name)
		{
			return GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		// Calls a script's message by name, as the engine does; an exception is printed and the frame goes on.
		internal void Send (string message)
		{
			try {
				Method (message)?.Invoke (this, null);
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled {
			get { return on; }
			set {
				if (on == value)
					return;
				on = value;
				if (awoken && !Engine.loading && gameObject.activeInHierarchy)
					Send (value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print (object message)
		{
			Console.WriteLine (message);
		}

		public void Invoke (string methodName, float time)
		{
			if (Method (methodName) == null)
				Console.WriteLine ("Trying to Invoke method: " + GetType ().Name + "." + methodName + " couldn't be called.");
			else
				Engine.After (time, this, () => Send (methodName));
		}

		public void StartCoroutine (string methodName)
		{
			MethodInfo m = Method (methodName);
			if (m == null)
				Console.WriteLine ("Coroutine '" + methodName + "' couldn't be started!");
			else
				Engine.Resume (this, (IEnumerator)m.Invoke (this, null));
		}
	}

	// A child's position is its parent's plus its own local offset.
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform> ();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		/// <summary>
		/// Here the old parent keeps this child in its list, the local offset stays as it was, and
		/// a null parent throws. Unity instead drops the child from its old parent, keeps the world
		/// position by default, and unparents on null.
		/// </summary>
		public void SetParent (Transform p)
		{
			parent = p;
			p.children.Add (this);
		}

		/// <summary>
		/// Unity also applies the parents' rotation and scale to the position, and here both are
		/// ignored.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// Unity's order: z, then x, then y.
		public Quaternion rotation {
			get {
				double r = Math.PI / 360, cx = Math.Cos (eulerAngles.x * r), sx = Math.Sin (eulerAngles.x * r);
				double cy = Math.Cos (eulerAngles.y * r), sy = Math.Sin (eulerAngles.y * r), cz = Math.Cos (eulerAngles.z * r), sz = Math.Sin (eulerAngles.z * r);
				return new Quaternion { x = (float)(cy * sx * cz + sy * cx * sz), y = (float)(sy * cx * cz - cy * sx * sz), z = (float)(cy * cx * sz - sy * sx * cz), w = (float)(cy * cx * cz + sy * sx * sz) };
			}
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			double deg = 180 / Math.PI;
			eulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * deg), (float)(Math.Atan2 (d.x, d.z) * deg), 0);
		}

		// Inactive objects are left out, as the engine does by default.
		public T[] GetComponentsInChildren<T> ()
		{
			if (!gameObject.activeInHierarchy)
				return new T[0];
			return gameObject.components.OfType<T> ().Concat (children.SelectMany (c => c.GetComponentsInChildren<T> ())).ToArray ();
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}

	// The screen rect is the object's viewport position times the screen size, plus the pixel inset.
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);

		public Rect GetScreenRect ()
		{
			Vector3 p = transform.position;
			return new Rect (p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest (Vector3 screenPosition)
		{
			return GetScreenRect ().Contains (screenPosition);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>
		/// No sound is played, and isPlaying never turns back to false, unlike Unity, where it
		/// turns false when the clip ends.
		/// </summary>
		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString ()
		{
			return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")";
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mouse; } }

		public static bool GetKeyDown (KeyCode key)
		{
			return Engine.key == key;
		}

		/// <summary>
		/// Only button 0 can ever read as down here, unlike Unity, which also reports buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && Engine.click != null;
		}
	}

	public static class Time
	{
		public static float timeScale = 1, time, deltaTime;
	}

	// Ints and strings saved by key; a missing key, or one of the other kind, reads as 0 or "".
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept only in memory and are lost when the program ends, unlike Unity, which
		/// writes them to disk.
		/// </summary>
		public static readonly SortedDictionary<string, object> saved = new SortedDictionary<string, object> ();

		public static int GetInt (string key)
		{
			return saved.TryGetValue (key, out object v) && v is int i ? i : 0;
		}

		public static string GetString (string key)
		{
			return saved.TryGetValue (key, out object v) && v is string s ? s : "";
		}

		public static void SetInt (string key, int value)
		{
			saved [key] = value;
		}

		public static void SetString (string key, string value)
		{
			saved [key] = value;
		}

		public static bool HasKey (string key)
		{
			return saved.ContainsKey (key);
		}

		public static void DeleteKey (string key)
		{
			saved.Remove (key);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.scene; } }

		// The scene loads at the end of the frame.
		public static void LoadLevel (string name)
		{
			Console.WriteLine ("LoadLevel " + name);
			Engine.next = name;
		}

		/// <summary>
		/// This only prints the address, while Unity opens it.
		/// </summary>
		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit ()
		{
			Console.WriteLine ("Quit");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class WWW
	{
		public static string EscapeURL (string s)
		{
			return System.Net.WebUtility.UrlEncode (s);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}
