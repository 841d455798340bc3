// Part of the stand-in engine (no Unity type): the one static world of objects and the frame
// loop that the host (example/) and the tests drive, with the scene builders they register.
// Order of a frame as in Unity: Start of new components, FixedUpdate and the touch of 2D
// colliders, Update, coroutines and Invokes, LateUpdate, then the destroys and scene loads asked
// for during the frame. A scene's objects all exist before the first of their Awakes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class World
	{
		internal class Invocation
		{
			internal string method;
			internal float due;
			internal float repeat;
		}

		class Scene
		{
			internal string name;
			internal Action build;
		}

		static List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
		static List<(Object obj, float due)> timedDestroys = new List<(Object, float)>();
		static List<Object> pendingDestroys = new List<Object>();
		static AsyncOperation pendingLoad;
		static List<Component> building;
		static bool inFrame;
		static float fixedAccumulator;

		/// <summary>
		/// Objects, scenes, time, input, vibrations and the registry of loadable resources start empty,
		/// the screen at its default size; unsaved PlayerPrefs are dropped, as in a new process.
		/// </summary>
		public static void Reset()
		{
			objects = new List<GameObject>();
			scenes.Clear();
			timedDestroys = new List<(Object, float)>();
			pendingDestroys = new List<Object>();
			pendingLoad = null;
			building = null;
			inFrame = false;
			fixedAccumulator = 0f;
			Physics2D.Reset();
			Time.Reset();
			Input.Reset();
			InControl.InputManager.ActiveDevice = null;
			Screen.Reset();
			Handheld.Reset();
			PlayerPrefs.Reset();
			Application.Reset();
			Resources.Reset();
			Android.JavaClasses.Reset();
			Debug.isDebugBuild = false;
		}

		/// <summary>Empties the type's static collections and clears its other static fields, as
		/// they are in a new process.</summary>
		public static void ClearStatics(Type type)
		{
			if (type.Name.Contains("<") || type.ContainsGenericParameters) return;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsLiteral) continue;
				object value = field.GetValue(null);
				MethodInfo clear = value == null ? null : value.GetType().GetMethod("Clear", Type.EmptyTypes);
				if (clear != null) clear.Invoke(value, null);
				else if (!field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
		}

		/// <summary>Registers the builder that creates a scene's root objects when it loads.</summary>
		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new Scene { name = name, build = build };
		}

		internal static bool HasScene(int index) { return scenes.ContainsKey(index); }

		internal static int SceneIndex(string name)
		{
			return scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();
		}

		internal static string SceneName(int index) { return scenes[index].name; }

		internal static void Add(GameObject go) { objects.Add(go); }

		/// <summary>True while a scene builder runs: nothing wakes or enables until it has returned.</summary>
		internal static bool Building { get { return building != null; } }

		internal static void Created(Component c) { building?.Add(c); }

		internal static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static IEnumerable<GameObject> Roots() { return Objects().Where(g => g.transform.parent == null); }

		internal static IEnumerable<Component> AllComponents()
		{
			return Objects().SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);
		}

		/// <summary>The active root objects and their names, for the host's report.</summary>
		public static IEnumerable<GameObject> RootObjects() { return Roots().Where(g => g.activeSelf); }

		/// <summary>Loads a scene at once, as the first scene of the game loads.</summary>
		public static void LoadScene(int buildIndex)
		{
			Application.LoadLevel(buildIndex);
			if (!inFrame) FinishFrame();
		}

		/// <summary>Sends a message to every active component, as the engine sends OnApplicationPause.</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach (Component c in AllComponents().ToList())
				if (c.gameObject.activeInHierarchy) Messages.Send(c, message, arg);
		}

		/// <summary>
		/// Sends a trigger message ("OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D") to both
		/// colliders' objects, each getting the other collider, as the physics engine would.
		/// </summary>
		public static void SendTrigger(string message, Collider2D a, Collider2D b)
		{
			SendPhysics(a, message, b);
			SendPhysics(b, message, a);
		}

		/// <summary>To the collider's object, and to its rigidbody's object if that is another one.</summary>
		static void SendPhysics(Collider2D receiver, string message, object arg)
		{
			Rigidbody2D body = receiver.attachedRigidbody;
			foreach (GameObject go in new[] { receiver.gameObject, body == null ? null : body.gameObject }.Distinct())
				if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Runs one frame of the given length in seconds (unscaled).</summary>
		public static void Step(float deltaSeconds = 1f / 30f)
		{
			inFrame = true;
			try
			{
				Time.Advance(deltaSeconds);
				Input.NextFrame();
				foreach (Component c in Live().Where(c => !c.started).ToList())
				{
					if (!Live().Contains(c)) continue;
					c.started = true;
					Messages.Send(c, "Start");
				}
				fixedAccumulator += Time.deltaTime;
				while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					foreach (Component c in Started()) Messages.Send(c, "FixedUpdate");
					Physics2D.Simulate();
					RunCoroutines(w => w is WaitForFixedUpdate);
				}
				foreach (Component c in Started()) Messages.Send(c, "Update");
				// Anything else yielded (null, a number) waits one frame, as in Unity.
				RunCoroutines(w => w is WaitForSeconds s ? Time.time >= s.until : w is Coroutine co ? co.done
					: w is AsyncOperation op ? op.isDone : !(w is WaitForFixedUpdate));
				RunInvokes();
				foreach (Component c in Started()) Messages.Send(c, "LateUpdate");
			}
			finally
			{
				inFrame = false;
			}
			FinishFrame();
		}

		/// <summary>Runs frames of the given length until the given time has passed.</summary>
		public static void Run(float seconds, float deltaSeconds = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += deltaSeconds) Step(deltaSeconds);
		}

		static IEnumerable<Component> Live()
		{
			return AllComponents().Where(c => c.enabledNow);
		}

		static List<Component> Started()
		{
			return Live().Where(c => c.started).ToList();
		}

		static void RunCoroutines(Func<object, bool> ready)
		{
			foreach (MonoBehaviour mb in AllComponents().OfType<MonoBehaviour>().Where(m => m.gameObject.activeInHierarchy).ToList())
				foreach (Coroutine co in mb.coroutines.ToList())
					if (!co.done && ready(co.waitingFor)) Advance(co);
		}

		internal static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext())
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						co.done = true;
						co.owner.coroutines.Remove(co);
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds wait) wait.until = Time.time + wait.seconds;
				co.waitingFor = current;
				return;
			}
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in AllComponents().OfType<MonoBehaviour>().ToList())
				foreach (Invocation inv in mb.invocations.ToList())
				{
					if (Time.time < inv.due - 1e-5f || mb.destroyed) continue;
					if (inv.repeat > 0f) inv.due += inv.repeat;
					else mb.invocations.Remove(inv);
					Messages.Call(mb, inv.method);
				}
		}

		static void FinishFrame()
		{
			foreach (var t in timedDestroys.Where(t => Time.time >= t.due).ToList())
			{
				timedDestroys.Remove(t);
				pendingDestroys.Add(t.obj);
			}
			while (pendingDestroys.Count > 0)
			{
				List<Object> batch = pendingDestroys;
				pendingDestroys = new List<Object>();
				foreach (Object o in batch) DestroyNow(o);
			}
			if (pendingLoad != null)
			{
				AsyncOperation load = pendingLoad;
				pendingLoad = null;
				foreach (GameObject root in Roots().Where(g => !g.keptOnLoad).ToList()) DestroyNow(root);
				Application.SetLoaded(load.sceneIndex);
				BuildScene(scenes[load.sceneIndex].build);
				load.isDone = true;
				Broadcast("OnLevelWasLoaded", load.sceneIndex);
			}
		}

		/// <summary>
		/// Runs the builder with waking held back, fills the placeholders, then wakes the scene's active
		/// components in creation order: Awake, then OnEnable if enabled, for each.
		/// </summary>
		static void BuildScene(Action build)
		{
			var created = new List<Component>();
			building = created;
			try
			{
				build?.Invoke();
				FillPlaceholders(created.ToList());
			}
			finally
			{
				building = null;
			}
			foreach (Component c in created)
			{
				if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
				c.Wake();
				c.Enable();
			}
		}

		internal static void QueueLoad(AsyncOperation op)
		{
			pendingLoad = op;
		}

		internal static void Destroy(Object obj)
		{
			if (inFrame) pendingDestroys.Add(obj);
			else DestroyNow(obj);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			timedDestroys.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.SetParent(null, false);
				objects.Remove(go);
			}
			else if (obj is Transform t)
			{
				DestroyNow(t.gameObject);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			c.Disable(true);
			if (c.awoken) Messages.Send(c, "OnDestroy");
			c.destroyed = true;
		}
	}
}
