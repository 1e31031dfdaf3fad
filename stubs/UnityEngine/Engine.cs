// Stand-in for the Unity engine: the machinery that the host drives (register scenes and assets,
// load a scene, run one frame, send application pause), and the lifecycle, coroutines, invokes,
// cloning and destruction that Unity runs for the game's behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> pending = new List<Component>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		static string pendingScene;
		static AsyncOperation pendingAsync;
		static string pendingAsyncScene;

		/// <summary>Exceptions thrown by the game's callbacks: logged and passed over, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static string ActiveScene { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>An asset that Resources.Load gives for the path; a GameObject becomes a prefab.</summary>
		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go) MarkAsset(go.transform);
		}

		static void MarkAsset(Transform t)
		{
			t.gameObject.isAsset = true;
			objects.Remove(t.gameObject);
			foreach (Transform c in t.children) MarkAsset(c);
		}

		internal static GameObject Placeholder(string name)
		{
			GameObject go = new GameObject(name);
			MarkAsset(go.transform);
			return go;
		}

		/// <summary>Runs a builder as a scene load does: Awake and OnEnable come once every object is set.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			List<Component> list = pending.ToList();
			pending.Clear();
			foreach (MonoBehaviour mb in list.OfType<MonoBehaviour>())
				if (!mb.destroyed && !mb.gameObject.isAsset && mb.gameObject.activeInHierarchy) Awaken(mb);
		}

		/// <summary>Loads a scene at once (the first scene); the game's own loads wait for the end of the frame.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			ActiveScene = name;
			Build(scenes[name]);
		}

		internal static void RequestScene(string name) { pendingScene = name; }
		internal static void RequestSceneAsync(string name, AsyncOperation op)
		{
			pendingAsync = op;
			pendingAsyncScene = name;
			op.frame = Time.frameCount;
		}

		public static void SendPause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours(false)) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>One frame of the given real length: Start, FixedUpdate, Update, invokes, coroutines, end of frame.</summary>
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			// Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, a long frame here
			// advances time by its full scaled length.
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			List<MonoBehaviour> list = Behaviours(true);
			foreach (MonoBehaviour mb in list)
				if (!mb.started && Runnable(mb)) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs once per frame with the frame's deltaTime, unlike Unity, which runs
			// it zero or more times per frame on a fixed timestep.
			foreach (MonoBehaviour mb in list) if (mb.started && Runnable(mb)) Call(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in list) if (mb.started && Runnable(mb)) Call(mb, "Update");
			foreach (InvokeCall call in invokes.ToList())
			{
				if (call.owner.destroyed) { invokes.Remove(call); continue; }
				if (Time.time < call.next) continue;
				if (call.rate < 0f) invokes.Remove(call); else call.next += Math.Max(call.rate, 0.0001f);
				Call(call.owner, call.method);
			}
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && Ready(c)) Step(c);
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.current is WaitForEndOfFrame) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<Object, float> d in destroys.ToList())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
			// A LoadSceneAsync request finishes on a later frame, and progress jumps from 0 to 1;
			// in Unity, progress rises while loading and holds at 0.9 while allowSceneActivation
			// is false.
			if (pendingAsync != null && pendingAsync.frame < Time.frameCount && pendingAsync.allowSceneActivation)
			{
				AsyncOperation op = pendingAsync;
				pendingAsync = null;
				LoadScene(pendingAsyncScene);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		static bool Runnable(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours(bool enabledOnly)
		{
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
				.Where(mb => mb.awoken && (!enabledOnly || mb.enabled)).ToList();
		}

		internal static IEnumerable<GameObject> LiveObjects() { return objects.ToList(); }
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			if (building > 0) pending.Add(c);
			else if (c is MonoBehaviour mb && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToList())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		/// <summary>Sends Awake, OnEnable and OnDisable to the behaviours whose activity a change turns.</summary>
		internal static void ChangeActive(GameObject root, Action change)
		{
			var before = Tree(root).Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
			change();
			if (building > 0 || root.isAsset) return;
			foreach (KeyValuePair<GameObject, bool> entry in before)
			{
				bool now = entry.Key.activeInHierarchy;
				if (now == entry.Value || entry.Key.destroyed) continue;
				foreach (MonoBehaviour mb in entry.Key.components.OfType<MonoBehaviour>().ToList())
				{
					if (now) Awaken(mb);
					else if (mb.awoken)
					{
						if (mb.enabled) Call(mb, "OnDisable");
						StopCoroutines(c => c.owner == mb);
					}
				}
			}
		}

		/// <summary>Calls a message by name, whatever its access, as Unity does; an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			string key = mb.GetType().FullName + "." + name + args.Length;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = mb.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Report(e); return; }
			c.current = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			if (c.current is IEnumerator nested) c.current = StartCoroutine(c.owner, nested);
		}

		static bool Ready(Coroutine c)
		{
			if (c.owner.destroyed) { c.done = true; return false; }
			switch (c.current)
			{
				case WaitForSeconds w: return Time.time >= c.resumeAt;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				case WaitForEndOfFrame e: return false;
				default: return c.frame < Time.frameCount;
			}
		}

		internal static void StopCoroutines(Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines.Where(match).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, next = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) destroys.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.MinValue));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is Component comp && !(obj is Transform))
			{
				if (comp is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				comp.gameObject.components.Remove(comp);
				Kill(comp);
				return;
			}
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			List<GameObject> tree = Tree(go).ToList();
			foreach (MonoBehaviour mb in tree.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
			foreach (MonoBehaviour mb in tree.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
				Call(mb, "OnDestroy");
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				objects.Remove(g);
				g.destroyed = true;
				foreach (Component c in g.components) Kill(c);
			}
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(x => x.owner == mb);
				CancelInvoke(mb, null);
			}
		}

		/// <summary>Instantiate: copies the hierarchy, its components and their serialized fields;
		/// references into the copied hierarchy point at the copies.</summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(original, null, map, pairs);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (KeyValuePair<Component, Component> p in pairs) Added(p.Value);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.activeSelfValue = src.activeSelfValue;
			if (src.transform is RectTransform rect)
			{
				dst.AddComponent<RectTransform>();
				((RectTransform)dst.transform).sizeDelta = rect.sizeDelta;
			}
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null) { dst.transform.parentValue = parent; parent.children.Add(dst.transform); }
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = dst;
				dst.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, dst.transform, map, pairs);
			return dst;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).SetEnabledQuietly(b.enabled);
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool own = t.Assembly != typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Field types are not checked as Unity checks them: a field Unity would not
					// serialize, such as a Dictionary, is copied here by reference, and a plain
					// serializable class is shared with the clone where Unity gives the clone its
					// own copy.
					if (f.IsNotSerialized || (own && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is UnityEventBase e) return e.CloneWith(x => (Object)Remap(x, map));
			// Only generic lists are copied item by item; an array is shared with the clone,
			// whereas Unity gives the clone its own array.
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		sealed class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object current;
		internal bool done;
		internal int frame;
		internal float resumeAt;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal int frame;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestSceneAsync(sceneName, op);
			return op;
		}
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
	}
}
