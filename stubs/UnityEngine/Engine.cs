//stand-in for the Unity engine's player loop: scenes, messages, coroutines, invokes and the frame loop that the host drives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		private class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Steps;
			public object Wait;
			public double Until;
			public int Frame;
		}

		private class Load
		{
			public object Scene;
			public LoadSceneMode Mode;
			public AsyncOperation Operation;
		}

		internal static List<GameObject> Objects = new List<GameObject>();
		internal static bool Building;
		internal static double Now;

		private static Dictionary<string, int> _sceneIndex = new Dictionary<string, int>();
		private static Dictionary<int, KeyValuePair<string, Action>> _scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		private static List<Routine> _routines = new List<Routine>();
		private static List<Load> _loads = new List<Load>();
		private static List<Object> _destroyQueue = new List<Object>();
		private static Dictionary<KeyValuePair<Type, string>, MethodInfo> _methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

		public static bool Running = true;
		public static int FrameCount;

		//the host registers each scene with the code that builds it
		public static void AddScene(string name, int buildIndex, Action build)
		{
			_sceneIndex[name] = buildIndex;
			_scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		//the scene is built on a later frame
		public static AsyncOperation LoadScene(object scene, LoadSceneMode mode)
		{
			Load load = new Load { Scene = scene, Mode = mode, Operation = new AsyncOperation() };
			_loads.Add(load);
			return load.Operation;
		}

		public static void Press(KeyCode key) { _pressed.Add(key); }

		public static GameObject Find(string name)
		{
			GameObject found = null;
			foreach (GameObject go in Objects)
				if (go.name == name && (found == null || go.activeSelf && !found.activeSelf)) found = go;
			return found;
		}

		//sends a message to every behaviour of every live object
		public static void SendToAll(string message, object value = null)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.gameObject.activeSelf) Call(b, message, value);
		}

		public static void Quit()
		{
			SendToAll("OnApplicationQuit");
			Running = false;
		}

		public static void Play(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime()) && Running; i++) Frame();
		}

		public static void Frame()
		{
			// Each frame moves time by a fixed 1/60 s, or 1/targetFrameRate, however long the
			// frame really took, unlike Unity's measured deltaTime.
			Time.deltaTime = FrameTime();
			Now += Time.deltaTime;
			Time.time = (float)Now;
			FrameCount++;
			KeysDown = _pressed;
			_pressed = new HashSet<KeyCode>();

			Load[] loads = _loads.ToArray();
			_loads.Clear();
			foreach (Load load in loads) BuildScene(load);

			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started || !IsLive(b)) continue;
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which calls it on its
			// fixed timestep, zero or more times a frame.
			SendToStarted("FixedUpdate");
			SendToStarted("Update");
			RunRoutines(false);

			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Renderer && ((Renderer)c).isVisible && IsLive((Renderer)c)) go.SendMessage("OnWillRenderObject");
			// OnGUI is called once a frame here, while Unity calls it once for each GUI event,
			// often several times a frame.
			SendToStarted("OnGUI");
			RunRoutines(true);

			Object[] queue = _destroyQueue.ToArray();
			_destroyQueue.Clear();
			foreach (Object obj in queue) DestroyNow(obj);
		}

		private static float FrameTime()
		{
			return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
		}

		private static bool IsLive(Behaviour b)
		{
			return !b.destroyed && b.gameObject.activeSelf && b.enabled;
		}

		private static void SendToStarted(string message)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.started && IsLive(b)) Call(b, message);
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && !c.destroyed && c.awoken) list.Add((MonoBehaviour)c);
			return list;
		}

		private static void BuildScene(Load load)
		{
			int index = load.Scene is int ? (int)load.Scene : _sceneIndex.TryGetValue((string)load.Scene, out int i) ? i : -1;
			KeyValuePair<string, Action> scene;
			if (!_scenes.TryGetValue(index, out scene))
			{
				Debug.LogError("Scene '" + load.Scene + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}

			if (load.Mode == LoadSceneMode.Single)
				foreach (GameObject go in Objects.ToArray())
					if (!go.kept) DestroyNow(go);

			int first = Objects.Count;
			Building = true;
			scene.Value();
			Building = false;
			foreach (GameObject go in Objects.GetRange(first, Objects.Count - first))
				if (go.activeSelf) Wake(go);

			SceneManager.RaiseSceneLoaded(new Scene(scene.Key, index), load.Mode);
			load.Operation.progress = 1;
			load.Operation.isDone = true;
		}

		//awake, then onenable, for each behaviour of an active object that has not woken yet
		internal static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken || c.destroyed) continue;
				c.awoken = true;
				Call(c, "Awake");
				if (!(c is Behaviour) || ((Behaviour)c).enabled) Call(c, "OnEnable");
			}
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null)) _destroyQueue.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component[] parts = go != null ? go.components.ToArray() : obj is Component ? new[] { (Component)obj } : new Component[0];
			foreach (Component c in parts)
			{
				if (c.awoken && c.gameObject.activeSelf && (!(c is Behaviour) || ((Behaviour)c).enabled)) Call(c, "OnDisable");
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
			}
			obj.destroyed = true;
			if (go != null) Objects.Remove(go);
			else if (obj is Component) ((Component)obj).gameObject.components.Remove((Component)obj);
		}

		//messages are called by name, of any visibility, as the engine does
		internal static void Call(Component target, string message, object value = null)
		{
			if (!(target is MonoBehaviour)) return;
			MethodInfo method = FindMethod(target.GetType(), message);
			if (method == null) return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		private static MethodInfo FindMethod(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo method;
			if (_methods.TryGetValue(key, out method)) return method;
			for (Type t = type; t != null && method == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { method = m; break; }
			_methods[key] = method;
			return method;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { Owner = owner, Steps = steps };
			_routines.Add(routine);
			Step(routine);
			return new Coroutine();
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			StartCoroutine(owner, Delayed(owner, methodName, time));
		}

		private static IEnumerator Delayed(MonoBehaviour owner, string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(owner, methodName);
		}

		private static void Step(Routine routine)
		{
			bool more;
			try
			{
				more = routine.Steps.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				_routines.Remove(routine);
				return;
			}
			routine.Wait = routine.Steps.Current;
			routine.Frame = FrameCount;
			if (routine.Wait is WaitForSeconds) routine.Until = Now + ((WaitForSeconds)routine.Wait).seconds - 0.0001;
		}

		private static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine routine in _routines.ToArray())
			{
				if (!_routines.Contains(routine)) continue;
				if (routine.Owner.destroyed || !routine.Owner.gameObject.activeSelf)
				{
					_routines.Remove(routine);
					continue;
				}
				object wait = routine.Wait;
				// Any other yielded value, including a Coroutine or a nested IEnumerator, only
				// waits one frame here, while Unity waits for that nested coroutine to finish.
				bool due = wait is WaitForEndOfFrame ? endOfFrame
					: endOfFrame ? false
					: wait is WaitForSeconds ? Now >= routine.Until
					: wait is AsyncOperation ? ((AsyncOperation)wait).isDone
					: routine.Frame < FrameCount;
				if (due) Step(routine);
			}
		}
	}
}
