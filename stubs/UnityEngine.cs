// Stand-in for the Unity engine: only the members that the scripts call, and Engine, the few calls
// that a host (the example, the tests) needs to play the engine's part. No physics, no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: loads scenes through the builder and runs frames.</summary>
	public static class Engine
	{
		/// <summary>Builds a scene's objects by name, as the scene file would.</summary>
		public static Action<string> SceneBuilder;
		public static float deltaTime = 1f / 60f;
		public static readonly List<string> Output = new List<string>();
		public static bool quit;
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static int building;
		internal static int frame;
		internal static double time => frame * (double)deltaTime;
		internal static System.Random random = new System.Random(0);
		static string pending;

		public static void Print(string line)
		{
			Output.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>Forgets every object, preference, key and log line, as a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in all.ToList()) Object.Destroy(go);
			prefs.Clear(); keys.Clear(); routines.Clear(); Output.Clear();
			frame = 0; pending = null; quit = false; random = new System.Random(0);
			NGUITools.soundVolume = 1;
		}

		/// <summary>Replaces the scene at once; DontDestroyOnLoad objects stay.</summary>
		public static void Load(string scene)
		{
			Print("load " + scene);
			foreach (GameObject go in all.ToList()) if (!go.destroyed && !go.Root.persistent) Object.Destroy(go);
			int first = all.Count;
			building++;
			SceneBuilder(scene);
			building--;
			foreach (GameObject go in all.Skip(first).ToList()) Wake(go);
		}

		/// <summary>Holds the key down for the next frame.</summary>
		public static void Press(KeyCode key) { keys.Add(key); }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / deltaTime - 1e-4); i > 0 && !quit; i--) Frame();
		}

		public static void Frame()
		{
			frame++;
			foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Live()) if (b.started && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && r.frame < frame && time >= r.wake - 1e-5) r.Step();
			keys.Clear();
			if (pending != null) { string scene = pending; pending = null; Load(scene); }
		}

		/// <summary>Any live object by name, active or not.</summary>
		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.name == name); }

		internal static void LoadLater(string scene) { pending = scene; }

		/// <summary>An object kept out of the scene, as a prefab: never updated, only copied.</summary>
		public static GameObject Asset(string name)
		{
			GameObject go = new GameObject(name);
			all.Remove(go);
			return go;
		}

		static List<MonoBehaviour> Live()
		{
			return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		internal static void Wake(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
				if (go.destroyed) return;
				if (b.enabled && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
			}
		}

		internal static void Sleep(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
			{
				routines.RemoveAll(r => r.owner == b);
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
			}
		}

		internal static object Call(object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) return null;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator it;
		public double wake;
		public int frame;

		public void Step()
		{
			if (!it.MoveNext()) { Engine.routines.Remove(this); return; }
			frame = Engine.frame;
			wake = Engine.time + (it.Current is WaitForSeconds w ? w.seconds : 0);
		}
	}

	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Only a GameObject can be copied here, because the cast throws for a component; Unity's
		/// Instantiate also accepts a component and clones its whole object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			Engine.building++;
			GameObject copy = source.Copy(null, source.name + "(Clone)");
			Engine.building--;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in copy.Tree()) Engine.Wake(go);
			return copy;
		}

		/// <summary>
		/// Destruction happens at once, with OnDisable and OnDestroy run inside this call, and
		/// anything that is not a GameObject is ignored. Unity waits until the end of the frame and
		/// can also destroy a single component.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null || go.destroyed) return;
			foreach (GameObject g in go.Tree().Reverse())
			{
				if (g.activeInHierarchy) Engine.Sleep(g);
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) if (b.awoken) Engine.Call(b, "OnDestroy");
				g.destroyed = true;
				Engine.all.Remove(g);
			}
			go.transform.parent = null;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			(o as GameObject ?? ((Component)o).gameObject).persistent = true;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool persistent;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.all.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Collider collider => GetComponent<Collider>();
		internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
		}

		public void SetActive(bool value)
		{
			if (destroyed || self == value) return;
			List<GameObject> before = Tree().Where(g => g.activeInHierarchy).ToList();
			self = value;
			if (Engine.building > 0) return;
			foreach (GameObject g in value ? Tree().Where(g => g.activeInHierarchy) : before) if (value) Engine.Wake(g); else Engine.Sleep(g);
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (Engine.building == 0 && Engine.all.Contains(this)) Engine.Wake(this);
		}

		/// <summary>Calls the method on every component that has it, private ones too.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no component has is passed over silently, whereas Unity's default logs
			// a missing-receiver error. Methods are matched only by name and argument count.
			foreach (Component c in components.ToList()) Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
		}

		public static GameObject Find(string name)
		{
			return Engine.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal GameObject Copy(Transform parent, string copyName)
		{
			GameObject copy = new GameObject(copyName) { self = self };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			foreach (Component c in components.Where(c => !(c is Transform))) copy.Attach(c.Clone());
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform, child.gameObject.name);
			return copy;
		}
	}

	public class Component : Object
	{
		GameObject owner;

		/// <summary>As in the engine, the object of a destroyed component can't be reached.</summary>
		public GameObject gameObject
		{
			get => owner.destroyed ? throw new MissingReferenceException("The object of " + GetType().Name + " has been destroyed.") : owner;
			internal set => owner = value;
		}
		public Transform transform => gameObject.transform;
		public Collider collider => gameObject.collider;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		internal override Component Clone()
		{
			MonoBehaviour b = (MonoBehaviour)base.Clone();
			b.awoken = b.onEnabled = b.started = false;
			return b;
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { owner = this, it = routine };
			Engine.routines.Add(r);
			r.Step();
		}

		public void StartCoroutine(string methodName) { Engine.Call(this, methodName); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// World position is just the parents' local positions added up. Unlike in Unity,
			// parent rotation and scale play no part.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform FindChild(string childName)
		{
			return children.FirstOrDefault(c => c.gameObject.name == childName);
		}

		/// <summary>
		/// Moves along world axes, whereas Unity's Translate defaults to the object's own axes.
		/// </summary>
		public void Translate(Vector3 translation) { position = position + translation; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	/// <summary>Moves its object and stands it on a floor at y = 0.</summary>
	public class CharacterController : Collider
	{
		public bool isGrounded;

		public void Move(Vector3 motion)
		{
			// Nothing collides here: only the floor at y = 0 stops the move, and isGrounded comes
			// from that floor alone. Unity's controller collides with the scene's colliders.
			Vector3 next = transform.position + motion;
			isGrounded = next.y <= 0;
			if (isGrounded) next.y = 0;
			transform.position = next;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Engine.Print("play " + name + (mute ? " (muted)" : ""));
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;

		public void Stop() { isPlaying = false; }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		/// <summary>
		/// Draws come from Engine.random, which is seeded with 0 and reseeded by Reset, so they
		/// repeat from run to run, unlike Unity's.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)Engine.random.NextDouble() * (max - min); }

		/// <summary>The int range leaves out max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : Engine.random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime => Engine.deltaTime;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory in Engine.prefs, and Engine.Reset clears them; Unity keeps
		/// PlayerPrefs across runs.
		/// </summary>
		public static int GetInt(string key) { return Engine.prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
		public static string GetString(string key) { return Engine.prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { Engine.prefs[key] = value; }
	}

	public static class Application
	{
		/// <summary>The scene is replaced at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.LoadLater(name); }

		public static void OpenURL(string url) { Engine.Print("open " + url); }

		public static void Quit()
		{
			foreach (MonoBehaviour b in Engine.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>())) Engine.Call(b, "OnApplicationQuit");
			Engine.Print("quit");
			Engine.quit = true;
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class Debug
	{
		/// <summary>
		/// A null message throws here, where Unity logs it as Null.
		/// </summary>
		public static void Log(object message) { Engine.Print(message.ToString()); }
	}
}
