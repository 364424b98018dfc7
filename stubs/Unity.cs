// Stand-in for the Unity 4 engine (UnityEngine.dll), which can't run here: only the members that the
// game's scripts and the example host call, and a plain frame loop that the host drives through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	//Keeps the euler angles it was made from.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public enum KeyCode { Escape, Home }

	public enum ForceMode { Impulse }

	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone((GameObject) original, position, rotation); }
		public static void Destroy (Object obj) { Destroy(obj, 0); }
		//The object leaves the scene at the end of the frame in which that much game time has passed.
		public static void Destroy (Object obj, float t)
		{
			GameObject go = obj as GameObject;
			if (go != null)
				go.destroyAt = Math.Min(go.destroyAt, Time.time + t);
		}
		public static void DontDestroyOnLoad (Object target) { ((GameObject) target).kept = true; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool live, kept;
		internal float destroyAt = float.PositiveInfinity;

		public GameObject (string name) : this(name, true) { }
		internal GameObject (string name, bool live)
		{
			this.name = name;
			transform = (Transform) AddComponent(typeof(Transform));
			if (live)
				Engine.Add(this);
		}

		public static GameObject Find (string name) { return Engine.Objects.Find(o => o.name == name); }
		public bool CompareTag (string tag) { return this.tag == tag; }
		public Component GetComponent (Type type) { return components.Find(type.IsInstanceOfType); }
		public Component AddComponent (Type type)
		{
			Component c = (Component) Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (live)
				Engine.Send(c, "Awake");
			return c;
		}
		public Rigidbody rigidbody { get { return (Rigidbody) GetComponent(typeof(Rigidbody)); } }
		public AudioSource audio { get { return (AudioSource) GetComponent(typeof(AudioSource)); } }
		public Animation animation { get { return (Animation) GetComponent(typeof(Animation)); } }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public ParticleSystem particleSystem { get { return (ParticleSystem) gameObject.GetComponent(typeof(ParticleSystem)); } }
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (IEnumerator routine) { Engine.Resume(this, routine); }
		public static void print (object message) { Console.WriteLine(message); }
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
	}

	//Mass 1: a force as an impulse adds to the velocity.
	public class Rigidbody : Component {
		public float drag;
		public Vector3 velocity;
		public void AddForce (Vector3 force, ForceMode mode) { velocity = velocity + force; }
	}

	//Prints what it plays, so that a run shows the sound.
	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public void Play () { Console.WriteLine("play " + clip.name); }
		public void Pause () { Console.WriteLine("pause " + clip.name); }
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AnimationClip : Object {
		public float length;
	}

	public class AnimationState {
		public float time;
	}

	public class Animation : Component {
		public AnimationClip clip;
		readonly AnimationState state = new AnimationState();
		public AnimationState this [string name] { get { return clip.name == name ? state : null; } }
	}

	public class ParticleSystem : Component {
		public float duration;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class GUIText : Component {
		public string text;
	}

	public class Texture : Object { }

	public class GUIStyle {
		public int fontSize;
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	//Screen and world are one space: a point on the screen is the same point in the world.
	public class Camera {
		public static readonly Camera main = new Camera();
		public Vector3 ScreenToWorldPoint (Vector3 position) { return position; }
		public Ray ScreenPointToRay (Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }
	}

	public static class Physics {
		//Hits the live object nearest the camera whose box, position +- localScale/2 on x and y, holds the ray's point.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject o in Engine.Objects) {
				Transform t = o.transform;
				if (Math.Abs(ray.origin.x - t.position.x) <= t.localScale.x / 2 && Math.Abs(ray.origin.y - t.position.y) <= t.localScale.y / 2
					&& (hitInfo.transform == null || t.position.z < hitInfo.transform.position.z))
					hitInfo.transform = t;
			}
			return hitInfo.transform != null;
		}
	}

	//Set by the host for one frame.
	public static class Input {
		public static Vector3 mousePosition;
		internal static bool mouseDown;
		internal static KeyCode? key;
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown (KeyCode key) { return Input.key == key; }
	}

	//A portrait phone.
	public static class Screen {
		public const int width = 480, height = 800;
	}

	public static class Time {
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get { return timeScale / 30; } }
		public static float realtimeSinceStartup { get { return (float) clock.Elapsed.TotalSeconds; } }
	}

	public static class Application {
		internal static string next;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel (string name) { next = name; }
		public static void Quit () { Engine.Quitting = true; }
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		public static string GetString (string key) { string value; return prefs.TryGetValue(key, out value) ? value : ""; }
		public static void SetString (string key, string value) { prefs[key] = value; }
	}

	//Seeded anew by Engine.Reset, so that a run repeats.
	public static class Random {
		internal static System.Random numbers = new System.Random(1);
		public static float Range (float min, float max) { return min + (float) numbers.NextDouble() * (max - min); }
		public static int Range (int min, int max) { return numbers.Next(min, max); }
	}

	//Drawn in OnGUI, Rect in pixels with y down from the top; what a frame drew is kept in Engine.Drawn.
	public static class GUI {
		public static bool Button (Rect position, string text, GUIStyle style) { return Engine.Button(position, "[" + text + "]"); }
		public static bool Button (Rect position, Texture image) { return Engine.Button(position, "[" + image.name + "]"); }
		public static void Label (Rect position, string text, GUIStyle style) { Engine.Drawn.Add(text); }
		public static void DrawTexture (Rect position, Texture image) { Engine.Drawn.Add(image.name); }
	}

	//The host's side of the stand-in: the live objects, the frame loop, the scene loads and the input.
	public static class Engine {
		class Routine { public MonoBehaviour owner; public IEnumerator body; public float at; }

		public static Action<string> Build;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> Drawn = new List<string>();
		public static bool Quitting;
		static readonly List<Routine> routines = new List<Routine>();
		static bool click;

		public static void Reset ()
		{
			foreach (GameObject o in Objects.ToArray())
				Remove(o);
			routines.Clear();
			PlayerPrefs.prefs.Clear();
			Random.numbers = new System.Random(1);
			Time.timeScale = 1;
			Time.time = 0;
			Quitting = false;
			Application.next = null;
		}

		//A GameObject outside the scene, to be copied by Instantiate: it gets no messages and isn't found.
		public static GameObject Prefab (string name) { return new GameObject(name, false); }

		//Every live object not kept leaves, and the host builds the level.
		public static void Load (string level)
		{
			foreach (GameObject o in Objects.ToArray())
				if (!o.kept)
					Remove(o);
			Drawn.Clear();
			Application.loadedLevelName = level;
			Build(level);
		}

		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			SendAll("Start");
			SendAll("Update");
			foreach (Routine r in routines.ToArray())
				if (Time.time >= r.at) {
					routines.Remove(r);
					if (r.owner.gameObject.live)
						Resume(r.owner, r.body);
				}
			//What Update made starts in this frame, before the host reports a collision.
			SendAll("Start");
			foreach (GameObject o in Objects) {
				Rigidbody body = o.rigidbody;
				if (body != null) {
					body.velocity = (body.velocity + new Vector3(0, -9.81f * Time.deltaTime, 0)) * Math.Max(0, 1 - body.drag * Time.deltaTime);
					o.transform.position = o.transform.position + body.velocity * Time.deltaTime;
				}
			}
			Drawn.Clear();
			click = Input.mouseDown;
			SendAll("OnGUI");
			foreach (GameObject o in Objects.ToArray())
				if (Time.time >= o.destroyAt)
					Remove(o);
			Input.mouseDown = false;
			Input.key = null;
			if (Application.next != null) {
				string level = Application.next;
				Application.next = null;
				Load(level);
			}
		}

		//One frame with the left button pressed at pixel x, y (y up from the bottom).
		public static void Click (float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseDown = true;
			Frame();
		}

		public static void Press (KeyCode key)
		{
			Input.key = key;
			Frame();
		}

		public static void Collide (GameObject a, GameObject b)
		{
			foreach (Component c in a.components.ToArray())
				Send(c, "OnCollisionEnter", new Collision { gameObject = b });
			foreach (Component c in b.components.ToArray())
				Send(c, "OnCollisionEnter", new Collision { gameObject = a });
		}

		//The first button that holds the click uses it up.
		internal static bool Button (Rect r, string text)
		{
			Drawn.Add(text);
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			if (!click || x < r.x || x >= r.x + r.width || y < r.y || y >= r.y + r.height)
				return false;
			click = false;
			return true;
		}

		internal static void Add (GameObject o)
		{
			o.live = true;
			Objects.Add(o);
			foreach (Component c in o.components.ToArray())
				Send(c, "Awake");
		}

		static void Remove (GameObject o)
		{
			o.live = false;
			Objects.Remove(o);
		}

		//A live copy of the object and its components; fields that point at the original or its parts point at the copy.
		internal static GameObject Clone (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)", false);
			copy.tag = original.tag;
			foreach (Component c in original.components)
				if (!(c is Transform))
					copy.AddComponent(c.GetType());
			for (int i = 0; i < original.components.Count; i++)
				for (Type t = original.components[i].GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(original.components[i]);
						Component part = value as Component;
						if (value == original)
							value = copy;
						else if (part != null && part.gameObject == original)
							value = copy.components[original.components.IndexOf(part)];
						f.SetValue(copy.components[i], value);
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Add(copy);
			return copy;
		}

		//Runs a coroutine to its next yield; it goes on after the seconds of game time it waits for.
		internal static void Resume (MonoBehaviour owner, IEnumerator body)
		{
			if (!body.MoveNext())
				return;
			WaitForSeconds wait = body.Current as WaitForSeconds;
			routines.Add(new Routine { owner = owner, body = body, at = Time.time + (wait == null ? 0 : wait.seconds) });
		}

		//Start goes once, before the component's first Update.
		static void SendAll (string message)
		{
			foreach (GameObject o in Objects.ToArray())
				foreach (Component c in o.components.ToArray())
					if (o.live && (message != "Start" || !c.started)) {
						c.started |= message == "Start";
						Send(c, message);
					}
		}

		//A message by name, public or not; what it throws is printed, as Unity logs it, and the frame goes on.
		internal static void Send (Component c, string message, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				if (m != null)
					m.Invoke(c, args);
			}
			catch (TargetInvocationException e) {
				Console.WriteLine(c.GetType().Name + "." + message + ": " + e.InnerException.Message);
			}
		}
	}
}
