// Stand-in for the Unity engine (not Unity): its object model, the player loop with coroutines, and
// scene loading. Only the members the scripts and the start call are here. The Engine class is the
// host's side: the start registers its scenes and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		public HideFlags hideFlags;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) {
			if ((object)obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object obj) { (obj is Component ? ((Component)obj).gameObject : (GameObject)obj).kept = true; }
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}
		/// <summary>
		/// Only a GameObject can be cloned in this stub; any other Object fails the cast, whereas
		/// Unity's Instantiate also accepts a component and copies it with its object.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		/// <summary>
		/// Only an exact object name matches; unlike Unity, a name containing '/' is not read as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name); }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Inactive children are searched too, whereas Unity's GetComponentInChildren returns
		/// components on active objects only by default.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found != null) break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Engine.Serialize(component);
			Engine.Awake(component);
			return component;
		}

		// Calls the method of that name on each component, with the value or with no parameter.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			// Every component of the object gets the message, even on an inactive object; Unity
			// sends it only to MonoBehaviours and not to inactive objects.
			foreach (Component component in components.ToArray()) received |= Engine.Call(component, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Light light { get { return gameObject.light; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles;
		public Vector3 localScale = Vector3.one;

		// Like Unity, a new parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}
		/// <summary>
		/// Parent rotation and scale are ignored: world position is the parent's position plus
		/// localPosition, and eulerAngles are plain sums, unlike Unity's full transform hierarchy.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 eulerAngles {
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}
		/// <summary>
		/// The angles are added to localEulerAngles rather than composed as a rotation in local
		/// space as in Unity; for a single axis the two agree.
		/// </summary>
		public void Rotate(Vector3 angles) { localEulerAngles += angles; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class YieldInstruction {}
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction {
		internal string scene;
		internal bool additive;
		public bool isDone { get; internal set; }
	}
	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	// The host's side of the engine; not Unity API.
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static HashSet<string> bundleScenes = new HashSet<string>();
		public static readonly List<string> log = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static List<Component> building;
		static int frame;

		public static void Reset() {
			foreach (GameObject o in objects.ToArray()) Remove(o);
			destroyQueue.Clear(); bundleScenes.Clear(); log.Clear(); scenes.Clear(); loads.Clear(); coroutines.Clear();
			WWW.pending.Clear(); Caching.CleanCache(); PlayerPrefs.DeleteAll(); GUI.drawn.Clear();
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
			Application.isPlaying = true;
			Application.loadedLevelName = string.Empty;
			Application.logCallback = null;
			Input.acceleration = Vector3.zero;
			Billing.paid = false;
		}

		// Registers a scene of the build: the code that makes its objects.
		public static void AddScene(string name, Action build) { scenes[name] = build; }

		// A scene load or a download is pending.
		public static bool Busy {
			get {
				WWW.pending.RemoveAll(w => w.isDone);
				return loads.Count > 0 || WWW.pending.Count > 0;
			}
		}

		public static void Frame(float deltaTime) {
			if (!Application.isPlaying) {
				foreach (GameObject o in objects.ToArray()) foreach (Component c in o.components.ToArray()) Call(c, "OnDrawGizmos", null);
				return;
			}
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			AsyncOperation[] due = loads.ToArray();
			loads.Clear();
			foreach (AsyncOperation load in due) {
				Load(load.scene, load.additive);
				load.isDone = true;
			}
			foreach (MonoBehaviour b in Behaviours()) if (!b.started) { b.started = true; Call(b, "Start", null); }
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "Update", null);
			foreach (Coroutine co in coroutines.ToArray()) Step(co);
			foreach (MonoBehaviour b in Behaviours()) Call(b, "LateUpdate", null);
			GUI.drawn.Clear();
			// OnGUI runs once per frame here, whereas Unity may call it several times a frame,
			// once per GUI event.
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI", null);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
				if (d.Value <= Time.time) { destroyQueue.Remove(d); Remove(d.Key); }
			}
			Input.keysDown.Clear();
			Input.mouseDown = false;
			Input.touchCount = 0;
		}

		static List<MonoBehaviour> Behaviours() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();
		}

		internal static AsyncOperation QueueLoad(string name, bool additive) {
			AsyncOperation operation = new AsyncOperation { scene = name, additive = additive };
			loads.Add(operation);
			return operation;
		}

		internal static bool HasScene(string name) { return scenes.ContainsKey(name) || bundleScenes.Contains(name); }

		static void Load(string name, bool additive) {
			if (!HasScene(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive) {
				foreach (GameObject o in objects.ToArray()) if (o.transform.parent == null && !o.kept) Remove(o);
				Application.loadedLevelName = name;
				Time.timeSinceLevelLoad = 0;
			}
			Action build;
			building = new List<Component>();
			if (scenes.TryGetValue(name, out build)) build();
			List<Component> made = building;
			building = null;
			foreach (Component c in made) Call(c, "Awake", null);
		}

		internal static void Awake(Component component) {
			if (building != null) building.Add(component);
			else Call(component, "Awake", null);
		}

		static void Remove(Object o) {
			GameObject go = o as GameObject;
			Component component = o as Component;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			} else if (component != null) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			} else {
				o.destroyed = true;
			}
		}

		// Calls a method by name, as the engine does, with one parameter or none; an exception is logged.
		internal static bool Call(Component target, string name, object value) {
			string key = target.GetType().FullName + "." + name;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found)) {
				methods[key] = found = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(m => m.Name == name).ToArray();
			}
			MethodInfo method = found.FirstOrDefault(m => value != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method == null) return false;
			try {
				IEnumerator routine = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
				if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, routine);
			} catch (TargetInvocationException e) {
				Fail(e.InnerException);
			}
			return true;
		}

		static void Fail(Exception e) {
			Debug.Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Error);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co) {
			co.frame = frame;
			try {
				co.done = !co.routine.MoveNext();
			} catch (Exception e) {
				co.done = true;
				Fail(e);
			}
			if (co.done) return;
			co.wait = co.routine.Current;
			if (co.wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
		}

		// A coroutine goes on once what it waits for is done, and ends with its object.
		static void Step(Coroutine co) {
			// A coroutine ends only when its owner is destroyed; Unity also stops it when the
			// owner's GameObject is deactivated.
			if (co.done || co.owner.destroyed) { co.done = true; coroutines.Remove(co); return; }
			if (co.frame == frame) return;
			object wait = co.wait;
			bool ready = wait is WaitForSeconds ? Time.time >= co.until - 0.0001f
				: wait is WWW ? ((WWW)wait).isDone
				: wait is AsyncOperation ? ((AsyncOperation)wait).isDone
				: wait is Coroutine ? ((Coroutine)wait).done
				: true;
			if (ready) Advance(co);
		}

		// Gives the public fields the values Unity's serializer gives them: empty strings and arrays,
		// and instances of [Serializable] classes.
		internal static void Serialize(object target) {
			// Only public fields get defaults, and a null List<T> field stays null; Unity's
			// serializer also fills [SerializeField] private fields and gives lists an empty
			// List<T>.
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				Type type = field.FieldType;
				if (field.GetValue(target) != null || typeof(Object).IsAssignableFrom(type)) continue;
				if (type == typeof(string)) field.SetValue(target, string.Empty);
				else if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null) {
					object value = Activator.CreateInstance(type);
					Serialize(value);
					field.SetValue(target, value);
				}
			}
		}

		// Clones an object with its children and components; references into the cloned tree point at
		// the clones, also inside [Serializable] classes, arrays and lists.
		internal static GameObject Clone(GameObject original) {
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = building = new List<Component>();
			GameObject clone = CloneTree(original, null, map);
			clone.name = original.name + "(Clone)";
			clone.transform.localPosition = original.transform.position;
			foreach (KeyValuePair<object, object> pair in map.ToArray()) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						field.SetValue(pair.Value, CloneValue(field.GetValue(pair.Key), map));
					}
				}
			}
			building = null;
			foreach (Component c in made) Call(c, "Awake", null);
			return clone;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map) {
			GameObject clone = new GameObject(original.name);
			clone.transform.parent = parent;
			clone.active = original.active;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localEulerAngles = original.transform.localEulerAngles;
			clone.transform.localScale = original.transform.localScale;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component c in original.components.Skip(1)) map[c] = clone.AddComponent(c.GetType());
			foreach (Transform child in original.transform.children) CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		static object CloneValue(object value, Dictionary<object, object> map) {
			object mapped;
			if (value == null || value is string || value is Object) return value != null && map.TryGetValue(value, out mapped) ? mapped : value;
			Type type = value.GetType();
			if (value is Array) {
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(CloneValue(array.GetValue(i), map), i);
				return array;
			}
			if (value is IList && type.IsGenericType) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CloneValue(item, map));
				return list;
			}
			if (!type.IsClass || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			object copy = Activator.CreateInstance(type);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
				field.SetValue(copy, CloneValue(field.GetValue(value), map));
			}
			return copy;
		}
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		public static bool isPlaying = true;
		public static string loadedLevelName = string.Empty;

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.HasScene(name); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Time {
		public static float deltaTime, time, timeSinceLevelLoad;
	}

	public static class Debug {
		public static void Log(object message) { Write(message + string.Empty, string.Empty, LogType.Log); }
		public static void LogError(object message) { Write(message + string.Empty, string.Empty, LogType.Error); }

		internal static void Write(string message, string stackTrace, LogType type) {
			Engine.log.Add(message);
			Console.WriteLine((type == LogType.Error ? "ERROR " : string.Empty) + message);
			if (Application.logCallback != null) Application.logCallback(message, stackTrace, type);
		}
	}

	// The host sets the keys, the mouse button and the touches for one frame.
	public static class Input {
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool mouseDown;
		public static int touchCount;
		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 640 by 960, where Unity reports the actual screen or window size.
		/// </summary>
		public static int width = 640, height = 960;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory and are lost when the program ends, unlike Unity's
		/// PlayerPrefs, which persist; only int values exist here.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { int value; values.TryGetValue(key, out value); return value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	// Loads a text asset from the Resources folder beside the program.
	public static class Resources {
		public static Object Load(string path) {
			// A missing folder makes Directory.GetFiles throw, where Unity's Resources.Load
			// returns null; any file found is read as a TextAsset whatever its type.
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
		/// <summary>
		/// This does nothing, whereas Unity unloads unreferenced assets.
		/// </summary>
		public static void UnloadUnusedAssets() {}
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public enum HideFlags { None, HideInHierarchy, HideInInspector }
	public enum KeyCode { None, Escape, Home, Menu }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
	public class HideInInspector : Attribute {}
	public class ExecuteInEditMode : Attribute {}
	public class RequireComponent : Attribute { public RequireComponent(Type type) {} }
}
