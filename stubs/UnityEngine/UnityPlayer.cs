// Stands in for the Unity engine: the player's part - object registry, messages, frame loop, coroutines, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class UnityPlayer
	{
		internal class SceneData { public int Handle; public string Name; public bool Loaded = true; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> comps = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<SceneData> scenes = new List<SceneData>();
		static readonly List<Action> sceneOps = new List<Action>();
		static int nextScene = 3, buildDepth, buildStart;
		internal static int activeScene = 1, loadingScene;
		internal const int KeepScene = 2;

		/// <summary>True between BeginScene and EndScene: components get no Awake when added.</summary>
		public static bool Building { get { return buildDepth > 0; } }
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>Game seconds one frame lasts (unscaled).</summary>
		public static float FrameTime = 0.02f;
		/// <summary>Receives everything the player prints (Debug.Log, exceptions); stdout by default.</summary>
		public static Action<string> Output = s => Console.WriteLine(s);

		static UnityPlayer() { Reset(); }

		/// <summary>Destroys everything and resets time, input, prefs cache and scenes (for tests).</summary>
		public static void Reset()
		{
			foreach (var c in comps) c.IsDestroyed = true;
			foreach (var g in objects) g.IsDestroyed = true;
			objects.Clear(); comps.Clear(); routines.Clear(); doomed.Clear(); sceneOps.Clear();
			scenes.Clear();
			scenes.Add(new SceneData { Handle = 1, Name = "Main" });
			scenes.Add(new SceneData { Handle = KeepScene, Name = "DontDestroyOnLoad" });
			activeScene = 1; loadingScene = 0; buildDepth = 0; QuitRequested = false; focused = false;
			Time.ResetClock(); Input.ResetState(); PlayerPrefs.ResetCache(); Screen.ResetState(); Application.ResetState();
			Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
			Physics.queriesHitTriggers = true; GUIUtility.systemCopyBuffer = ""; FrameTime = 0.02f; Time.maximumDeltaTime = 0.3333333f;
			// The fixed seed gives the same random numbers after every reset and run, while a
			// Unity player seeds differently at each start.
			Random.InitState(12345);
		}

		// ---------- scenes ----------
		/// <summary>Starts building a scene (the main one when name is null): new objects join it, wake-up waits for EndScene.</summary>
		public static void BeginScene(string name = null)
		{
			if (buildDepth++ > 0) return;
			buildStart = comps.Count;
			if (name != null)
			{
				var s = new SceneData { Handle = nextScene++, Name = name };
				scenes.Add(s); loadingScene = s.Handle;
			}
			else loadingScene = activeScene;
		}

		/// <summary>Fills blank placeholders for unset serialized fields, then Awake/OnEnable in creation order.</summary>
		public static void EndScene()
		{
			if (buildDepth == 0 || --buildDepth > 0) return;
			for (int i = buildStart; i < comps.Count; i++)
				if (comps[i] is MonoBehaviour mb && !mb.IsDestroyed && !IsStubType(mb.GetType())) Placeholders.Fill(mb, mb, mb.GetType(), 0);
			loadingScene = 0;
			for (int i = buildStart; i < comps.Count; i++)
			{
				var c = comps[i];
				if (!c.IsDestroyed && c.go != null && c.go.activeInHierarchy) Wake(c);
			}
		}

		/// <summary>Registers the code that builds a scene that SceneManager loads by name.</summary>
		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

		internal static void QueueSceneOp(Action op) { sceneOps.Add(op); }
		internal static void LoadSceneNow(string name, bool additive)
		{
			Action build;
			if (!sceneBuilders.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			if (!additive)
			{
				foreach (var g in AllObjects()) if (g.sceneHandle != KeepScene && g.transform.parent == null) DestroyNow(g);
				scenes.RemoveAll(s => s.Handle != KeepScene);
			}
			BeginScene(name);
			int handle = loadingScene;
			try { build(); } catch (Exception e) { LogException(e); }
			EndScene();
			if (!additive) activeScene = handle;
		}
		internal static void UnloadSceneNow(int handle)
		{
			var s = scenes.Find(x => x.Handle == handle);
			if (s == null) return;
			foreach (var g in AllObjects()) if (g.sceneHandle == handle && g.transform.parent == null) DestroyNow(g);
			scenes.Remove(s);
			if (activeScene == handle) activeScene = 1;
		}
		internal static List<GameObject> Roots(int handle) { return AllObjects().FindAll(g => g.sceneHandle == handle && g.transform.parent == null && !g.isAsset); }
		internal static void MoveToScene(GameObject g, int handle)
		{
			g.sceneHandle = handle;
			foreach (Transform c in g.transform) MoveToScene(c.gameObject, handle);
		}
		internal static void KeepOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) MoveToScene(g.transform.root.gameObject, KeepScene);
		}

		// ---------- registry ----------
		internal static void Register(GameObject g) { g.sceneHandle = loadingScene != 0 ? loadingScene : activeScene; objects.Add(g); }
		internal static void RegisterComponent(Component c) { comps.Add(c); }
		public static List<GameObject> AllObjects() { return objects.FindAll(g => !g.IsDestroyed); }
		public static List<Component> AllComponents() { return comps.FindAll(c => !c.IsDestroyed); }
		internal static bool IsStubType(Type t) { return t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		internal static Array FindAll(Type type, bool includeInactive)
		{
			var res = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (var g in objects) if (!g.IsDestroyed && (includeInactive || g.activeInHierarchy)) res.Add(g);
			foreach (var c in comps)
				if (!c.IsDestroyed && type.IsInstanceOfType(c) && (includeInactive || c.go.activeInHierarchy)) res.Add(c);
			var a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), res.Count);
			for (int i = 0; i < res.Count; i++) a.SetValue(res[i], i);
			return a;
		}

		/// <summary>GameObject.Find: "name" anywhere or "a/b/c" from a root; inactive ones only when asked.</summary>
		public static GameObject FindByPath(string path, bool includeInactive)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool rooted = path.StartsWith("/");
			var p = path.TrimStart('/');
			int cut = p.IndexOf('/');
			string first = cut < 0 ? p : p.Substring(0, cut);
			foreach (var g in objects)
			{
				if (g.IsDestroyed || g.name != first || (!includeInactive && !g.activeInHierarchy) || g.transform.root.gameObject.isAsset) continue;
				if (rooted && g.transform.parent != null) continue;
				if (cut < 0) return g;
				var t = g.transform.Find(p.Substring(cut + 1));
				if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
			}
			return null;
		}

		/// <summary>"root/child/grandchild" names of an object.</summary>
		public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		// ---------- messages ----------
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		/// <summary>An instance method with at most one parameter, public or not, declared on type or a base.</summary>
		public static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (methodCache.TryGetValue((type, name), out m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
			methodCache[(type, name)] = m;
			return m;
		}

		/// <summary>Calls m on target (with arg when it takes one); rethrows the game code's own exception.</summary>
		public static object Call(object target, MethodInfo m, object arg)
		{
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				if (arg == null && ps[0].HasDefaultValue) arg = ps[0].DefaultValue;
				else if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
				args = new[] { arg };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		/// <summary>Sends a message by name, logging an exception as Unity does; false when no method.</summary>
		public static bool Message(Component c, string name, object arg = null)
		{
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				var r = Call(c, m, arg);
				if (r is IEnumerator e && c is MonoBehaviour mb && !mb.IsDestroyed) StartRoutine(mb, e);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}

		internal static bool Send(GameObject g, string name, object arg)
		{
			if (!g.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour && !c.IsDestroyed) any |= Message(c, name, arg);
			return any;
		}

		public static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string first = "";
			// Only the top stack frame is printed, while Unity logs an exception with its full
			// stack trace.
			if (e.StackTrace != null) foreach (var l in e.StackTrace.Split('\n')) { first = l.Trim(); break; }
			Output(e.GetType().Name + ": " + e.Message + (first.Length > 0 ? "\n  " + first : ""));
		}

		// ---------- lifecycle ----------
		static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb)) { c.awoken = true; return; }
			if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
			if (mb.enabled && !mb.enabledCalled && !mb.IsDestroyed && mb.go.activeInHierarchy) { mb.enabledCalled = true; Message(mb, "OnEnable"); }
		}
		static void Sleep(Component c)
		{
			if (!(c is MonoBehaviour mb) || !mb.enabledCalled) return;
			mb.enabledCalled = false;
			Message(mb, "OnDisable");
		}

		internal static void Added(Component c) { if (!Building && c.go.activeInHierarchy) Wake(c); }
		internal static void EnabledChanged(Behaviour b)
		{
			if (Building || b.go == null || !b.go.activeInHierarchy || !b.awoken) return;
			if (b.enabled) Wake(b); else Sleep(b);
		}
		internal static void ActivityChanged(GameObject g)
		{
			if (Building) return;
			bool on = g.activeInHierarchy;
			foreach (var c in g.components.ToArray())
			{
				if (c.IsDestroyed) continue;
				if (on) Wake(c);
				else { Sleep(c); if (c is MonoBehaviour mb) mb.StopAllCoroutines(); }
			}
			foreach (var t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf && !t.IsDestroyed) ActivityChanged(t.gameObject);
		}

		// ---------- destroy ----------
		internal static void ScheduleDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.IsDestroyed) return;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Collect(g, all);
				foreach (var x in all) foreach (var c in x.components.ToArray()) if (!c.IsDestroyed) Sleep(c);
				foreach (var x in all) foreach (var c in x.components.ToArray()) if (!c.IsDestroyed && c.awoken && c is MonoBehaviour) Message(c, "OnDestroy");
				foreach (var x in all) { x.IsDestroyed = true; foreach (var c in x.components) Kill(c); }
				var p = g.transform.parent;
				if (p != null) p.children.Remove(g.transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				Sleep(c);
				if (c.awoken && c is MonoBehaviour) Message(c, "OnDestroy");
				Kill(c);
				if (c.go != null) c.go.components.Remove(c);
			}
			else o.IsDestroyed = true;
		}
		static void Collect(GameObject g, List<GameObject> all) { all.Add(g); foreach (var t in g.transform.children) Collect(t.gameObject, all); }
		static void Kill(Component c)
		{
			c.IsDestroyed = true;
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		// ---------- coroutines ----------
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { Owner = owner };
			co.Stack.Push(routine);
			owner.coroutines.Add(co);
			routines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.Wait = null; co.LastStep = Time.frameCount;
			while (!co.Stopped && !co.Owner.IsDestroyed)
			{
				var top = co.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.Done = true; break; }
				if (!more)
				{
					co.Stack.Pop();
					if (co.Stack.Count == 0) { co.Done = true; break; }
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { co.Stack.Push(nested); continue; }
				if (cur is Coroutine other && (other.Done || other.Stopped)) continue;
				co.Wait = cur;
				return;
			}
			co.Done = true;
			co.Owner.coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			var w = co.Wait;
			if (co.LastStep >= Time.frameCount) return false;
			if (w is Coroutine other) return other.Done || other.Stopped;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunRoutines()
		{
			foreach (var co in routines.ToArray())
			{
				if (co.Done || co.Stopped || co.Owner.IsDestroyed) { routines.Remove(co); co.Owner.coroutines.Remove(co); continue; }
				if (Ready(co)) Step(co);
			}
		}

		// ---------- the frame ----------
		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (var c in comps.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.started || !mb.enabledCalled || mb.IsDestroyed) continue;
					mb.started = true; any = true;
					Message(mb, "Start");
				}
				if (!any) break;
			}
		}

		static bool focused;
		static void Broadcast(string message, object arg = null)
		{
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour mb && mb.started && mb.enabledCalled && !mb.IsDestroyed) Message(mb, message, arg);
		}

		/// <summary>Runs one frame: scene loads, Start, FixedUpdate steps, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void Frame()
		{
			var ops = sceneOps.ToArray(); sceneOps.Clear();
			foreach (var op in ops) op();
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			if (!focused) { focused = true; Broadcast("OnApplicationFocus", true); }
			int steps = 0;
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f && steps++ < 16)
			{
				Time.BeginFixed();
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.EndFixed();
			}
			Broadcast("Update");
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour mb && mb.started && mb.enabledCalled && !mb.IsDestroyed && FindMethod(mb.GetType(), "OnAnimatorIK") != null)
				{
					var an = mb.go.GetComponent<Animator>();
					if (an != null && an.isActiveAndEnabled) Message(mb, "OnAnimatorIK", 0);
				}
			RunRoutines();
			Broadcast("LateUpdate");
			RunDestroys();
			Input.EndFrame();
		}

		/// <summary>Runs n frames.</summary>
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		static void RunDestroys()
		{
			var due = doomed.FindAll(d => d.Value <= Time.time + 1e-6f);
			doomed.RemoveAll(d => d.Value <= Time.time + 1e-6f);
			foreach (var d in due) DestroyNow(d.Key);
			objects.RemoveAll(g => g.IsDestroyed);
			comps.RemoveAll(c => c.IsDestroyed);
		}

		/// <summary>The texts on screen: each active, enabled UI Text and InputField as "path: text", non-empty only.</summary>
		public static List<string> ScreenLines()
		{
			var res = new List<string>();
			foreach (var c in comps)
			{
				if (c.IsDestroyed || !(c is Behaviour b) || !b.isActiveAndEnabled) continue;
				var t = c.GetType();
				bool isText = false;
				for (var x = t; x != null; x = x.BaseType) if (x.FullName == "UnityEngine.UI.Text" || x.FullName == "UnityEngine.UI.InputField") isText = true;
				if (!isText) continue;
				var p = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
				var s = p != null ? p.GetValue(c) as string : null;
				if (!string.IsNullOrEmpty(s)) res.Add(PathOf(c.transform) + ": " + s);
			}
			return res;
		}
	}
}
