// Stand-in for the Unity engine: a scene of GameObjects, a frame step, IMGUI as lines of text,
// PlayerPrefs in a file and the math types that the scripts use. The engine can't be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		
		// As in the engine, a destroyed object equals null.
		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		
		/// <summary>
		/// Destruction is immediate here: the object leaves the scene and its components count as
		/// null at once, whereas Unity's Destroy takes effect after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			if(obj == null) return;
			obj.destroyed = true;
			if(obj is GameObject) {
				GameObject gameObject = (GameObject)obj;
				GameObject.scene.Remove(gameObject);
				foreach(Component component in gameObject.components) component.destroyed = true;
			}else {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}
		
		// The copy joins the scene active, with copies of the original's components.
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			// Components are copied with MemberwiseClone, so a list or other reference field, such
			// as a controller's screens, is shared with the original; Unity instead copies the
			// object's serialized data and its child objects.
			foreach(Component component in original.components) {
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				MonoBehaviour behaviour = clone as MonoBehaviour;
				if(behaviour != null) behaviour.started = false;
				copy.components.Add(clone);
			}
			return copy;
		}
	}
	
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}
	
	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; }
		
		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			scene.Add(this);
		}
		
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() where T : Component {
			foreach(Component component in components) if(component is T) return (T)component;
			return null;
		}
		
		// An inactive GameObject stands for a prefab: no messages, and Find doesn't see it.
		public void SetActive(bool value) { activeSelf = value; }
		
		public static GameObject Find(string name) {
			foreach(GameObject gameObject in scene) if(gameObject.activeSelf && gameObject.name == name) return gameObject;
			return null;
		}
		
		/// <summary>
		/// Only public methods are found, and a GameObject with no receiver is skipped silently,
		/// unlike Unity, which also calls non-public methods and by default logs an error when none
		/// receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach(Component component in components.ToArray()) {
				MethodInfo method = component.GetType().GetMethod(methodName);
				if(method == null) continue;
				object result = MonoBehaviour.Invoke(method, component, new object[] { value });
				if(result is IEnumerator && component is MonoBehaviour) ((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
			}
		}
	}
	
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		
		public void LookAt(Transform target) {
			Vector3 direction = target.position - position;
			float yaw = (float)Math.Atan2(direction.x, direction.z);
			float pitch = -(float)Math.Atan2(direction.y, Math.Sqrt(direction.x * direction.x + direction.z * direction.z));
			rotation = Quaternion.Euler(pitch * 57.29578f, yaw * 57.29578f, 0);
		}
	}
	
	public class MonoBehaviour : Component {
		internal bool started;
		static List<Routine> routines = new List<Routine>();
		
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			
			// Runs to the next yield; false when the coroutine is done.
			public bool Advance() {
				try {
					if(!body.MoveNext()) return false;
				}catch(Exception e) {
					Debug.Log("Exception: " + e.Message);
					return false;
				}
				WaitForSeconds wait = body.Current as WaitForSeconds;
				until = Time.time + (wait != null ? wait.seconds : 0);
				return true;
			}
		}
		
		public static void print(object message) { Debug.Log(message); }
		
		public void StartCoroutine(IEnumerator routine) {
			Routine started = new Routine { owner = this, body = routine };
			if(started.Advance()) routines.Add(started);
		}
		
		// Calls a message as the engine does: an exception is logged and the frame goes on.
		internal static object Invoke(MethodInfo method, object target, object[] args) {
			try {
				return method.Invoke(target, args);
			}catch(TargetInvocationException e) {
				Debug.Log("Exception: " + e.InnerException.Message);
				return null;
			}
		}
		
		static List<MonoBehaviour> Running() {
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach(GameObject gameObject in GameObject.scene.ToArray()) {
				if(!gameObject.activeSelf) continue;
				foreach(Component component in gameObject.components) if(component is MonoBehaviour) running.Add((MonoBehaviour)component);
			}
			return running;
		}
		
		static void Send(MonoBehaviour behaviour, string message) {
			if(behaviour == null || !behaviour.gameObject.activeSelf) return;
			// Only public parameterless methods are called, whereas Unity also runs private Start,
			// Update and OnGUI.
			MethodInfo method = behaviour.GetType().GetMethod(message, Type.EmptyTypes);
			if(method != null) Invoke(method, behaviour, null);
		}
		
		// One frame: Start for new components, FixedUpdate, Update, coroutines, then OnGUI.
		internal static void Frame() {
			List<MonoBehaviour> fresh;
			while((fresh = Running().FindAll(b => !b.started)).Count > 0) {
				foreach(MonoBehaviour behaviour in fresh) {
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed
			// timestep, which can mean none or several calls in one frame.
			foreach(MonoBehaviour behaviour in Running()) Send(behaviour, "FixedUpdate");
			foreach(MonoBehaviour behaviour in Running()) Send(behaviour, "Update");
			foreach(Routine routine in routines.ToArray()) {
				if(routine.owner == null) routines.Remove(routine);
				else if(routine.owner.gameObject.activeSelf && Time.time >= routine.until && !routine.Advance()) routines.Remove(routine);
			}
			GUI.Begin();
			foreach(MonoBehaviour behaviour in Running()) Send(behaviour, "OnGUI");
			GUI.picture = GUI.drawing;
		}
	}
	
	public static class Application {
		public static string loadedLevelName = string.Empty;
		public static bool isEditor;
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string levelToLoad;
		
		// For the start: the builder that makes a scene's objects.
		public static void AddLevel(string name, Action build) { levels[name] = build; }
		
		public static void LoadLevel(string name) { levelToLoad = name ?? string.Empty; }
		
		// Runs one frame; a level asked for loads at its end.
		public static void RunFrame() {
			Input.NextFrame();
			MonoBehaviour.Frame();
			Time.time += Time.deltaTime;
			if(levelToLoad == null) return;
			string name = levelToLoad;
			levelToLoad = null;
			if(!levels.ContainsKey(name)) {
				Debug.Log("Error: Level '" + name + "' couldn't be loaded because it is not registered.");
				return;
			}
			foreach(GameObject gameObject in GameObject.scene.ToArray()) Object.Destroy(gameObject);
			loadedLevelName = name;
			levels[name]();
		}
	}
	
	public static class Time {
		/// <summary>
		/// Fixed at 0.02 s here, so every frame lasts the same time; in Unity deltaTime is measured
		/// per frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}
	
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
	
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	
	public enum KeyCode { Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }
	
	// Keys and mouse buttons set by the start or a test are released in the next frame.
	public static class Input {
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static HashSet<int> buttons = new HashSet<int>(), nextButtons = new HashSet<int>();
		
		public static void ReleaseKey(KeyCode key) { nextKeys.Add(key); }
		public static void ReleaseMouseButton(int button) { nextButtons.Add(button); }
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return buttons.Contains(button); }
		
		internal static void NextFrame() {
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
			buttons = nextButtons;
			nextButtons = new HashSet<int>();
		}
	}
	
	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}
	
	// The picture is one text line for each call; buttons are numbered in drawing order from 1.
	public static class GUI {
		public static Color color = Color.white;
		public static List<string> picture = new List<string>();
		internal static List<string> drawing = new List<string>();
		static int buttons, pressed, nextPressed;
		static string typed, nextTyped;
		
		// For the start and the tests: button n is pressed, or the next text field gets text, in the next frame.
		public static void Press(int button) { nextPressed = button; }
		public static void Type(string text) { nextTyped = text; }
		
		internal static void Begin() {
			drawing = new List<string>();
			buttons = 0;
			pressed = nextPressed;
			nextPressed = 0;
			typed = nextTyped;
			nextTyped = null;
		}
		
		internal static bool Button(string caption) {
			buttons++;
			drawing.Add("[" + buttons + "] " + caption);
			return buttons == pressed;
		}
		
		internal static string Field(string text, int maxLength, char mask) {
			if(typed != null) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			typed = null;
			drawing.Add(mask == '\0' ? text : new string(mask, text.Length));
			return text;
		}
		
		public static void Label(Rect position, string text) { drawing.Add(text); }
		public static void Box(Rect position, string text) { drawing.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { drawing.Add(image.name); }
	}
	
	// Automatic layout: the stand-in keeps only the order of the calls.
	public static class GUILayout {
		public static void Label(string text) { GUI.drawing.Add(text); }
		public static void Label(Texture image) { GUI.drawing.Add(image.name); }
		public static bool Button(string text) { return GUI.Button(text); }
		public static string TextField(string text, int maxLength) { return GUI.Field(text, maxLength, '\0'); }
		public static string PasswordField(string password, char maskChar) { return GUI.Field(password, int.MaxValue, maskChar); }
		public static void Space(float pixels) {}
		public static void BeginHorizontal() {}
		public static void EndHorizontal() {}
		public static void BeginArea(Rect screenRect) {}
		public static void EndArea() {}
	}
	
	// Kept in a file so that they outlast the run; tests point file at a temporary one.
	public static class PlayerPrefs {
		public static string file = "PlayerPrefs.json";
		static Dictionary<string, string> prefs;
		static string readFrom;
		
		static Dictionary<string, string> Prefs {
			get {
				if(readFrom != file) {
					prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
					readFrom = file;
				}
				return prefs;
			}
		}
		
		static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
		
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { string value; return Prefs.TryGetValue(key, out value) ? value : string.Empty; }
		/// <summary>
		/// Each change is written to the file at once, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
		public static void DeleteKey(string key) { if(Prefs.Remove(key)) Save(); }
		
		public static int GetInt(string key) {
			int value;
			return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
		
		public static float GetFloat(string key) {
			float value;
			return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}
	
	public class Texture : Object {}
	
	// A blank placeholder with a name.
	public class Texture2D : Texture {}
	
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
	
	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}
	
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}
	
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		
		// In degrees; 0 where either vector is zero.
		public static float Angle(Vector3 from, Vector3 to) {
			float lengths = from.magnitude * to.magnitude;
			if(lengths == 0) return 0;
			double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
			return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
		}
	}
	
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
		
		// Degrees, turned about z, then x, then y, as the engine does.
		public static Quaternion Euler(float x, float y, float z) {
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}
		
		static Quaternion Axis(float x, float y, float z, float degrees) {
			double half = degrees * Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Quaternion(x * sin, y * sin, z * sin, (float)Math.Cos(half));
		}
	}
}
