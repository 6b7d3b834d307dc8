// Stand-in for the Unity engine: the frame loop, messages, scenes, prefabs, Time, Application, Screen, Resources, Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Messages
		{
			public Action<MonoBehaviour> Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy;
			public Action<MonoBehaviour, Collider> OnTriggerEnter, OnTriggerStay, OnTriggerExit;
			public Action<MonoBehaviour, Collision> OnCollisionEnter, OnCollisionStay, OnCollisionExit;
		}

		sealed class Call { public MonoBehaviour b; public string name; public double due; public float rate; }

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Animation> animations = new List<Animation>();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>(), pendingStart = new List<MonoBehaviour>();
		static MonoBehaviour[] buf = new MonoBehaviour[256];
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Call> calls = new List<Call>();
		static readonly Dictionary<int, Action> loaders = new Dictionary<int, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string), MethodInfo> named = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<string> reported = new HashSet<string>();
		static int building;
		internal static int suppress, pendingLevel = -1;
		static bool destroyedAny;

		public static int frameCount;
		public static bool IsBuildingAsset => building > 0;
		public static bool IsLoading { get; private set; }
		static bool Deferred => IsLoading || building > 0 || suppress > 0;

		public static void RegisterScene(int index, Action load) => loaders[index] = load;
		public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;
		public static IEnumerable<GameObject> SceneObjects => scene.FindAll(g => !g.destroyed);

		public static void Step()
		{
			Time.frameDelta = Time.Frame * Time.timeScale;
			if (pendingStart.Count > 0)
			{
				var starts = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (var b in starts)
					if (b.on && !b.started) { b.started = true; Send(b.msgs.Start, b); }
			}
			Time.fixedAccum += Time.frameDelta;
			while (Time.fixedDeltaTime > 0 && Time.fixedAccum >= Time.fixedDeltaTime - 1e-6)
			{
				Time.fixedAccum -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each(m => m.FixedUpdate);
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Each(m => m.Update);
			foreach (var a in animations) a.Advance();
			RunCalls();
			Each(m => m.LateUpdate);
			RunDestroys();
			if (pendingLevel >= 0) LoadLevel();
			Input.EndFrame();
			Time.now += Time.frameDelta;
			// realtimeSinceStartup advances a fixed Frame per step in this stub, not with the wall
			// clock as in Unity.
			Time.real += Time.Frame;
			frameCount++;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.Frame); i > 0; i--) Step();
		}

		public static void Reset()
		{
			foreach (var g in scene.Concat(assets.Values)) Kill(g.transform);
			scene.Clear(); cameras.Clear(); animations.Clear(); live.Clear(); pendingStart.Clear();
			toDestroy.Clear(); calls.Clear(); loaders.Clear(); prefabs.Clear(); assets.Clear(); reported.Clear();
			building = suppress = frameCount = 0;
			pendingLevel = -1;
			IsLoading = false;
			Time.Reset();
			Input.Reset();
			Screen.width = 800;
			Screen.height = 480;
			PlayerPrefs.Reset();
			Physics.Reset();
			Application.loadedLevel = 0;
			Application.quitRequested = false;
			// Random is reseeded with a fixed 1 here, so runs repeat the same numbers; Unity does
			// not give a fixed seed at start.
			Random.rng = new System.Random(1);
		}
		static void Kill(Transform t)
		{
			t.go.destroyed = true;
			foreach (var c in t.go.components) c.destroyed = true;
			foreach (var c in t.children) Kill(c);
		}

		// Messages -----------------------------------------------------------------

		internal static Messages MessagesOf(Type type)
		{
			if (messages.TryGetValue(type, out var m)) return m;
			m = new Messages();
			foreach (var f in typeof(Messages).GetFields())
			{
				var args = f.FieldType.GetGenericArguments();
				var mi = FindMethod(type, f.Name, args.Length > 1 ? args[1] : null);
				if (mi == null) continue;
				var ps = args.Select(Expression.Parameter).ToArray();
				Expression self = Expression.Convert(ps[0], mi.DeclaringType);
				var call = mi.GetParameters().Length == 0 ? Expression.Call(self, mi) : Expression.Call(self, mi, ps[1]);
				f.SetValue(m, Expression.Lambda(f.FieldType, call, ps).Compile());
			}
			return messages[type] = m;
		}

		static MethodInfo FindMethod(Type t, string name, Type arg)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo bare = null;
				foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					var ps = mi.GetParameters();
					if (ps.Length == 0) bare = mi;
					else if (arg != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)) return mi;
				}
				if (bare != null) return bare;
			}
			return null;
		}

		static void Send(Action<MonoBehaviour> a, MonoBehaviour b)
		{
			if (a == null) return;
			try { a(b); } catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// In this stub each distinct exception, by type, message and site, is printed only
			// once; Unity logs every occurrence.
			if (reported.Add(e.GetType().FullName + e.Message + e.TargetSite)) Console.Error.WriteLine(e);
		}

		static void Each(Func<Messages, Action<MonoBehaviour>> pick)
		{
			int n = 0;
			for (int i = 0; i < live.Count; i++)
			{
				var b = live[i];
				if (b.on) live[n++] = b; else b.listed = false;
			}
			live.RemoveRange(n, live.Count - n);
			if (buf.Length < n) buf = new MonoBehaviour[n * 2];
			live.CopyTo(buf);
			for (int i = 0; i < n; i++)
			{
				var b = buf[i];
				var a = pick(b.msgs);
				if (a != null && b.on && b.started) Send(a, b);
			}
		}

		// Activation -----------------------------------------------------------------

		internal static void Register(Component c)
		{
			if (c is Camera cam) cameras.Add(cam);
			else if (c is Animation a) animations.Add(a);
			else if (c is Rigidbody r) Physics.bodies.Add(r);
			else if (c is Collider col) Physics.colliders.Add(col);
		}

		internal static void Refresh(GameObject go, bool force)
		{
			var p = go.transform.parentT;
			if (!force && go.activeH == (go.activeSelf && (p is null || p.go.activeH))) return;
			var changed = new List<GameObject>();
			Walk(go.transform, force, changed);
			foreach (var g in changed) Sync(g);
		}
		static void Walk(Transform t, bool force, List<GameObject> changed)
		{
			var g = t.go;
			bool h = g.activeSelf && (t.parentT is null || t.parentT.go.activeH);
			if (h == g.activeH && !force) return;
			g.activeH = h;
			changed.Add(g);
			foreach (var c in t.children) Walk(c, force, changed);
		}

		// Brings every behaviour of go in line with its activation: Awake, OnEnable, OnDisable.
		internal static void Sync(GameObject go)
		{
			if (go.isAsset || go.destroyed || Deferred) return;
			var cs = go.components;
			for (int i = 0; i < cs.Count; i++)
			{
				if (!(cs[i] is MonoBehaviour b) || b.destroyed) continue;
				if (!b.awoken)
				{
					if (!go.activeH) continue;
					b.awoken = true;
					Send(b.msgs.Awake, b);
				}
				bool on = go.activeH && b.isEnabled && !go.destroyed;
				if (on == b.on) continue;
				b.on = on;
				if (on)
				{
					if (!b.listed) { b.listed = true; live.Add(b); }
					if (!b.started) pendingStart.Add(b);
					Send(b.msgs.OnEnable, b);
				}
				else Send(b.msgs.OnDisable, b);
			}
		}

		internal static List<Object> Find(Type type, bool first)
		{
			var found = new List<Object>();
			foreach (var g in scene)
			{
				if (g.destroyed || !g.activeH) continue;
				if (type == typeof(GameObject)) found.Add(g);
				else foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				if (first && found.Count > 0) break;
			}
			return found;
		}

		// Invoke ---------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate) =>
			calls.Add(new Call { b = b, name = name, due = Time.now + time, rate = rate });
		internal static void CancelInvoke(MonoBehaviour b, string name) =>
			calls.RemoveAll(c => c.b == b && (name == null || c.name == name));

		static void RunCalls()
		{
			if (calls.Count == 0) return;
			foreach (var c in calls.Where(c => c.due <= Time.now + 1e-5).OrderBy(c => c.due).ToList())
			{
				if (!calls.Contains(c)) continue;
				if (c.rate > 0) c.due += c.rate; else calls.Remove(c);
				if (c.b.destroyed) continue;
				var t = c.b.GetType();
				if (!named.TryGetValue((t, c.name), out var mi))
				{
					for (var s = t; mi == null && s != typeof(MonoBehaviour); s = s.BaseType)
						mi = s.GetMethod(c.name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					named[(t, c.name)] = mi;
				}
				if (mi == null) { Report(new MissingMethodException("Trying to Invoke method: " + t.Name + "." + c.name + " couldn't be called.")); continue; }
				try { mi.Invoke(c.b, null); } catch (Exception e) { Report(e); }
			}
			calls.RemoveAll(c => c.b.destroyed);
		}

		// Destroy, scenes, assets ------------------------------------------------------

		internal static void QueueDestroy(Object o)
		{
			if (!(o is null) && !o.destroyed && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void RunDestroys()
		{
			while (toDestroy.Count > 0)
			{
				var list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (!destroyedAny) return;
			destroyedAny = false;
			scene.RemoveAll(g => g.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			animations.RemoveAll(c => c.destroyed);
			Physics.bodies.RemoveAll(c => c.destroyed);
			Physics.colliders.RemoveAll(c => c.destroyed);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.isAsset) return;
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				var all = new List<GameObject>();
				Collect(go.transform, all);
				foreach (var g in all)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour b && b.on) { b.on = false; Send(b.msgs.OnDisable, b); }
				foreach (var g in all)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour b && b.awoken) Send(b.msgs.OnDestroy, b);
				foreach (var g in all) Kill(g.transform);
			}
			else if (o is Component c && !(c is Transform) && !c.go.isAsset)
			{
				if (c is MonoBehaviour b)
				{
					if (b.on) { b.on = false; Send(b.msgs.OnDisable, b); }
					if (b.awoken) Send(b.msgs.OnDestroy, b);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			destroyedAny = true;
		}
		static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.go);
			foreach (var c in t.children) Collect(c, all);
		}

		static void LoadLevel()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (var g in scene.ToArray())
				if (!g.destroyed && g.transform.parentT is null && !g.keep) DestroyNow(g);
			RunDestroys();
			Application.loadedLevel = level;
			if (loaders.TryGetValue(level, out var load))
			{
				IsLoading = true;
				try { load(); } catch (Exception e) { Report(e); } finally { IsLoading = false; }
			}
			foreach (var g in scene.ToArray()) Sync(g);
		}

		internal static GameObject LoadAsset(string path)
		{
			if (assets.TryGetValue(path, out var a)) return a;
			building++;
			try { a = prefabs.TryGetValue(path, out var build) ? build() : null; }
			catch (Exception e) { Report(e); }
			finally
			{
				// A path with no registered prefab gives an empty GameObject named after its last
				// path segment in this stub, where Unity's Resources.Load returns null.
				if (a is null) a = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				building--;
			}
			return assets[path] = a;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly 1/30 s times timeScale in this stub; in Unity deltaTime
		/// follows the real time each frame took.
		/// </summary>
		internal const float Frame = 1f / 30;
		internal static float frameDelta = Frame;
		internal static double now, real, fixedAccum;
		internal static bool inFixed;
		public static float timeScale = 1;
		public static float fixedDeltaTime = Frame;
		public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
		public static float time => (float)now;
		public static float realtimeSinceStartup => (float)real;
		public static int frameCount => Engine.frameCount;
		internal static void Reset()
		{
			frameDelta = fixedDeltaTime = Frame;
			timeScale = 1;
			now = real = fixedAccum = 0;
			inFixed = false;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool quitRequested;
		/// <summary>
		/// platform is always LinuxPlayer in this stub; Unity reports the platform the game is
		/// actually running on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		public static void Quit() => quitRequested = true;
	}

	public static class Screen
	{
		/// <summary>
		/// Screen width and height can be set directly in this stub; in Unity they are read-only
		/// and follow the real screen or window.
		/// </summary>
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.LoadAsset(path);
		/// <summary>
		/// UnloadUnusedAssets does nothing in this stub; Unity frees assets nothing refers to.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		static readonly bool log = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
		/// <summary>
		/// isDebugBuild is fixed to false in this stub; Unity gives true in the editor and in
		/// development builds.
		/// </summary>
		public static bool isDebugBuild => false;
		/// <summary>
		/// Log and LogError print only when the UNITY_LOG environment variable is 1; Unity logs
		/// them unconditionally.
		/// </summary>
		public static void Log(object message) { if (log) Console.Error.WriteLine(message); }
		public static void LogError(object message) { if (log) Console.Error.WriteLine(message); }
	}
}
