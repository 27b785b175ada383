// The engine's own part of the stand-in for Unity (UnityEngine): the live objects, the lifecycle
// messages (Awake, OnEnable, Start, Update, ...), the frame loop with its fixed physics step, Invoke,
// coroutines, deferred Destroy, Instantiate's copy and level loading. The host program runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		class Waiting
		{
			public Coroutine coroutine;
			public float until;
			public WWW request;
		}

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Waiting> coroutines = new List<Waiting>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<string> errors = new List<string>();

		static int suspended;
		static double fixedAccumulator;
		static string pendingLevel;

		public static float FrameTime = 0.02f;

		public static bool QuitRequested;

		// Raised by Reset, so the other stand-ins can forget their own state too.
		public static event Action Resetting;

		// Raised each frame just before Update: the network stand-in delivers its messages here.
		public static event Action Updating;

		public static string LoadedLevel { get; private set; }

		// Every exception a script threw into the engine, as Unity's console would show it.
		public static IList<string> Errors
		{
			get { return errors; }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Forgets every object, scene, resource, timer and input state: a fresh engine.
		public static void Reset()
		{
			foreach (GameObject go in gameObjects)
			{
				go.destroyed = true;
			}
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			gameObjects.Clear();
			components.Clear();
			invocations.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			errors.Clear();
			suspended = 0;
			fixedAccumulator = 0;
			pendingLevel = null;
			QuitRequested = false;
			LoadedLevel = null;
			Time.Reset();
			AudioListener.pause = false;
			Input.Reset();
			GUI.Reset();
			Resources.Clear();
			if (Resetting != null)
			{
				Resetting();
			}
		}

		public static void LoadLevel(string name)
		{
			pendingLevel = name;
		}

		// Replaces the scene at once: used by the host to start and by the end of a frame.
		public static void LoadLevelNow(string name)
		{
			pendingLevel = null;
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject root in SceneRoots())
			{
				DestroyNow(root);
			}
			invocations.Clear();
			coroutines.Clear();
			LoadedLevel = name;
			Build(build);
		}

		// Runs code that creates objects with the lifecycle held back, then wakes what it made.
		public static void Build(Action build)
		{
			suspended++;
			try
			{
				build();
			}
			finally
			{
				suspended--;
			}
			foreach (GameObject root in SceneRoots())
			{
				Refresh(root);
			}
		}

		internal static void Register(GameObject go)
		{
			gameObjects.Add(go);
		}

		internal static void Attach(GameObject go, Component component)
		{
			component.owner = go;
			go.components.Add(component);
			components.Add(component);
			if (component is MonoBehaviour)
			{
				Refresh(go);
			}
		}

		internal static IEnumerable<Component> LiveComponents()
		{
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed && c.owner.InScene)
				{
					yield return c;
				}
			}
		}

		public static GameObject[] SceneRoots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in gameObjects)
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentTransform, null) && !go.isAsset)
				{
					roots.Add(go);
				}
			}
			return roots.ToArray();
		}

		// Brings the behaviours of go and its children in line with their active state: Awake once,
		// OnEnable when they wake, OnDisable when they go to sleep.
		internal static void Refresh(GameObject go)
		{
			if (suspended > 0 || !go.InScene)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed)
				{
					continue;
				}
				if (active && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
				bool shouldRun = active && b.enabled && !b.destroyed;
				if (shouldRun && !b.running)
				{
					b.running = true;
					Call(b, "OnEnable");
				}
				else if (!shouldRun && b.running)
				{
					b.running = false;
					Call(b, "OnDisable");
				}
				if (!active)
				{
					StopCoroutines(b);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argumentCount)
		{
			string key = type.FullName + "." + name + "/" + argumentCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argumentCount)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		// Calls a script's method by name, as Unity sends its messages; an exception is logged and the
		// engine goes on. Returns whether the method exists.
		public static bool Call(Component target, string methodName, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName, args.Length);
			if (method == null)
			{
				return false;
			}
			try
			{
				// The return value is dropped, so a Start written as an IEnumerator never runs its
				// body here, while Unity runs it as a coroutine.
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return true;
		}

		internal static void LogException(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			errors.Add(text);
			Debug.Log(text);
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.running && !b.destroyed && b.owner.InScene)
				{
					running.Add(b);
				}
			}
			return running;
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Running())
			{
				if (b.running && b.started)
				{
					Call(b, message);
				}
			}
		}

		// One frame of the player: Start, fixed steps with physics, Update, Invokes and coroutines,
		// LateUpdate, the cameras, OnGUI, then the destroys and a level load.
		public static void Frame()
		{
			// What the host did between frames (a tap) counts as the end of the last frame.
			ProcessDestroys();
			Time.BeginFrame(FrameTime);
			foreach (MonoBehaviour b in Running())
			{
				if (b.running && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixedStep();
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.EndFixedStep();
			}
			if (Updating != null)
			{
				Updating();
			}
			Send("Update");
			RunInvokes();
			RunCoroutines();
			Send("LateUpdate");
			// The three camera messages go back to back to running scripts on each active camera,
			// with nothing culled or drawn between them, unlike Unity.
			foreach (Camera camera in Camera.allCameras)
			{
				foreach (Component c in camera.gameObject.components.ToArray())
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).running)
					{
						Call(c, "OnPreCull");
						Call(c, "OnPreRender");
						Call(c, "OnPostRender");
					}
				}
			}
			GUI.BeginFrame();
			Send("OnGUI");
			GUI.EndFrame();
			// Unity carries out destroys before rendering, but here the queue is emptied only
			// after the camera messages and OnGUI, so those still see objects destroyed earlier in
			// the frame.
			ProcessDestroys();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				LoadLevelNow(pendingLevel);
			}
		}

		// Sends a message with an argument to every running script, as Unity does for
		// OnApplicationPause.
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Running())
			{
				Call(b, message, args);
			}
		}

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
		{
			Invocation i = new Invocation();
			i.target = target;
			i.method = method;
			i.due = Time.time + delay;
			invocations.Add(i);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.target.destroyed)
				{
					invocations.Remove(i);
				}
				else if (i.due <= Time.time + 1e-5f)
				{
					invocations.Remove(i);
					Call(i.target, i.method);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.routine = routine;
			coroutine.owner = owner;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				coroutine.finished = true;
				return coroutine;
			}
			Step(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			coroutines.RemoveAll(w => ReferenceEquals(w.coroutine.owner, owner));
		}

		// Runs a coroutine to its next yield and files it under what it waits for.
		static void Step(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutine.finished = true;
				return;
			}
			Waiting waiting = new Waiting();
			waiting.coroutine = coroutine;
			// Only WaitForSeconds and WWW hold a coroutine back: any other yielded value, a nested
			// Coroutine, WaitForFixedUpdate or WaitForEndOfFrame included, resumes at the next
			// RunCoroutines pass, whereas Unity waits for the nested coroutine to end or for that
			// point in the frame.
			object yielded = coroutine.routine.Current;
			if (yielded is WaitForSeconds)
			{
				waiting.until = Time.time + ((WaitForSeconds)yielded).seconds;
			}
			else if (yielded is WWW)
			{
				waiting.request = (WWW)yielded;
			}
			// A coroutine started during Update is filed here before this frame's RunCoroutines,
			// so after a plain yield it resumes in the same frame, while Unity would resume it in
			// the next frame.
			coroutines.Add(waiting);
		}

		static void RunCoroutines()
		{
			foreach (Waiting w in coroutines.ToArray())
			{
				if (!coroutines.Contains(w))
				{
					continue;
				}
				if (w.coroutine.owner.destroyed)
				{
					coroutines.Remove(w);
					continue;
				}
				if (w.request != null && !w.request.isDone)
				{
					continue;
				}
				if (w.until > Time.time + 1e-5f)
				{
					continue;
				}
				coroutines.Remove(w);
				Step(w.coroutine);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			if (!destroyQueue.Contains(obj))
			{
				destroyQueue.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray())
				{
					DestroyComponent(c);
				}
				if (go.transform.parentTransform != null)
				{
					go.transform.parentTransform.children.Remove(go.transform);
				}
				go.destroyed = true;
				gameObjects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				DestroyComponent(component);
				component.owner.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.running)
				{
					b.running = false;
					Call(b, "OnDisable");
				}
				if (b.awoken)
				{
					Call(b, "OnDestroy");
				}
				StopCoroutines(b);
				invocations.RemoveAll(i => ReferenceEquals(i.target, b));
			}
			c.destroyed = true;
			components.Remove(c);
		}

		// Instantiate: a copy of the object with its children and components. Field values are copied
		// as Unity serializes them, and references into the original's own parts point at the copy's.
		internal static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component asComponent = original as Component;
			GameObject source = original as GameObject ?? (asComponent != null ? asComponent.gameObject : null);
			if (source == null)
			{
				Material material = original as Material;
				if (material != null)
				{
					return new Material(material);
				}
				// Assets other than Material get a shallow member copy here, so their reference
				// fields are shared with the original, while Unity's Instantiate makes a
				// serialized copy.
				Object copy = (Object)CloneObject(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject result;
			suspended++;
			try
			{
				result = CopyHierarchy(source, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, map);
					}
				}
				result.name = source.name + "(Clone)";
				result.transform.localPosition = source.transform.position;
				result.transform.localRotation = source.transform.rotation;
				result.transform.localScale = source.transform.localScale;
			}
			finally
			{
				suspended--;
			}
			Refresh(result);
			return asComponent != null ? map[asComponent] : result;
		}

		static object CloneObject(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component part = copy.AddComponent(c.GetType());
				Behaviour behaviour = c as Behaviour;
				if (behaviour != null)
				{
					((Behaviour)part).enabled = behaviour.enabled;
				}
				map[c] = part;
			}
			foreach (Transform child in source.transform.children)
			{
				if (child.destroyed)
				{
					continue;
				}
				GameObject childCopy = CopyHierarchy(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		// The engine's own components keep all their state; a script keeps what Unity serializes:
		// public fields and [SerializeField] ones, never [NonSerialized] ones.
		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Readonly fields are not skipped, so they are copied here although Unity's
					// serializer leaves them out.
					if (f.IsNotSerialized || f.IsLiteral)
					{
						continue;
					}
					if (!engineType && !f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null)
					{
						continue;
					}
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
			}
		}

		// A [Serializable] class held in a field is copied whole, as Unity's serializer does.
		static object CopySerializable(object value, Dictionary<Object, Object> map)
		{
			object copy = CloneObject(value);
			for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of the nested class are copied as well, while Unity keeps
					// only its public and [SerializeField] ones.
					if (!f.IsNotSerialized)
					{
						f.SetValue(copy, Remap(f.GetValue(value), map));
					}
				}
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null))
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				// Every array is copied, multidimensional and jagged ones included, although
				// Unity's serializer does not store those kinds.
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			// Any [Serializable] class qualifies here, Dictionary among them, which Unity's
			// serializer does not store.
			if (value != null && !(value is string) && value.GetType().IsClass && value.GetType().IsSerializable && !(value is Delegate))
			{
				return CopySerializable(value, map);
			}
			return value;
		}
	}
}
