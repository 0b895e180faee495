// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members that src/ calls,
// and in Engine the Unity player's own part (the build's scene list, the frames, Invoke, LoadLevel)
// that the host in example/ drives. It has no physics, rendering or sound.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null counts as false here; Unity also treats destroyed objects as false.
		/// </summary>
		public static implicit operator bool (Object o)
		{
			return o != null;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ()).ToArray ();
		}

		public static Object Instantiate (Object original)
		{
			// Makes an empty GameObject named after the original plus (Clone), copying no
			// components, children or position, unlike Unity, which clones the original.
			return new GameObject (original.name + "(Clone)");
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Engine.Invocation { target = this, method = methodName, time = time });
		}

		public static void print (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; }
		readonly List<Component> components = new List<Component> ();

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			foreach (Type type in components) AddComponent (type);
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			// Only the flag changes here. Unity runs OnEnable or OnDisable at once, and Awake on a
			// first activation. Here a newly shown script is awoken and started at the next frame
			// and never gets OnEnable or OnDisable.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return GetComponents<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		// How physics triggers and animation events reach a script, private methods too.
		public void SendMessage (string methodName, object value = null)
		{
			// A method that no script has is silently ignored here, while Unity's SendMessage logs
			// an error when nothing receives it.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) Engine.Call (b, methodName, value);
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Transform : Component {
		public Vector3 position, localEulerAngles;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return parentTransform; }
			// A new parent does not take the child off its old parent's list, and a null parent
			// throws, whereas Unity moves the child and lets null detach it.
			set { parentTransform = value; value.children.Add (this); }
		}
		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		// Finds inactive children too, as Unity's does.
		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public void LookAt (Transform target)
		{
			rotation = Quaternion.LookRotation (target.position - position);
		}
	}

	public struct Vector3 {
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

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	// System.Numerics does the math: its yaw, pitch and roll turn about y, x and z in Unity's order.
	public struct Quaternion {
		System.Numerics.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = System.Numerics.Quaternion.Identity }; } }

		public static Quaternion LookRotation (Vector3 forward)
		{
			double length = Math.Sqrt (forward.x * forward.x + forward.y * forward.y + forward.z * forward.z);
			return new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll ((float)Math.Atan2 (forward.x, forward.z), (float)-Math.Asin (forward.y / length), 0) };
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			return new Quaternion { q = System.Numerics.Quaternion.Slerp (a.q, b.q, Math.Clamp (t, 0, 1)) };
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", q.X, q.Y, q.Z, q.W);
		}
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	public static class PlayerPrefs {
		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return Engine.prefs.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Engine.prefs [key] = value;
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;

		public static void LoadLevel (int index)
		{
			Engine.levelToLoad = index;
		}

		// Build settings compare scene names without case.
		public static void LoadLevel (string name)
		{
			int index = Engine.scenes.FindIndex (s => string.Equals (s, name, StringComparison.OrdinalIgnoreCase));
			if (index < 0) Console.WriteLine ("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else LoadLevel (index);
		}
	}

	public static class Resources {
		public static Object Load (string path)
		{
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".prefab")) ? new Object { name = path } : null;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic, freezeRotation;
	}

	public class Collider : Component {
	}

	public class Animator : Behaviour {
		readonly HashSet<string> trueBools = new HashSet<string> ();

		public void SetBool (string name, bool value)
		{
			if (value) trueBools.Add (name);
			else trueBools.Remove (name);
		}

		public bool GetBool (string name)
		{
			return trueBools.Contains (name);
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	// The Unity player's part: the build's scenes, the live scene, PlayerPrefs' store, the frame loop.
	public static class Engine {
		public class Invocation {
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		public static List<string> scenes = new List<string> ();
		public static Action<int> build;
		public static List<GameObject> objects = new List<GameObject> ();
		public static Dictionary<string, int> prefs = new Dictionary<string, int> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static int levelToLoad = -1;

		// One frame of dt seconds, then the last load asked for in it. True when a scene was loaded.
		public static bool Frame (float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			foreach (MonoBehaviour b in Live (false)) if (!b.awoken) { b.awoken = true; Call (b, "Awake", null); }
			foreach (MonoBehaviour b in Live (true)) if (!b.started) { b.started = true; Call (b, "Start", null); }
			foreach (MonoBehaviour b in Live (true)) if (b.started) Call (b, "Update", null);
			foreach (Invocation i in invokes.ToArray ()) if ((i.time -= Time.deltaTime) <= 0 && invokes.Remove (i)) Call (i.target, i.method, null);
			foreach (MonoBehaviour b in Live (true)) if (b.started) Call (b, "LateUpdate", null);
			if (levelToLoad < 0) return false;
			objects.Clear ();
			invokes.Clear ();
			Application.loadedLevel = levelToLoad;
			Application.loadedLevelName = scenes [levelToLoad];
			levelToLoad = -1;
			Console.WriteLine ("Scene " + Application.loadedLevelName);
			build (Application.loadedLevel);
			return true;
		}

		static IEnumerable<MonoBehaviour> Live (bool enabledOnly)
		{
			foreach (MonoBehaviour b in objects.ToArray ().SelectMany (g => g.GetComponents<MonoBehaviour> ()))
				if (b.gameObject.activeInHierarchy && (b.enabled || !enabledOnly)) yield return b;
		}

		// Unity finds these methods by name, private ones too, and logs what a script throws.
		internal static void Call (MonoBehaviour b, string name, object value)
		{
			MethodInfo m = b.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			try {
				if (m != null) m.Invoke (b, m.GetParameters ().Length == 0 ? null : new [] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public float fillAmount = 1;
	}

	public class Text : Behaviour {
		public string text = "";
	}
}
