// Stand-in for the engine's player loop: the one static world of objects, scenes built by the
// host program, the frame (Start, FixedUpdate, Update, coroutines, navigation, animation events,
// LateUpdate, trigger contacts, OnGUI, destroys, scene load), messages by name and pointer input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;
		public static readonly List<string> Errors = new List<string>();
		public static string SceneName { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static float realtime;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Component> awakeQueue;
		static string pendingScene;
		static float fixedTime;
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		/// <summary>Empties the world and the clock, as a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			contacts.Clear();
			scenes.Clear();
			Errors.Clear();
			pendingScene = SceneName = null;
			Time.Reset();
			realtime = fixedTime = 0;
			Input.mousePosition = Vector3.zero;
		}

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>An object outside the scene: never updated or found, only cloned.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { prefab = true };
		}

		/// <summary>Destroys every object not kept, builds the named scene, wakes it, then tells every
		/// script that it has loaded.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			SceneName = name;
			awakeQueue = new List<Component>();
			try { scenes[name](); }
			finally
			{
				List<Component> queued = awakeQueue;
				awakeQueue = null;
				foreach (Component c in queued) Awake(c);
			}
			int level = scenes.Keys.ToList().IndexOf(name);
			foreach (MonoBehaviour b in Running<MonoBehaviour>()) if (Live(b)) Call(b, "OnLevelWasLoaded", level, true);
		}
		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Runs whole frames for the given seconds of the clock (scaled by Time.timeScale).</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
		}

		public static void Frame()
		{
			Time.Advance(FrameTime);
			realtime += FrameTime;
			foreach (MonoBehaviour b in Running<MonoBehaviour>())
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Each("FixedUpdate");
				foreach (Rigidbody r in Running<Rigidbody>()) r.Step(Time.fixedDeltaTime);
			}
			Each("Update");
			foreach (Coroutine c in coroutines.ToList())
				if (!Live(c.owner)) coroutines.Remove(c);
				else if (Time.time >= c.resumeAt && !Step(c)) coroutines.Remove(c);
			foreach (NavMeshAgent a in Running<NavMeshAgent>()) if (a.enabled) a.Step(Time.deltaTime);
			foreach (Animator a in Running<Animator>()) a.Step();
			Each("LateUpdate");
			Contacts();
			Each("OnGUI");
			foreach (var d in destroyQueue.ToList())
				if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		/// <summary>Pointer 0 pressed or released on an object: its pointer handlers get the event.</summary>
		public static void Pointer(GameObject target, bool down)
		{
			Input.Press(down);
			PointerEventData ped = new PointerEventData(EventSystem.current) { pointerId = 0 };
			foreach (Component c in target.components.ToList())
			{
				if (down && c is IPointerDownHandler d) d.OnPointerDown(ped);
				if (!down && c is IPointerUpHandler u) u.OnPointerUp(ped);
			}
		}

		internal static IEnumerable<GameObject> Live()
		{
			return objects.Where(g => g.inScene && g.activeInHierarchy);
		}
		// The frame's message to every live script that has started.
		static void Each(string message)
		{
			foreach (MonoBehaviour b in Running<MonoBehaviour>()) if (Live(b) && b.started) Call(b, message);
		}
		static List<T> Running<T>() where T : Component
		{
			return Live().SelectMany(g => g.components).OfType<T>().ToList();
		}
		static bool Live(MonoBehaviour b)
		{
			return b != null && b.enabled && b.awoken && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		// Awake runs once, when the component is in the scene and active; during a scene build
		// it waits until the whole scene is there.
		internal static void Awake(Component c)
		{
			if (awakeQueue != null) { awakeQueue.Add(c); return; }
			if (c.awoken || c.destroyed || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
		}

		// Serialized fields of a new script are never null: events and arrays get an empty
		// value, as the engine's inspector data gives them.
		internal static void Serialize(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			List<Component> made = new List<Component>();
			GameObject copy = CloneTree(source, null, made);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Component c in made) Awake(c);
			return original is GameObject ? copy : (Object)copy.components[source.components.IndexOf((Component)original)];
		}

		static GameObject CloneTree(GameObject source, Transform parent, List<Component> made)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, active = source.active };
			Transform t = go.transform;
			t.parent = parent;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				Component k = c.Copy();
				k.gameObject = go;
				k.awoken = k.started = false;
				go.components.Add(k);
				made.Add(k);
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, t, made);
			return go;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		// Returns whether the coroutine goes on; a WaitForSeconds holds it for that scaled time.
		internal static bool Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); return false; }
			if (more && c.routine.Current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			return more;
		}

		// Two colliders that come to overlap send OnTriggerEnter to both objects.
		static void Contacts()
		{
			List<Collider> cs = Running<Collider>().Where(c => c.enabled && !destroyQueue.Any(d => d.obj == c.gameObject)).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.Size + b.Size) continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)) || a == null || b == null) continue;
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		static bool Call(Component c, string name) { return Call(c, name, null, false); }

		// Calls the named method, private ones too, with no argument or one; a number is
		// converted to the parameter's number type.
		static bool Call(Component c, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			MethodInfo m = null;
			object[] args = null;
			if (hasValue)
				foreach (MethodInfo k in ms.Where(k => k.GetParameters().Length == 1))
				{
					Type p = k.GetParameters()[0].ParameterType;
					if (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) { m = k; args = new[] { value }; break; }
					if (value is IConvertible && p.IsPrimitive && value.GetType().IsPrimitive)
					{
						m = k;
						args = new[] { Convert.ChangeType(value, p) };
						break;
					}
				}
			if (m == null) m = ms.FirstOrDefault(k => k.GetParameters().Length == 0);
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		internal static void Message(List<Component> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in targets)
				if (c is MonoBehaviour && !c.destroyed) received |= Call(c, name, value, value != null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static void Report(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault());
		}
	}
}
