// Stand-in for the engine's player loop: object registry and Find, script lifecycle, messages,
// coroutines, Invoke, deferred Destroy, Instantiate, scene loading and the frame loop. The members
// marked "stand-in only" are what the start program (host/) drives; the scripts never call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal bool done;
		internal long frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction, IWaitable
	{
		internal float _progress;
		internal bool _isDone;

		public bool isDone { get { return _isDone; } }

		public float progress { get { return _progress; } }

		public bool keepWaiting { get { return !_isDone; } }
	}

	/// <summary>Stand-in only: the loop and registry that the start program drives.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		public const float FixedTime = 0.02f;

		internal static bool buildingPrefab;
		static int building;
		static long orderCounter;
		static long frameCount;
		static float fixedAccumulator;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
		static readonly Dictionary<string, List<GameObject>> byTag = new Dictionary<string, List<GameObject>>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<Behaviour> engineParts = new List<Behaviour>();
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> sceneSetups = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static string pendingScene;
		internal static AsyncOperation pendingOperation;
		internal static int asyncFrames;
		internal static string loadedLevelName = "";
		internal static int loadedLevel = -1;
		internal static bool quitRequested;

		/// <summary>Stand-in only: every log line, for the start program to print.</summary>
		public static Action<string, LogType> LogSink;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		internal static long NextOrder()
		{
			return ++orderCounter;
		}

		public static bool QuitRequested { get { return quitRequested; } }

		public static long FrameCount { get { return frameCount; } }

		// ---------- registry ----------

		internal static void Register(GameObject go)
		{
			roots.Add(go);
			Retag(go, null);
		}

		internal static void Rename(GameObject go, string old)
		{
			List<GameObject> list;
			if (old != null && byName.TryGetValue(old, out list)) list.Remove(go);
			if (go.destroyed) return;
			if (!byName.TryGetValue(go.name, out list)) byName[go.name] = list = new List<GameObject>();
			list.Add(go);
		}

		internal static void Retag(GameObject go, string old)
		{
			List<GameObject> list;
			if (old != null && byTag.TryGetValue(old, out list)) list.Remove(go);
			if (go.destroyed) return;
			if (!byTag.TryGetValue(go.tag, out list)) byTag[go.tag] = list = new List<GameObject>();
			if (!list.Contains(go)) list.Add(go);
		}

		internal static void RootRemoved(GameObject go)
		{
			roots.Remove(go);
		}

		internal static void RootAdded(GameObject go)
		{
			if (!go.destroyed) roots.Add(go);
		}

		internal static GameObject Find(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			List<GameObject> list;
			if (!byName.TryGetValue(parts[parts.Length - 1], out list)) return null;
			GameObject best = null;
			foreach (GameObject go in list)
			{
				if (!go.live || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentInternal;
					ok = t != null && t.gameObject.name == parts[i];
				}
				if (ok && rooted && t.parentInternal != null) ok = false;
				if (ok && (best == null || go.order < best.order)) best = go;
			}
			return best;
		}

		internal static GameObject[] FindAllWithTag(string tag)
		{
			List<GameObject> list;
			List<GameObject> found = new List<GameObject>();
			if (byTag.TryGetValue(tag, out list))
				foreach (GameObject go in list)
					if (go.live && go.activeInHierarchy) found.Add(go);
			found.Sort((a, b) => a.order.CompareTo(b.order));
			return found.ToArray();
		}

		// ---------- lifecycle ----------

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (b is MonoBehaviour) scripts.Add((MonoBehaviour)b);
			else engineParts.Add(b);
			GameObject go = c.gameObject;
			if (!go.live) return;
			if (building > 0) { pendingAwake.Add(b); return; }
			if (go.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			if (b is MonoBehaviour) Call(b, "Awake", null, false);
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (b._enabled) Enable(b);
		}

		static void Enable(Behaviour b)
		{
			if (b is MonoBehaviour) Call(b, "OnEnable", null, false);
			else b.EngineEnable();
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (value) Enable(b);
			else if (b is MonoBehaviour) Call(b, "OnDisable", null, false);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (building > 0)
			{
				if (active) CollectPending(go);
				return;
			}
			foreach (Behaviour b in Behaviours(go))
			{
				if (b.destroyed || b.gameObject.activeInHierarchy != active) continue;
				if (active)
				{
					if (!b.awoken) Wake(b);
					else if (b._enabled) Enable(b);
				}
				else if (b.awoken)
				{
					if (b._enabled && b is MonoBehaviour) Call(b, "OnDisable", null, false);
					if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
				}
			}
		}

		static void CollectPending(GameObject go)
		{
			foreach (Behaviour b in Behaviours(go))
				if (!b.awoken && !pendingAwake.Contains(b)) pendingAwake.Add(b);
		}

		internal static void ParentChanged(GameObject go, bool wasActive)
		{
			if (!go.live && go.transform.parentInternal != null && go.transform.parentInternal.gameObject.isPrefab)
			{
				MarkPrefab(go);
				return;
			}
			bool now = go.activeInHierarchy;
			if (go.live && now != wasActive) ActivationChanged(go, now);
		}

		static void MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (Transform c in go.transform.ChildList) MarkPrefab(c.gameObject);
		}

		static List<Behaviour> Behaviours(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			CollectBehaviours(go, list);
			return list;
		}

		static void CollectBehaviours(GameObject go, List<Behaviour> list)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour) list.Add((Behaviour)c);
			foreach (Transform t in go.transform.Children()) CollectBehaviours(t.gameObject, list);
		}

		/// <summary>Stand-in only: objects created inside build() are prefabs: outside the scene, no messages.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			GameObject go = new GameObject(name);
			try { build(go); }
			finally { buildingPrefab = was; }
			return go;
		}

		// ---------- messages ----------

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			lock (methodCache)
			{
				if (!methodCache.TryGetValue(type, out cache)) methodCache[type] = cache = new Dictionary<string, MethodInfo>();
				MethodInfo found;
				if (cache.TryGetValue(name, out found)) return found;
				found = null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
						if (found == null || m.GetParameters().Length < found.GetParameters().Length) found = m;
					}
				}
				cache[name] = found;
				return found;
			}
		}

		static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(type, name);
			if (m == null || !hasArg || m.GetParameters().Length == 1) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length == 1 && Convertible(arg, c.GetParameters()[0].ParameterType)) return c;
			return m;
		}

		static bool Convertible(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg)) return true;
			return arg is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum;
		}

		/// <summary>Calls a method by name on one script; returns what it returns.</summary>
		internal static object Call(Behaviour target, string name, object arg, bool hasArg, bool asMessage = true)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg, hasArg);
			if (m == null) return null;
			return Invoke(target, m, arg, asMessage);
		}

		static object Invoke(Behaviour target, MethodInfo m, object arg, bool asMessage)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object v = arg;
				if (v != null && !pt.IsInstanceOfType(v))
				{
					try { v = pt.IsEnum ? Enum.ToObject(pt, v) : Convert.ChangeType(v, pt); }
					catch (Exception) { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": wrong argument type"); return null; }
				}
				else if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
				args = new object[] { v };
			}
			try
			{
				object r = m.Invoke(target, args);
				if (asMessage && r is IEnumerator && target is MonoBehaviour)
				{
					StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
					return null;
				}
				return r;
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		/// <summary>A message to every script of the object: SendMessage, engine callbacks.</summary>
		internal static bool Send(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, arg, hasArg);
				if (m == null) continue;
				any = true;
				Invoke(mb, m, arg, true);
			}
			return any;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogException(e);
		}

		// ---------- coroutines and Invoke ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.frame = frameCount;
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.done = true;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					co.done = true;
					LogException(e);
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.waitingFor = y;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			object y = co.waitingFor;
			if (y is WaitForSeconds) return Time.time >= co.resumeAt;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is IWaitable) return !((IWaitable)y).keepWaiting;
			// Any other yielded value resumes at the next frame's coroutine pass in this stub,
			// while Unity resumes a WaitForEndOfFrame at the end of the same frame and a
			// WaitForFixedUpdate after the next physics step.
			return true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			Invocation i = new Invocation();
			i.owner = owner;
			i.method = method;
			i.time = Time.time + delay;
			invokes.Add(i);
		}

		// ---------- destroy and instantiate ----------

		internal static void QueueDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Transform p = go.transform.parentInternal;
				DestroyTree(go, go.activeInHierarchy);
				if (p != null) p.ChildList.Remove(go.transform);
				else roots.Remove(go);
				return;
			}
			Component c = (Component)obj;
			// In this stub, destroying a Transform destroys its whole GameObject, while Unity
			// refuses that call with an error and destroys nothing.
			if (c is Transform) { DestroyNow(c.gameObject); return; }
			DestroyComponent(c, c.gameObject.activeInHierarchy);
			c.gameObject.components.Remove(c);
		}

		static void DestroyTree(GameObject go, bool active)
		{
			active = active && go._activeSelf;
			foreach (Transform t in go.transform.Children()) DestroyTree(t.gameObject, active);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
			go.destroyed = true;
			Rename(go, go.name);
			Retag(go, go.tag);
		}

		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed && c.gameObject.live)
			{
				if (active && mb._enabled) Call(mb, "OnDisable", null, false);
				Call(mb, "OnDestroy", null, false);
				StopCoroutines(mb);
			}
			c.destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject;
			if (src == null) src = ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasPrefab = buildingPrefab;
			buildingPrefab = false;
			building++;
			GameObject copy;
			try
			{
				copy = CloneTree(src, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				copy.name = src.name + "(Clone)";
				copy.transform._localPosition = pos ?? src.transform.position;
				copy.transform._localRotation = rot ?? src.transform.rotation;
				copy.transform._localScale = src.transform.lossyScale;
			}
			finally
			{
				building--;
				buildingPrefab = wasPrefab;
			}
			FlushPending();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go._activeSelf = src._activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.transform._localPosition = src.transform._localPosition;
			go.transform._localRotation = src.transform._localRotation;
			go.transform._localScale = src.transform._localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
				ComponentAdded(n);
			}
			foreach (Transform child in src.transform.ChildList)
			{
				if (child.destroyed) continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parentInternal = go.transform;
				go.transform.ChildList.Add(cc.transform);
				roots.Remove(cc);
			}
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> CopiedFields(Type type)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				bool engineType = t.Assembly != type.Assembly || t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "Plugins";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!engineType && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)) continue;
					list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to)._enabled = ((Behaviour)from)._enabled;
			foreach (FieldInfo f in CopiedFields(from.GetType()))
				f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				if (a.Rank == 1)
					for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Other reference values, such as an instance of a serializable class, end up shared
			// between the original and the clone in this stub. Unity's Instantiate gives the clone
			// its own serialized copy.
			return value;
		}

		static void FlushPending()
		{
			if (building > 0) return;
			while (pendingAwake.Count > 0)
			{
				Behaviour[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Behaviour b in list)
					if (!b.destroyed && b.gameObject.live && b.gameObject.activeInHierarchy) Wake(b);
			}
		}

		// ---------- scenes ----------

		/// <summary>Stand-in only: registers the setup that builds a scene by name (build order = call order).</summary>
		public static void RegisterScene(string name, Action setup)
		{
			if (!sceneSetups.ContainsKey(name)) sceneOrder.Add(name);
			sceneSetups[name] = setup;
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;
		}

		internal static void RequestScene(string name, AsyncOperation op)
		{
			pendingScene = name;
			pendingOperation = op;
			// An async load here always takes a fixed time. Progress rises by 0.05 at each frame
			// end and reaches 0.9 at the 18th, counting the frame of the request. The scene then
			// loads at the 21st frame end with progress 1. In Unity the time depends on the scene.
			asyncFrames = op != null ? 20 : 0;
		}

		/// <summary>Stand-in only: loads a scene now (the first scene).</summary>
		public static void LoadScene(string name)
		{
			// In this stub every root that is not kept is destroyed before the scene name is
			// looked up, so an unknown name leaves an empty world. Unity checks the scene first
			// and keeps the current one.
			foreach (GameObject go in roots.ToArray())
				if (!go.kept && !go.isPrefab) DestroyNow(go);
			Action setup;
			if (!sceneSetups.TryGetValue(name, out setup))
			{
				Debug.LogError("Scene '" + name + "' is not set up yet");
				return;
			}
			loadedLevelName = name;
			loadedLevel = sceneOrder.IndexOf(name);
			Time.levelStart = Time.time;
			building++;
			try { setup(); }
			catch (Exception e) { LogException(e); }
			finally { building--; }
			FlushPending();
			Debug.Log("Loaded scene " + name);
		}

		// ---------- the loop ----------

		/// <summary>Stand-in only: runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();
			FlushPending();
			Physics2D.Pointer();
			foreach (MonoBehaviour mb in Runnable()) StartScript(mb);
			if (Time.timeScale > 0f)
			{
				fixedAccumulator += FrameTime * Time.timeScale;
				while (fixedAccumulator >= FixedTime - 1e-6f)
				{
					fixedAccumulator -= FixedTime;
					Time.inFixed = true;
					foreach (MonoBehaviour mb in Runnable())
						if (mb.started) Call(mb, "FixedUpdate", null, false);
					try { Physics2D.Step(FixedTime); }
					catch (Exception e) { LogException(e); }
					Time.inFixed = false;
				}
			}
			foreach (MonoBehaviour mb in Runnable())
			{
				StartScript(mb);
				if (!mb.destroyed && mb._enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update", null, false);
			}
			foreach (Behaviour b in engineParts.ToArray())
				if (!b.destroyed && b.awoken && b._enabled && b.gameObject.live && b.gameObject.activeInHierarchy)
				{
					try { b.EngineUpdate(Time.deltaTime); }
					catch (Exception e) { LogException(e); }
				}
			// This stub's frame never sends LateUpdate, while Unity calls it on enabled scripts
			// after Update and the coroutine pass.
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.frame == frameCount) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.time > Time.time) continue;
				invokes.Remove(i);
				if (i.owner && i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method, null, false);
			}
			EndOfFrame();
		}

		static void StartScript(MonoBehaviour mb)
		{
			if (mb.started) return;
			mb.started = true;
			Call(mb, "Start", null, false);
		}

		static IEnumerable<MonoBehaviour> Runnable()
		{
			scripts.RemoveAll(s => s.destroyed);
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (!mb.destroyed && mb.awoken && mb._enabled && mb.gameObject.live && mb.gameObject.activeInHierarchy) yield return mb;
		}

		static void EndOfFrame()
		{
			StandInFlushDestroyed();
			engineParts.RemoveAll(b => b.destroyed);
			PlayerPrefs.Flush();
			if (pendingScene != null)
			{
				if (asyncFrames > 0)
				{
					asyncFrames--;
					pendingOperation._progress = Math.Min(0.9f, pendingOperation._progress + 0.9f / 18f);
					return;
				}
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				pendingOperation = null;
				LoadScene(name);
				if (op != null)
				{
					op._progress = 1f;
					op._isDone = true;
				}
			}
		}

		/// <summary>Stand-in only: objects whose Destroy is due go now. The host calls it after a tap's
		/// messages, which NGUI's camera delivers in a frame's Update, so they are gone at that frame's
		/// end, before the next physics step.</summary>
		public static void StandInFlushDestroyed()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (destroyQueue[i].Key > Time.time) continue;
				Object o = destroyQueue[i].Value;
				destroyQueue.RemoveAt(i--);
				DestroyNow(o);
			}
		}

		/// <summary>Stand-in only: an engine callback sent to every active script (OnApplicationPause...).</summary>
		public static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in Runnable()) Call(mb, message, arg, arg != null);
		}

		/// <summary>Stand-in only: the scene's root objects, for the host's tree listing.</summary>
		public static List<GameObject> Roots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in roots)
				if (go.live) list.Add(go);
			return list;
		}

		/// <summary>Stand-in only: finds an object by path, inactive ones included.</summary>
		public static GameObject FindAny(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			List<GameObject> list;
			if (!byName.TryGetValue(parts[parts.Length - 1], out list)) return null;
			GameObject best = null;
			foreach (GameObject go in list)
			{
				if (!go.live) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentInternal;
					ok = t != null && t.gameObject.name == parts[i];
				}
				if (!ok) continue;
				if (best == null || (go.activeInHierarchy && !best.activeInHierarchy) || (go.activeInHierarchy == best.activeInHierarchy && go.order < best.order)) best = go;
			}
			return best;
		}
	}
}
