// Stand-in for the Unity engine's player loop, and the small host-facing part that is not
// Unity's: scene builders per level, prefabs, frame stepping, queued keys and GUI clicks, and what
// the game shows (alerts, opened URLs, notices from the other stand-ins).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }

		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int pendingLevel = -1;
		static bool building;

		/// <summary>
		/// Every frame advances Time.time by this fixed step, unlike Unity, where frame time
		/// follows the real clock.
		/// </summary>
		public const float frameStep = 1f / 30f;
		public static int frameCount { get; private set; }
		public static readonly List<string> Shown = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<string> guiButtons = new List<string>();
		internal static readonly List<Texture> guiTextures = new List<Texture>();
		internal static string guiClick;

		public static void RegisterLevel(int level, Action build) { levels[level] = build; }

		public static void MarkPrefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform) MarkPrefab(child.gameObject);
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void ClickGui(string label) { guiClick = label; }
		public static string[] GuiButtons { get { return guiButtons.ToArray(); } }
		public static Texture[] GuiTextures { get { return guiTextures.ToArray(); } }
		public static void Show(string notice) { Shown.Add(notice); }

		internal static void Register(GameObject go) { all.Add(go); }
		public static IEnumerable<GameObject> SceneObjects() { return all.Where(g => !g.destroyed && !g.prefab).ToList(); }
		public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(g => g.transform.parent == null); }

		/// <summary>Destroys every object and forgets all timers, so a test starts from nothing.</summary>
		public static void Reset()
		{
			foreach (GameObject go in all.ToList()) DestroyNow(go);
			all.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			Shown.Clear(); OpenedUrls.Clear(); Exceptions.Clear(); keys.Clear();
			guiClick = null; QuitRequested = false; pendingLevel = -1;
			Time.time = 0; frameCount = 0;
			Application.loadedLevel = 0;
			PlayerPrefs.Forget();
		}

		/// <summary>Loads a level at once, as the player does for the first scene.</summary>
		public static void LoadLevel(int level) { pendingLevel = level; LoadPendingLevel(); }

		internal static void RequestLevel(int level) { pendingLevel = level; }

		static void LoadPendingLevel()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			if (!levels.ContainsKey(level)) { Debug.LogError("Level " + level + " is not registered"); return; }
			foreach (GameObject go in Roots().Where(g => !g.persistent).ToList()) DestroyNow(go);
			Application.loadedLevel = level;
			building = true;
			try { levels[level](); }
			finally { building = false; }
			foreach (GameObject go in SceneObjects()) AwakeHierarchy(go);
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Clone(source, map, null);
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			AwakeHierarchy(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject Clone(GameObject source, Dictionary<object, object> map, Transform parent)
		{
			// The copy keeps the source's name; Unity appends (Clone) to an instantiated object's
			// name.
			GameObject go = new GameObject(source.name);
			go.active = source.active;
			go.layer = source.layer;
			Transform s = source.transform, t = go.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			t.SetParentLocal(parent);
			map[source] = go;
			map[s] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s) Clone(child.gameObject, map, t);
			return go;
		}

		// Copies what Unity serializes: public fields and [SerializeField] ones, references inside
		// the copied hierarchy pointing at the copies.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is Delegate) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (value is Array)
			{
				Array source = (Array)value, copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsSerializable)
			{
				object copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				return copy;
			}
			// Other reference values are shared with the source here; Unity does not copy fields
			// it cannot serialize, so its copy keeps its own initial value.
			return value;
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (building || go.prefab || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) AwakeBehaviour(mb);
		}

		internal static void AwakeBehaviour(MonoBehaviour mb)
		{
			if (mb.awoken || building || mb.go.prefab || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
		}

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj != null) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				go.transform.Detach();
				go.destroyed = true;
				all.Remove(go);
			}
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
				((Component)obj).go.components.Remove((Component)obj);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) Call(mb, "OnDestroy", null);
			c.destroyed = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.time + time });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { Report(e); c.done = true; return; }
			c.wait = c.routine.Current;
			c.frame = frameCount;
			if (c.wait is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				object w = c.wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: !(w is WaitForEndOfFrame) && c.frame < frameCount
					  && (w is WaitForSeconds ? Time.time >= c.until
					      : w is WWW ? ((WWW)w).isDone
					      : w is Coroutine ? ((Coroutine)w).done : true);
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
			}
			return methods[key] = found;
		}

		/// <summary>Calls a method by name, private or not, as Unity's messages do.</summary>
		public static bool Call(MonoBehaviour mb, string method, object argument = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, argument != null);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { argument });
				if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		static bool Alive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && !mb.go.prefab && mb.go.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Alive).ToList();
		}

		/// <summary>Runs one frame: Start, Update, invokes, coroutines, LateUpdate, OnGUI, end of frame.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.time += frameStep;
			foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started))
			{
				if (!Alive(mb) || mb.started) continue;
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Alive(mb)) Call(mb, "Update");
			foreach (PendingInvoke i in invokes.Where(i => Time.time >= i.time).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			RunCoroutines(false);
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Alive(mb)) Call(mb, "LateUpdate");
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToList()) c.Tick(frameStep);
			guiButtons.Clear();
			guiTextures.Clear();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Alive(mb)) Call(mb, "OnGUI");
			guiClick = null;
			RunCoroutines(true);
			keys.Clear();
			// Queued destroys run only at the very end of the frame, so an object destroyed in
			// Update still gets LateUpdate and OnGUI here; Unity destroys it after the Update loop
			// and before rendering.
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel >= 0) LoadPendingLevel();
		}
	}
}
