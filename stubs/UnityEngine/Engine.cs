// Stand-in for the engine's player loop: object registry, messages, coroutines, time, destruction, cloning and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float FrameTime = 0.02f;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Behaviour> behaviours = new List<Behaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		private static List<Behaviour> pendingWake;
		private static int buildDepth;

		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string pendingScene;
		internal static bool quit;
		internal static int frameCount;

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToList())
				DestroyNow(go, false);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			Application.loading = false;
			quit = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics2D.Reset();
			Random.Seed(0);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => go.InScene).ToList();
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().Where(c => !c.destroyed).ToList();
		}

		#region Build scope: Awake and OnEnable wait until the objects are built, as in a scene load

		internal static void Build(Action build)
		{
			if (buildDepth++ == 0)
				pendingWake = new List<Behaviour>();
			try
			{
				build();
			}
			finally
			{
				if (--buildDepth == 0)
				{
					List<Behaviour> wake = pendingWake;
					pendingWake = null;
					foreach (Behaviour b in wake)
					{
						if (!b.destroyed && !b.awoken && b.gameObject.InScene && b.gameObject.activeInHierarchy)
							Wake(b);
					}
				}
			}
		}

		internal static void Wake(GameObject go)
		{
			if (!go.InScene)
				return;
			foreach (Component c in go.components.ToList())
				Wake(c);
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
					Wake(child.gameObject);
			}
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed || !b.gameObject.InScene || !b.gameObject.activeInHierarchy)
				return;
			if (pendingWake != null)
			{
				pendingWake.Add(b);
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				behaviours.Add(b);
				Call(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				Call(b, "OnEnable");
		}

		internal static void Sleep(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
					Sleep(child.gameObject);
			}
			foreach (Component c in go.components.ToList())
			{
				if (c is Behaviour b && b.awoken && b.enabled)
					Call(b, "OnDisable");
			}
			coroutines.RemoveAll(co => co.owner.gameObject == go);
		}

		#endregion

		#region Messages

		private static MethodInfo FindMethod(Type type, string name)
		{
			(Type, string) key = (type, name);
			if (methodCache.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null)
					break;
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool Call(Component target, string method, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), method);
			if (m == null)
				return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine && target is MonoBehaviour mb)
				StartCoroutine(mb, routine);
			return true;
		}

		private static void Broadcast(string method, Func<Behaviour, bool> filter = null)
		{
			foreach (Behaviour b in behaviours.ToList())
			{
				if (b.isActiveAndEnabled && b.awoken && (filter == null || filter(b)))
					Call(b, method);
			}
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		private static void Advance(Coroutine co)
		{
			while (true)
			{
				if (co.stack.Count == 0)
				{
					co.done = true;
					coroutines.Remove(co);
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					coroutines.Remove(co);
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = yielded;
				co.waitStart = yielded is WaitForSecondsRealtime ? Time.realtimeSinceStartup : Time.time;
				return;
			}
		}

		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co))
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(co);
					continue;
				}
				object wait = co.wait;
				bool ready;
				if (wait is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (wait is WaitForSeconds s)
					ready = Time.time - co.waitStart >= s.seconds - 1e-4f;
				else if (wait is WaitForSecondsRealtime r)
					ready = Time.realtimeSinceStartup - co.waitStart >= r.seconds - 1e-4f;
				else if (wait is Coroutine other)
					ready = other.done;
				else
					ready = co.startFrame != frameCount;
				if (ready)
					Advance(co);
			}
		}

		#endregion

		#region Frame loop

		internal static void Frame()
		{
			frameCount++;
			Time.BeginFrame();
			RunStarts();
			while (Time.StepFixed())
			{
				Broadcast("FixedUpdate");
				Physics2D.Step();
			}
			RunStarts();
			Broadcast("Update");
			ResumeCoroutines(false);
			Animator.Tick();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.EndFrame();
			ResumeCoroutines(true);
			EndOfFrame();
			Input.EndFrame();
		}

		internal static void RunStarts()
		{
			foreach (Behaviour b in behaviours.ToList())
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		private static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, double> d in destroyQueue.ToList())
			{
				if (d.Value <= Time.timeAsDouble + 1e-6)
				{
					destroyQueue.Remove(d);
					if (d.Key is GameObject go)
						DestroyNow(go, true);
					else if (d.Key is Component c && !c.destroyed)
						DestroyComponent(c);
					else
						d.Key.destroyed = true;
				}
			}
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(o => o.destroyed || !o.InScene);
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (IsNullOrQueued(obj))
				return;
			if (t <= 0)
				obj.destroyQueued = true;
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + t));
		}

		private static bool IsNullOrQueued(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed || obj.destroyQueued;
		}

		private static void DestroyNow(GameObject go, bool messages)
		{
			if (go.destroyed)
				return;
			if (messages && go.InScene && go.activeInHierarchy)
				Sleep(go);
			DestroyTree(go, messages);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
		}

		private static void DestroyTree(GameObject go, bool messages)
		{
			foreach (Transform child in go.transform.children.ToList())
				DestroyTree(child.gameObject, messages);
			foreach (Component c in go.components.ToList())
			{
				if (messages && c is Behaviour b && b.awoken)
					Call(b, "OnDestroy");
				c.destroyed = true;
			}
			coroutines.RemoveAll(co => co.owner.gameObject == go);
			go.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.awoken)
			{
				if (b.enabled && b.gameObject.activeInHierarchy)
					Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			coroutines.RemoveAll(co => co.owner == c);
		}

		#endregion

		#region Scenes

		internal static void LoadScene(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
				throw new ArgumentException("Scene not registered: " + name);
			foreach (GameObject go in objects.Where(o => !o.persistent && o.transform.parent == null && !o.isPrefab).ToList())
				DestroyNow(go, true);
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			destroyQueue.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			Build(scenes[index].Value);
			foreach (Behaviour b in behaviours.ToList())
			{
				if (b.isActiveAndEnabled)
					Call(b, "OnLevelWasLoaded", index);
			}
			Application.loading = false;
		}

		#endregion

		#region Instantiate: deep copy of a hierarchy with the references inside it remapped

		internal static Object Clone(Object original)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CloneTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
				{
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				}
				copy.transform.localPosition = source.transform.position;
				copy.transform.localRotation = source.transform.rotation;
				copy.transform.localScale = source.transform.lossyScale;
				copy.name = source.name + "(Clone)";
			});
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform.GetType());
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			foreach (Component c in source.components.Skip(1))
			{
				if (c.destroyed)
					continue;
				Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(componentCopy);
				map[c] = componentCopy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			foreach (Component c in copy.components.Skip(1))
				Wake(c);
			return copy;
		}

		private static bool IsEngineType(Type t)
		{
			return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		}

		private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields are copied for types outside the engine, so a private
					// field marked SerializeField keeps whatever the constructor gives it in the
					// clone, unlike Unity's Instantiate, which copies it.
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || IsEngineType(t)))
						continue;
					if (!TryCopyValue(f.GetValue(from), f.FieldType, map, out object value))
						continue;
					f.SetValue(to, value);
				}
			}
		}

		private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || type.IsValueType && !(value is IEnumerable))
				return true;
			if (value is Object o)
			{
				copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
				return true;
			}
			if (value is Array array)
			{
				Array arrayCopy = (Array)array.Clone();
				for (int i = 0; i < arrayCopy.Length; i++)
				{
					object element = arrayCopy.GetValue(i);
					if (element != null && TryCopyValue(element, element.GetType(), map, out object elementCopy))
						arrayCopy.SetValue(elementCopy, i);
				}
				copy = arrayCopy;
				return true;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object element in list)
					listCopy.Add(element != null && TryCopyValue(element, element.GetType(), map, out object elementCopy) ? elementCopy : element);
				copy = listCopy;
				return true;
			}
			if (value is Events.UnityEventBase e)
			{
				copy = e.CloneFor(map);
				return true;
			}
			if (value is Delegate)
				return false;
			Type actual = value.GetType();
			if (IsEngineType(actual))
				return true;
			if (actual.IsSerializable && (actual.Namespace == null || !actual.Namespace.StartsWith("System")))
			{
				copy = Activator.CreateInstance(actual, true);
				CopyFields(value, copy, actual, map);
				return true;
			}
			return false;
		}

		#endregion
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly int startFrame;
		internal object wait;
		internal float waitStart;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
			startFrame = Engine.frameCount;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public static class Time
	{
		private static double now, fixedNow, realtime;
		private static float delta;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			now = fixedNow = realtime = 0;
			delta = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixed = false;
		}

		private static bool inFixed;

		internal static double timeAsDouble
		{
			get { return now; }
		}

		internal static void BeginFrame()
		{
			inFixed = false;
			// Every frame advances game time by the fixed 0.02 seconds times timeScale, however
			// long the frame really takes, whereas Unity measures each frame.
			delta = Engine.FrameTime * timeScale;
			now += delta;
			// Real time also grows by the fixed frame time on each frame here, not by the wall
			// clock as in Unity, so WaitForSecondsRealtime counts frames just as WaitForSeconds
			// does at a time scale of 1.
			realtime += Engine.FrameTime;
		}

		internal static bool StepFixed()
		{
			if (fixedDeltaTime <= 0 || fixedNow + fixedDeltaTime > now + 1e-6)
			{
				inFixed = false;
				return false;
			}
			fixedNow += fixedDeltaTime;
			inFixed = true;
			return true;
		}

		public static float deltaTime
		{
			get { return inFixed ? fixedDeltaTime : delta; }
		}

		public static float time
		{
			get { return (float)now; }
		}

		public static float fixedTime
		{
			get { return (float)fixedNow; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realtime; }
		}
	}

	public static class Application
	{
		internal static bool loading;
		internal static string loadedLevelName = "";

		public static bool isLoadingLevel
		{
			get { return loading; }
		}

		public static void LoadLevel(string name)
		{
			loading = true;
			Engine.pendingScene = name;
		}

		public static void Quit()
		{
			// Quitting here only logs and sets the flag that stops the host's frame loop; no
			// object is sent OnApplicationQuit, which Unity sends before closing.
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				// Only Portuguese and Spanish are told apart here, and every other language,
				// French included, gives English, where Unity reports the device's own language or
				// Unknown.
				string lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return lang == "pt" ? SystemLanguage.Portuguese : lang == "es" ? SystemLanguage.Spanish : SystemLanguage.English;
			}
		}
	}
}
