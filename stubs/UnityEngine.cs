// Stand-in for the Unity engine (UnityEngine): a plain replacement that lets the game's scripts run here.
// Only the members the scripts and the host call; objects, components, messages and coroutines
// follow the engine's rules, while rendering, physics and sound are not simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, Object does not override ==, so a destroyed object still compares unequal to
	/// null; here destruction shows only through activeInHierarchy.
	/// </summary>
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public HideFlags hideFlags;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		/// <summary>
		/// Destroys a GameObject at once, not at the end of the frame as Unity does, and ignores a
		/// Component, which Unity would remove.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) go.Kill();
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.keep = true;
		}
	}

	public enum HideFlags { None, HideInHierarchy }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool self = true;

		public GameObject(string name = "GameObject", params Type[] types)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.roots.Add(this);
			foreach (Type t in types) AddComponent(t);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Engine.Sync(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && !Engine.loading) m.Sync();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Engine.Tree(this, true).SelectMany(g => g.components.OfType<T>()).ToArray(); }
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
				found |= m.Call(methodName, value);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			return Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal void Kill()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			destroyed = true;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>())
			{
				m.Sync();
				if (m.awoken) m.Call("OnDestroy");
			}
			Engine.roots.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// A world position only: children do not move with their parent here, while Unity's
		/// Transform keeps local and world positions in step.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// The same value as eulerAngles, since no parent-relative rotation is kept; in Unity the
		/// two differ under a rotated parent.
		/// </summary>
		public Vector3 localEulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform parent { get { return parentTransform; } }

		public void SetParent(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this); else Engine.roots.Remove(gameObject);
			parentTransform = p;
			if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
			Engine.Sync(gameObject);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; MonoBehaviour m = this as MonoBehaviour; if (m != null) m.Sync(); } }
	}

	public class Coroutine
	{
		internal IEnumerator body;
		internal MonoBehaviour owner;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { body = routine, owner = this };
			routines.Add(c);
			Engine.Step(c);
			return c;
		}

		// Awake on first activation, then OnEnable/OnDisable as the script becomes live or not.
		internal void Sync()
		{
			bool on = enabled && gameObject.activeInHierarchy;
			if (on && !awoken)
			{
				awoken = true;
				Call("Awake");
				on = enabled && gameObject.activeInHierarchy;
			}
			if (on == live) return;
			live = on;
			if (on)
			{
				Engine.scripts.Add(this);
				Call("OnEnable");
				if (!started) Engine.starts.Add(this);
			}
			else
			{
				Engine.scripts.Remove(this);
				Call("OnDisable");
				if (!gameObject.activeInHierarchy) { foreach (Coroutine c in routines) c.done = true; routines.Clear(); }
			}
		}

		internal bool Has(string name) { return Find(name).Length > 0; }

		MethodInfo[] Find(string name)
		{
			MethodInfo[] found;
			if (!methods.TryGetValue((GetType(), name), out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(mi => mi.Name == name));
				methods[(GetType(), name)] = found = list.ToArray();
			}
			return found;
		}

		// Calls a message by name, as the engine does; an exception is printed and the caller goes on.
		internal bool Call(string name, object arg = null)
		{
			MethodInfo[] found = Find(name);
			if (found.Length == 0) return false;
			MethodInfo mi = found.FirstOrDefault(f => f.GetParameters().Length == (arg == null ? 0 : 1)) ?? found[0];
			ParameterInfo[] ps = mi.GetParameters();
			try
			{
				object[] args = ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) };
				object result = mi.Invoke(this, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString());
			}
			return true;
		}
	}

	// The host's part of the engine: scene registry, frame loop and input.
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		internal static bool loading;
		internal static int frame;
		internal static float time;
		internal static string pendingName;
		internal static int pendingIndex = -1;
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		public static readonly List<string> gui = new List<string>();
		public static float step = 0.02f;

		public static void Register(string name, Action build) { scenes.Add((name, build)); }

		public static IEnumerable<GameObject> All() { return roots.ToArray().SelectMany(r => Tree(r, false)); }

		public static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				if (!activeOnly || child.gameObject.activeSelf)
					foreach (GameObject g in Tree(child.gameObject, activeOnly)) yield return g;
		}

		internal static void Sync(GameObject go)
		{
			if (loading) return;
			foreach (GameObject g in Tree(go, false))
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) m.Sync();
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (c.done || !c.body.MoveNext()) { c.done = true; c.owner.routines.Remove(c); return; }
			}
			catch (Exception e)
			{
				c.done = true;
				c.owner.routines.Remove(c);
				Debug.LogError(e.ToString());
				return;
			}
			WaitForSeconds w = c.body.Current as WaitForSeconds;
			c.until = time + (w == null ? 0 : w.seconds);
			c.frame = frame;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour m in scripts.ToArray())
				if (m.live) m.Call(message);
		}

		// One frame: pending Start, Update, coroutines, LateUpdate, OnGUI, then a pending scene load.
		public static void Frame()
		{
			frame++;
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			while (starts.Count > 0)
			{
				MonoBehaviour[] now = starts.ToArray();
				starts.Clear();
				foreach (MonoBehaviour m in now)
					if (m.live && !m.started) { m.started = true; m.Call("Start"); }
			}
			Each("Update");
			foreach (MonoBehaviour m in scripts.ToArray())
				foreach (Coroutine c in m.routines.ToArray())
					if (!c.done && c.frame < frame && time + 0.0001f >= c.until) Step(c);
			Each("LateUpdate");
			gui.Clear();
			Each("OnGUI");
			Input.down.Clear();
			if (pendingName != null || pendingIndex >= 0) Load();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / step); i++) Frame();
		}

		public static void Press(KeyCode key)
		{
			Input.down.Add(key);
			Input.held.Add(key);
			Frame();
			Input.held.Remove(key);
		}

		public static void Hold(KeyCode key, float seconds)
		{
			Input.held.Add(key);
			Run(seconds);
			Input.held.Remove(key);
		}

		// OTHER's collider meets OBJECT's: OnTriggerEnter where OBJECT's collider is a trigger, else OnCollisionEnter.
		public static void Touch(GameObject obj, GameObject other)
		{
			// Unlike Unity, the message reaches obj alone, never other, and only obj's isTrigger
			// is checked; Unity sends trigger messages to both sides when either collider is a
			// trigger.
			Collider a = obj.GetComponent<Collider>(), b = other.GetComponent<Collider>();
			if (a == null || b == null || !a.enabled || !b.enabled || !obj.activeInHierarchy || !other.activeInHierarchy) return;
			foreach (MonoBehaviour m in obj.components.OfType<MonoBehaviour>().ToArray())
				if (a.isTrigger) m.Call("OnTriggerEnter", b);
				else m.Call("OnCollisionEnter", new Collision { collider = b, gameObject = other });
		}

		public static Dictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

		// Clears every object, key, flag and pending load: a fresh start for the tests.
		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) g.Kill();
			scripts.Clear();
			starts.Clear();
			PlayerPrefs.DeleteAll();
			Input.down.Clear();
			Input.held.Clear();
			Time.timeScale = 1;
			pendingName = null;
			pendingIndex = -1;
			time = 0;
		}

		static void Load()
		{
			int index = pendingName != null ? scenes.FindIndex(s => s.name == pendingName) : pendingIndex;
			pendingName = null;
			pendingIndex = -1;
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene couldn't be loaded"); return; }
			foreach (GameObject g in roots.ToArray()) if (!g.keep) g.Kill();
			SceneManagement.SceneManager.active = new SceneManagement.Scene { name = scenes[index].name, buildIndex = index };
			loading = true;
			try { scenes[index].build(); }
			finally { loading = false; }
			foreach (GameObject g in roots.ToArray()) Sync(g);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public enum KeyCode { None, Escape, UpArrow, RightArrow, LeftArrow }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(string name) { return held.Any(k => k.ToString().Replace("Arrow", "").ToLower() == name); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, until DeleteAll or the process ends, while Unity's PlayerPrefs are
		/// written to disk.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		/// <summary>
		/// Only logs the link; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	/// <summary>
	/// Both methods only log; nothing vibrates or plays as on a device.
	/// </summary>
	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Device vibrates"); }
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode) { Debug.Log("Device plays movie " + path + " (" + mode + ")"); }
	}

	public static class QualitySettings
	{
		static int level;
		public static int vSyncCount, antiAliasing;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Resources
	{
		/// <summary>
		/// Does nothing here; Unity unloads unreferenced assets and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed writable values, unlike Unity's read-only size of the real display.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class GUI
	{
		/// <summary>
		/// Nothing is drawn: each call appends a line to Engine.gui, which Engine.Frame clears
		/// before OnGUI, so tests read what the last frame showed.
		/// </summary>
		public static void Box(Rect position, string text) { Engine.gui.Add("Box " + position + " " + text); }
		public static void Label(Rect position, string text) { Engine.gui.Add("Label " + position + " " + text); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this / m : this; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Only the Euler angles as set, with no x, y, z, w; they are not wrapped into 0 to 360 as
		/// Unity's eulerAngles are, so -90 stays -90.
		/// </summary>
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static bool operator ==(Color x, Color y) { return x.Equals(y); }
		public static bool operator !=(Color x, Color y) { return !x.Equals(y); }
		public override bool Equals(object o) { return o is Color && ((Color)o).r == r && ((Color)o).g == g && ((Color)o).b == b && ((Color)o).a == a; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		/// <summary>
		/// Sets the flag only: no sound plays, and isPlaying never turns false by itself as it does
		/// in Unity when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour { }

	public class Animation : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// Always returns true; Unity returns false when there is no animation to play, and its
		/// isPlaying ends with the clip.
		/// </summary>
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }
	public class MeshRenderer : Behaviour { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		// Pushes the body away from the centre, less with distance; no simulation beyond that.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			// upwardsModifier is ignored and mass plays no part; a force of 10 at half the radius
			// gives falloff 0.5 and adds 5 to velocity in the direction away from the centre.
			Vector3 away = transform.position - explosionPosition;
			float falloff = 1 - Math.Min(1, away.magnitude / explosionRadius);
			velocity = velocity + away.normalized * (explosionForce * falloff);
		}
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			// Tests each object's position, not its collider's shape, and returns disabled
			// colliders too, which Unity's query leaves out.
			return Engine.All().Where(g => g.activeInHierarchy && Vector3.Distance(g.transform.position, position) <= radius)
				.SelectMany(g => g.components.OfType<Collider>()).ToArray();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		internal static Scene active;
		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string sceneName) { Engine.pendingName = sceneName; }
		public static void LoadScene(int sceneBuildIndex) { Engine.pendingIndex = sceneBuildIndex; }
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) { listeners.Add(call); }
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public void SetNativeSize() { }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour
	{
		float current;
		public Events.UnityEvent onValueChanged = new Events.UnityEvent();
		/// <summary>
		/// Not clamped to a range, unlike Unity's Slider, which keeps value between minValue and
		/// maxValue.
		/// </summary>
		public float value { get { return current; } set { if (current == value) return; current = value; onValueChanged.Invoke(); } }
	}
}
