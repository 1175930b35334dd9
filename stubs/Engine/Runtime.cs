// Stand-in of the engine's runtime (the player loop, object lifecycle, coroutines, invokes, scene
// loading) and the host-facing API in namespace StandIn (Engine, Tree). Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		// ---- host-facing settings -------------------------------------------------------------
		/// <summary>Where stand-ins print (default: the console).</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Debug.Log lines are printed only when this is set.</summary>
		public static bool Verbose;
		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested;
		/// <summary>Builds a scene by name; called by Application.LoadLevel inside BeginLoad/EndLoad.</summary>
		public static Action<string> SceneLoader;

		static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
		/// <summary>Application.persistentDataPath (created when set).</summary>
		public static string DataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = Path.GetFullPath(value); Directory.CreateDirectory(dataPath); }
		}

		public static void Print(string line) { (Output ?? Console.WriteLine)(line); }

		/// <summary>Frames stepped so far.</summary>
		public static long Frame { get { return frame; } }

		// ---- state ------------------------------------------------------------------------------
		internal const float DeltaTime = 0.02f;
		static long frame;
		static double time;
		internal static float Time { get { return (float)time; } }
		internal static string loadedLevel = "";
		static string pendingScene;
		static long nextOrder;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<List<MonoBehaviour>> batches = new List<List<MonoBehaviour>>();

		class PendingInvoke { public MonoBehaviour owner; public string method; public double due; public long seq; }
		static long invokeSeq;

		// ---- frame loop -------------------------------------------------------------------------
		/// <summary>Runs one frame of 0.02 s.</summary>
		public static void Step()
		{
			frame++;
			// Time comes from the frame count alone, 0.02 s a frame, so frame 50 reads 1.0 s
			// whatever the wall clock says; Unity's frame time varies from frame to frame.
			time = frame * (double)DeltaTime;

			// (1) Start
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Live())
				{
					if (mb.started || !mb.awoken || mb.pendingAwake || !mb.isActiveAndEnabled) continue;
					mb.started = true; any = true;
					CallLifecycle(mb, "Start");
				}
			}
			// (2) Update (3) FixedUpdate
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) CallLifecycle(mb, "Update");
			// FixedUpdate runs exactly once a frame and after Update here; Unity runs it zero or
			// more times a frame on its fixed step, before Update.
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) CallLifecycle(mb, "FixedUpdate");
			// (4) invokes and coroutines
			RunInvokes();
			RunCoroutines();
			// (5) LateUpdate
			foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) CallLifecycle(mb, "LateUpdate");
			// (6) destroyed objects go
			FlushDestroy();
			// (7) scene load
			if (pendingScene != null)
			{
				string scene = pendingScene; pendingScene = null;
				LoadSceneNow(scene);
			}
			// (8) one-frame input
			Input.ClearFrame();
			if (afterFrame != null) afterFrame();
		}

		// Plug-ins that look at the clock now and then (the speed-hack detector).
		internal static event Action afterFrame;

		static List<MonoBehaviour> Live()
		{
			behaviours.RemoveAll(b => b.destroyed);
			return new List<MonoBehaviour>(behaviours);
		}

		/// <summary>Components added until EndLoad get Awake/OnEnable only at EndLoad.</summary>
		public static void BeginLoad() { batches.Add(new List<MonoBehaviour>()); }
		/// <summary>Awake for every component added since BeginLoad (creation order), then OnEnable for them.</summary>
		public static void EndLoad()
		{
			if (batches.Count == 0) throw new InvalidOperationException("EndLoad without BeginLoad");
			List<MonoBehaviour> batch = batches[batches.Count - 1];
			batches.RemoveAt(batches.Count - 1);
			foreach (MonoBehaviour mb in batch) mb.pendingAwake = false;
			foreach (MonoBehaviour mb in batch)
				if (!mb.destroyed && !mb.awoken && mb.go.activeInHierarchy) { mb.awoken = true; CallLifecycle(mb, "Awake"); }
			foreach (MonoBehaviour mb in batch) if (!mb.destroyed) Refresh(mb);
		}
		internal static bool Loading { get { return batches.Count > 0; } }

		// ---- input from the host ----------------------------------------------------------------
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void Touch(Vector2 screen) { Input.touches.Add(new UnityEngine.Touch { position = screen, fingerId = Input.touches.Count, phase = TouchPhase.Began }); }

		// ---- objects ----------------------------------------------------------------------------
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> SceneOrder()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects.ToList()) if (!go.destroyed && go.transform.parentT == null) Walk(go.transform, list);
			return list;
		}
		static void Walk(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children) Walk(c, list);
		}

		internal static GameObject Find(string name)
		{
			foreach (GameObject go in SceneOrder()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type, bool withRequirements)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException(type + " is not a component type");
			if (type == typeof(Transform) && go.transform != null) return go.transform;
			if (withRequirements)
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0, true);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || go.isPrefab) return c;
			mb.order = nextOrder++;
			behaviours.Add(mb);
			if (batches.Count > 0) { mb.pendingAwake = true; batches[batches.Count - 1].Add(mb); }
			else Activate(mb);
			return c;
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.pendingAwake) return;
			if (!mb.awoken && mb.go.activeInHierarchy) { mb.awoken = true; CallLifecycle(mb, "Awake"); }
			Refresh(mb);
		}

		static void Refresh(MonoBehaviour mb)
		{
			bool want = mb.awoken && !mb.destroyed && !mb.pendingAwake && mb.enabled && mb.go.activeInHierarchy;
			if (want && !mb.enableCalled) { mb.enableCalled = true; CallLifecycle(mb, "OnEnable"); }
			else if (!want && mb.enableCalled) { mb.enableCalled = false; CallLifecycle(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && !mb.go.isPrefab) Activate(mb);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.active == value) return;
			go.active = value;
			if (!go.isPrefab && !go.destroyed) HierarchyActiveChanged(go);
		}

		internal static void HierarchyActiveChanged(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Walk(root.transform, list);
			foreach (GameObject go in list)
			{
				bool on = go.activeInHierarchy;
				foreach (Component c in go.components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (on) Activate(mb);
					else
					{
						Refresh(mb);
						// As in the engine, deactivating an object stops its coroutines.
						foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
					}
				}
			}
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue)
		{
			if (go.destroyed || (!go.isPrefab && !go.activeInHierarchy)) return;
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), methodName, hasValue ? 1 : 0, value);
				if (m == null && hasValue) m = FindMethod(mb.GetType(), methodName, 0, null);
				if (m == null) continue;
				Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
		}

		internal static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		internal static void Destroy(Object obj)
		{
			if (Object.IsNull(obj) || toDestroy.Contains(obj)) return;
			if (obj is Transform) throw new InvalidOperationException("Destroying the transform component is not allowed");
			toDestroy.Add(obj);
		}

		static void FlushDestroy()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject) DestroyNow((GameObject)o);
				else DestroyComponent((Component)o);
			}
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.enableCalled) { mb.enableCalled = false; CallLifecycle(mb, "OnDisable"); }
				if (mb.awoken) CallLifecycle(mb, "OnDestroy");
			}
			c.destroyed = true;
			c.go.components.Remove(c);
			Forget(c);
		}

		internal static void DestroyNow(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Walk(root.transform, list);
			foreach (GameObject go in list)
				foreach (Component c in go.components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enableCalled) { mb.enableCalled = false; CallLifecycle(mb, "OnDisable"); }
				}
			foreach (GameObject go in list)
				foreach (Component c in go.components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.destroyed) CallLifecycle(mb, "OnDestroy");
				}
			if (root.transform.parentT != null) root.transform.parentT.children.Remove(root.transform);
			foreach (GameObject go in list)
			{
				foreach (Component c in go.components) { c.destroyed = true; Forget(c); }
				go.destroyed = true;
				objects.Remove(go);
			}
		}

		static void Forget(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
			invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
		}

		// ---- scenes -----------------------------------------------------------------------------
		internal static void RequestLoad(string name) { pendingScene = name; }

		static void LoadSceneNow(string name)
		{
			FlushDestroy();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.transform.parentT == null && !go.keepOnLoad) DestroyNow(go);
			loadedLevel = name;
			BeginLoad();
			try { if (SceneLoader != null) SceneLoader(name); }
			finally { EndLoad(); }
		}

		// ---- instantiate ------------------------------------------------------------------------
		internal static Object Instantiate(Object original)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			BeginLoad();
			GameObject copy;
			try
			{
				copy = Clone(srcRoot, null, map, pairs);
				copy.name = srcRoot.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			}
			finally { EndLoad(); }
			return original is GameObject ? (Object)copy : map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.active = src.active;
			go.tag = src.tag;
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go; map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = AddComponent(go, c.GetType(), false);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children) Clone(child.gameObject, go.transform, map, pairs);
			return go;
		}

		// Public fields of game scripts; every field of the stand-in components (their state).
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Assembly engineAsm = typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					bool own = t.Assembly == engineAsm;
					if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// ---- reflection calls -------------------------------------------------------------------
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int paramCount, object arg)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + paramCount + "|" + (arg == null ? "" : arg.GetType().FullName);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != paramCount) continue;
					if (paramCount == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
					found = m; break;
				}
			methodCache[key] = found;
			return found;
		}

		static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0, null);
			if (m == null) return;
			object result = Call(mb, m, null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine, name);
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(m.IsStatic ? null : mb, args); }
			catch (TargetInvocationException e) { ReportError(mb.GetType().Name + "." + m.Name, e.InnerException ?? e); return null; }
		}

		internal static void ReportError(string where, Exception e)
		{
			Print("[exception] " + where + ": " + e.GetType().Name + ": " + e.Message);
			if (Verbose) Print(e.StackTrace);
		}

		// ---- coroutines -------------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			if (mb.destroyed || !mb.go.activeInHierarchy)
			{
				// Debug.Log shows this only when Verbose is set; Unity reports this failure as an
				// error every time.
				Debug.Log("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, value == null ? 0 : 1, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Print("[exception] StartCoroutine: coroutine '" + methodName + "' couldn't be started (no such coroutine on " + mb.GetType().Name + ")");
				return null;
			}
			IEnumerator routine = (IEnumerator)Call(mb, m, value == null ? null : new[] { value });
			return routine == null ? null : StartCoroutine(mb, routine, methodName);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, mb) && (methodName == null || co.methodName == methodName)) co.done = true;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { ReportError(co.owner.GetType().Name + " coroutine", e); more = false; }
			if (!more || co.done) { co.done = true; return; }
			object y = co.routine.Current;
			co.waitingOn = null;
			co.readyFrame = frame + 1;
			co.resumeTime = 0;
			if (y is WaitForSeconds) co.resumeTime = time + ((WaitForSeconds)y).seconds;
			else if (y is WWW || y is Coroutine) co.waitingOn = y;
			else if (y is IEnumerator) co.waitingOn = StartCoroutine(co.owner, (IEnumerator)y, null);
		}

		static bool Ready(Coroutine co)
		{
			if (frame < co.readyFrame) return false;
			if (co.resumeTime > 0 && time + 1e-6 < co.resumeTime) return false;
			WWW www = co.waitingOn as WWW;
			if (www != null) { www.WaitDone(); return true; }
			Coroutine inner = co.waitingOn as Coroutine;
			if (inner != null) return inner.done;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.owner.destroyed) { co.done = true; continue; }
				if (Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- invokes ----------------------------------------------------------------------------
		internal static void AddInvoke(MonoBehaviour mb, string method, float seconds)
		{
			invokes.Add(new PendingInvoke { owner = mb, method = method, due = time + Math.Max(0f, seconds), seq = invokeSeq++ });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.owner, mb) && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Any(i => ReferenceEquals(i.owner, mb) && i.method == method);
		}
		static void RunInvokes()
		{
			List<PendingInvoke> due = invokes.Where(i => i.due <= time + 1e-6).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
			foreach (PendingInvoke inv in due)
			{
				if (!invokes.Remove(inv) || inv.owner.destroyed) continue;
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0, null);
				if (m == null) { Print("[exception] Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
				Call(inv.owner, m, null);
			}
		}
	}

	/// <summary>The prefab / scene tree text format (see the design): one object a line, two spaces a level.</summary>
	public static class Tree
	{
		/// <summary>Builds the tree into the scene; Awake runs at the end (or at the host's EndLoad if it is loading).</summary>
		public static GameObject Build(string text)
		{
			bool own = !Engine.Loading;
			if (own) Engine.BeginLoad();
			try { return Parse(text, false, "tree"); }
			finally { if (own) Engine.EndLoad(); }
		}

		internal static GameObject Parse(string text, bool prefab, string source)
		{
			GameObject root = null;
			List<GameObject> stack = new List<GameObject>();
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			for (int n = 0; n < lines.Length; n++)
			{
				string raw = lines[n].Replace("\t", "  ");
				string trimmed = raw.Trim();
				if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
				int indent = 0;
				while (indent < raw.Length && raw[indent] == ' ') indent++;
				int level = indent / 2;
				if (root != null && level == 0) throw new FormatException(source + " line " + (n + 1) + ": a second root");
				if (root == null && level != 0) throw new FormatException(source + " line " + (n + 1) + ": the root must not be indented");
				if (level > stack.Count) throw new FormatException(source + " line " + (n + 1) + ": indented too far");

				string name = trimmed, comps = "", labelText = null;
				int sep = trimmed.IndexOf(" : ", StringComparison.Ordinal);
				if (sep >= 0) { name = trimmed.Substring(0, sep); comps = trimmed.Substring(sep + 3); }
				else if (trimmed.EndsWith(" :")) name = trimmed.Substring(0, trimmed.Length - 2);
				int eq = comps.IndexOf(" = ", StringComparison.Ordinal);
				if (eq >= 0) { labelText = comps.Substring(eq + 3).Replace("\\n", "\n"); comps = comps.Substring(0, eq); }
				else if (comps.EndsWith(" =")) { labelText = ""; comps = comps.Substring(0, comps.Length - 2); }
				bool inactive = name.StartsWith("~");
				if (inactive) name = name.Substring(1);
				name = name.Trim();

				GameObject go = new GameObject(name, prefab);
				go.active = !inactive;
				if (level > 0)
				{
					Transform parent = stack[level - 1].transform;
					go.transform.parentT = parent;
					parent.children.Add(go.transform);
				}
				else root = go;
				stack.RemoveRange(level, stack.Count - level);
				stack.Add(go);

				foreach (string compName in comps.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Type t = FindType(compName);
					if (t == null) throw new FormatException(source + " line " + (n + 1) + ": no component type " + compName);
					if (t == typeof(Transform)) continue;
					Engine.AddComponent(go, t, true);
				}
				if (labelText != null)
				{
					UILabel label = go.GetComponent<UILabel>();
					if (label == null) throw new FormatException(source + " line " + (n + 1) + ": text given but no UILabel");
					label.text = labelText;
				}
			}
			if (root == null) throw new FormatException(source + ": no objects");
			return root;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			t = Search(name);
			if (t == null)
			{
				// Load the assemblies the loaded ones refer to (the game's may not be loaded yet).
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToList())
					foreach (AssemblyName r in a.GetReferencedAssemblies())
						try { Assembly.Load(r); } catch (Exception) { }
				t = Search(name);
			}
			if (t != null) types[name] = t;
			return t;
		}

		static Type Search(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				foreach (Type t in all)
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
			}
			return null;
		}
	}
}
