// Stand-in for Unity (UnityEngine): the engine's player loop — a stand-in-only class `Host` that the player and the
// tests drive: frames, scene loading, destroys, invokes, coroutines, logs and the folders the engine would provide.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<KeyValuePair<Object, float>> s_timedDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly List<Object> s_pendingDestroys = new List<Object>();
		private static readonly List<(float due, int frame, Action action)> s_scheduled = new List<(float, int, Action)>();
		private static string s_pendingScene;
		private static bool s_pendingAdditive;
		private static string s_resourcesRoot;
		private static string s_dataPath;
		private static float s_fixedAccumulator;

		/// <summary>Exceptions thrown by messages, coroutine steps and invokes (caught per call, like Unity).</summary>
		public static List<Exception> Exceptions = new List<Exception>();

		/// <summary>URLs handed to Application.OpenURL.</summary>
		public static List<string> OpenedUrls = new List<string>();

		/// <summary>Where Debug.Log/LogWarning go; null = silent.</summary>
		public static TextWriter Log;

		/// <summary>When true, LogError/LogException are not echoed to the console's error stream.</summary>
		public static bool Quiet;

		/// <summary>Scene name -> scene class name, where they differ.</summary>
		public static Dictionary<string, string> SceneClassNames = new Dictionary<string, string>();

		/// <summary>
		/// Components of prefabs that no file holds, by Resources path: Resources.Load of that path
		/// gives a blank prefab carrying them (the host knows its content; the code expects them).
		/// </summary>
		public static Dictionary<string, Type[]> PrefabComponents = new Dictionary<string, Type[]>();

		/// <summary>
		/// Components of prefabs that serialized GameObject fields hold, by "Class.field": the
		/// placeholder filled into that field carries these and no others (a lookup of another
		/// component misses, as on the real prefab).
		/// </summary>
		public static Dictionary<string, Type[]> PrefabFieldComponents = new Dictionary<string, Type[]>();

		/// <summary>
		/// Content of prefabs that serialized GameObject fields hold, by "Class.field": the host makes
		/// it (children, their places and components) on the placeholder filled into that field.
		/// </summary>
		public static Dictionary<string, Action<GameObject>> PrefabFieldContent = new Dictionary<string, Action<GameObject>>();

		/// <summary>
		/// Components of a scene's root beside its scene class, by scene name: where listed, the root
		/// carries these and no others (a lookup of another component misses, as in the real scene).
		/// </summary>
		public static Dictionary<string, Type[]> SceneRootComponents = new Dictionary<string, Type[]>();

		/// <summary>
		/// Content of prefabs that no file holds, by Resources path: the host makes it (children,
		/// their places and components) on the blank prefab when it is first loaded.
		/// </summary>
		public static Dictionary<string, Action<GameObject>> PrefabContent = new Dictionary<string, Action<GameObject>>();

		/// <summary>
		/// Names of the prefabs that serialized GameObject fields hold, by "Class.field", where the
		/// code finds the prefab's instance by its name (else the placeholder is named after the field).
		/// </summary>
		public static Dictionary<string, string> PrefabFieldNames = new Dictionary<string, string>();

		/// <summary>
		/// Lengths of serialized lists and arrays of references, by "Class.field": they hold that many
		/// placeholders, as a prefab's list of its widgets does (other lists stay empty).
		/// </summary>
		public static Dictionary<string, int> FieldListLengths = new Dictionary<string, int>();

		/// <summary>The clip of the Animation of prefabs that no file holds, by Resources path (a second long).</summary>
		public static Dictionary<string, string> PrefabClips = new Dictionary<string, string>();

		/// <summary>
		/// Events of clips that no file holds, by clip name: the function an Animation sends to its
		/// object's scripts when the clip ends (the host knows the clip's content).
		/// </summary>
		public static Dictionary<string, string> ClipEndEvents = new Dictionary<string, string>();

		/// <summary>Transitions of animator controllers that no file holds: the state a trigger enters.</summary>
		public static Dictionary<string, string> TriggerStates = new Dictionary<string, string>();

		/// <summary>The class (and root object) name of a scene: SceneClassNames first, else name + "Scene".</summary>
		public static Func<string, string> SceneClassName = DefaultSceneClassName;

		/// <summary>Scene names by build index, for loads by index.</summary>
		public static List<string> BuildScenes = new List<string>();

		/// <summary>Raised after a scene's content is made.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Raised at the start of each frame, before any script runs (e.g. for input edges).</summary>
		public static event Action FrameBegin;

		/// <summary>Raised after the end of each frame (destroys and scene load done).</summary>
		public static event Action FrameEnd;

		public static int FrameCount { get; private set; }

		/// <summary>Set by Application.Quit, after OnApplicationQuit: the player runs no more frames and stops.</summary>
		public static bool HasQuit { get; private set; }

		public static string CurrentScene { get; private set; }

		internal static bool InEndOfFrame { get; private set; }

		public static string ResourcesRoot
		{
			get { return s_resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_resourcesRoot = value; }
		}

		public static string DataPath
		{
			get {
				if (s_dataPath == null) {
					string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (!string.IsNullOrEmpty(env)) {
						s_dataPath = env;
					} else {
						string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
						if (string.IsNullOrEmpty(local)) {
							local = Path.GetTempPath();
						}
						s_dataPath = Path.Combine(local, "unity-game-standin");
					}
				}
				Directory.CreateDirectory(s_dataPath);
				return s_dataPath;
			}
			set {
				s_dataPath = value;
				PlayerPrefs.Unload();
			}
		}

		/// <summary>Whether the name is a scene's root ("XScene" whose scene class exists): made only by loading X.</summary>
		internal static bool IsSceneRoot(string name)
		{
			if (!name.EndsWith("Scene", StringComparison.Ordinal)) {
				return false;
			}
			Type type = FindType((SceneClassName ?? DefaultSceneClassName)(name.Substring(0, name.Length - 5)));
			return type != null && typeof(MonoBehaviour).IsAssignableFrom(type);
		}

		private static string DefaultSceneClassName(string scene)
		{
			string cls;
			if (SceneClassNames != null && SceneClassNames.TryGetValue(scene, out cls)) {
				return cls;
			}
			return scene + "Scene";
		}

		// ---- driving ----

		/// <summary>Destroys everything and returns the engine to its state at start.</summary>
		public static void Reset()
		{
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToArray()) {
				if (go.transform.parent == null && Object.IsAlive(go)) {
					DestroyNow(go);
				}
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_timedDestroys.Clear();
			s_pendingDestroys.Clear();
			s_scheduled.Clear();
			s_pendingScene = null;
			CurrentScene = null;
			FrameCount = 0;
			HasQuit = false;
			s_fixedAccumulator = 0f;
			Time.ResetClock();
			PlayerPrefs.Flush();
			Placeholders.Clear();
			Resources.ClearCache();
			Exceptions.Clear();
			OpenedUrls.Clear();
			LeafState.Reset();
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, invokes and coroutines, LateUpdate, end of frame.</summary>
		public static void Frame()
		{
			if (HasQuit) {
				return;
			}
			FrameCount++;
			Time.AdvanceFrame();
			try {
				Action begin = FrameBegin;
				if (begin != null) {
					begin();
				}
				// Start for behaviours that have not had it
				foreach (MonoBehaviour mb in s_behaviours.ToArray()) {
					if (!mb.m_started && mb.isActiveAndEnabled && mb.m_awoken) {
						mb.m_started = true;
						Messages.Call(mb, "Start");
					}
				}
				// FixedUpdate at the physics rate
				s_fixedAccumulator += Time.deltaTime;
				int steps = 0;
				float fdt = Time.fixedDeltaTime > 0f ? Time.fixedDeltaTime : 0.02f;
				while (s_fixedAccumulator >= fdt && steps < 8) {
					s_fixedAccumulator -= fdt;
					steps++;
					Time.InFixedStep = true;
					try {
						CallAll("FixedUpdate");
						foreach (Coroutine c in s_coroutines.ToArray()) {
							if (c.IsReadyForFixedUpdate()) {
								c.Step();
							}
						}
					} finally {
						Time.InFixedStep = false;
					}
				}
				if (steps == 8) {
					s_fixedAccumulator = 0f;
				}
				CallAll("Update");
				RunInvokes();
				RunScheduled();
				foreach (Coroutine c in s_coroutines.ToArray()) {
					if (c.IsReady()) {
						c.Step();
					}
				}
				s_coroutines.RemoveAll(c => c.m_done);
				CallAll("LateUpdate");
				// end of frame
				InEndOfFrame = true;
				foreach (Coroutine c in s_coroutines.ToArray()) {
					if (c.WaitsForEndOfFrame) {
						c.ResumeFromEndOfFrame();
					}
				}
				s_coroutines.RemoveAll(c => c.m_done);
				RunDestroys();
				if (s_pendingScene != null) {
					string scene = s_pendingScene;
					bool additive = s_pendingAdditive;
					s_pendingScene = null;
					LoadSceneNow(scene, additive);
				}
			} finally {
				InEndOfFrame = false;
			}
			PlayerPrefs.Flush();
			Action end = FrameEnd;
			if (end != null) {
				end();
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) {
				Frame();
			}
		}

		/// <summary>Runs frames until cond holds (checked before each frame); returns the frames run, or -1 if it never held.</summary>
		public static int RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i <= maxFrames; i++) {
				if (cond()) {
					return i;
				}
				if (i == maxFrames) {
					break;
				}
				Frame();
			}
			return -1;
		}

		/// <summary>What the OS does when the app goes to the background (true) or comes back (false).</summary>
		public static void ApplicationPause(bool paused)
		{
			SendToAll("OnApplicationPause", paused);
			SendToAll("OnApplicationFocus", !paused);
		}

		internal static void ApplicationQuit()
		{
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Flush();
			HasQuit = true;
		}

		private static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray()) {
				if (mb.m_started && mb.isActiveAndEnabled) {
					Messages.Call(mb, message);
				}
			}
		}

		private static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray()) {
				if (Object.IsAlive(mb) && mb.m_awoken && mb.gameObject.activeInHierarchy) {
					if (arg == null) {
						Messages.Call(mb, message);
					} else {
						Messages.CallWith(mb, message, arg);
					}
				}
			}
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			s_behaviours.Add(mb);
		}

		internal static void AddCoroutine(Coroutine c)
		{
			s_coroutines.Add(c);
		}

		/// <summary>Live scene objects (not prefab assets) in creation order, as a snapshot.</summary>
		internal static GameObject[] AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>(s_objects.Count);
			foreach (GameObject go in s_objects) {
				if (!go.m_destroyed && !go.m_isAsset) {
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		/// <summary>GameObject.Find without making a placeholder on a miss: the active object at that path, or null.</summary>
		public static GameObject FindExisting(string path)
		{
			if (string.IsNullOrEmpty(path)) {
				return null;
			}
			return GameObject.FindInScene(path);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) {
				s_timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			} else if (!s_pendingDestroys.Contains(obj)) {
				s_pendingDestroys.Add(obj);
			}
		}

		private static void RunDestroys()
		{
			for (int i = s_timedDestroys.Count - 1; i >= 0; i--) {
				if (s_timedDestroys[i].Value <= Time.time) {
					s_pendingDestroys.Add(s_timedDestroys[i].Key);
					s_timedDestroys.RemoveAt(i);
				}
			}
			int guard = 0;
			while (s_pendingDestroys.Count > 0 && guard++ < 100) {
				Object[] batch = s_pendingDestroys.ToArray();
				s_pendingDestroys.Clear();
				foreach (Object o in batch) {
					if (Object.IsAlive(o)) {
						DestroyNow(o);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				DestroyTree(go);
				go.transform.DetachForDestroy();
				return;
			}
			Component c = obj as Component;
			if (c != null) {
				if (c is Transform) {
					return;
				}
				DestroyComponent(c);
				if (c.m_gameObject != null) {
					c.m_gameObject.m_components.Remove(c);
				}
				return;
			}
			obj.m_destroyed = true;
		}

		/// <summary>
		/// As in Unity, the whole tree is still there while its OnDisable/OnDestroy run: every
		/// callback first, then every object is marked destroyed.
		/// </summary>
		private static void DestroyTree(GameObject go)
		{
			NotifyTree(go);
			MarkTree(go);
		}

		private static void NotifyTree(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToArray()) {
				NotifyTree(child.gameObject);
			}
			foreach (Component c in go.m_components.ToArray()) {
				if (!c.m_destroyed) {
					NotifyComponent(c);
				}
			}
		}

		private static void MarkTree(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToArray()) {
				MarkTree(child.gameObject);
			}
			foreach (Component c in go.m_components.ToArray()) {
				DestroyComponent(c);
			}
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		private static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) {
				return;
			}
			NotifyComponent(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				s_behaviours.Remove(mb);
			}
			c.m_destroyed = true;
		}

		private static void NotifyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (mb.m_onEnableCalled) {
					mb.m_onEnableCalled = false;
					Messages.Call(mb, "OnDisable");
				}
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				if (mb.m_awoken && !mb.m_destroyCalled) {
					mb.m_destroyCalled = true;
					Messages.Call(mb, "OnDestroy");
				}
			}
		}

		// ---- scheduled ----

		/// <summary>Runs the action on a later frame, the first when the scaled time has passed the delay (0: the next frame).</summary>
		internal static void Schedule(float delay, Action action)
		{
			s_scheduled.Add((Time.time + delay, FrameCount, action));
		}

		private static void RunScheduled()
		{
			foreach (var entry in s_scheduled.ToArray()) {
				if (entry.due > Time.time || entry.frame >= FrameCount) {
					continue;
				}
				s_scheduled.Remove(entry);
				try {
					entry.action();
				} catch (Exception e) {
					ReportException(e);
				}
			}
		}

		// ---- invoke ----

		public sealed class InvokeEntry
		{
			internal MonoBehaviour Owner;
			internal string MethodName;
			internal float Due;
			internal float Rate;
			internal bool Cancelled;

			internal void Cancel()
			{
				Cancelled = true;
				Owner.m_invokes.Remove(this);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string methodName, float time, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.Owner = mb;
			e.MethodName = methodName;
			e.Due = Time.time + Math.Max(0f, time);
			e.Rate = rate;
			mb.m_invokes.Add(e);
			s_invokes.Add(e);
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray()) {
				if (e.Cancelled) {
					continue;
				}
				if (!Object.IsAlive(e.Owner)) {
					e.Cancel();
					continue;
				}
				if (Time.time < e.Due) {
					continue;
				}
				if (e.Rate > 0f) {
					e.Due += e.Rate;
					if (e.Due <= Time.time) {
						e.Due = Time.time + e.Rate;
					}
				} else if (e.Rate == 0f) {
					e.Due = Time.time + 0.0001f;
				} else {
					e.Cancel();
				}
				MethodInfo m = Messages.Find(e.Owner.GetType(), e.MethodName, 0);
				if (m == null) {
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.MethodName + " couldn't be called.");
					continue;
				}
				Messages.Invoke(e.Owner, m, null);
			}
			s_invokes.RemoveAll(x => x.Cancelled);
		}

		// ---- scenes ----

		/// <summary>A load takes effect at the end of the frame (outside the loop: at the end of the next frame).</summary>
		internal static void RequestSceneLoad(string scene, bool additive)
		{
			s_pendingScene = scene;
			s_pendingAdditive = additive;
		}

		/// <summary>Makes a scene's content at once (what the end of the frame does after a load request).</summary>
		public static void LoadSceneNow(string scene, bool additive)
		{
			if (!additive) {
				foreach (GameObject go in AllGameObjects()) {
					if (go.transform.parent == null && !go.m_dontDestroyOnLoad && Object.IsAlive(go)) {
						DestroyNow(go);
					}
				}
				Placeholders.ClearScene();
			}
			string className = (SceneClassName ?? DefaultSceneClassName)(scene);
			// The root is named after the scene ("MenuScene"), even where its class is named otherwise.
			GameObject root = new GameObject(scene + "Scene");
			root.m_placeholder = true;
			Type type = FindType(className);
			if (type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
				root.AddComponent(type);
				Type[] carried;
				if (SceneRootComponents.TryGetValue(scene, out carried)) {
					foreach (Type component in carried) {
						root.AddComponent(component);
					}
					root.m_componentsKnown = true;
				}
			} else {
				Debug.LogWarning("Scene '" + scene + "': no component class '" + className + "' found; the scene root is blank");
			}
			if (!additive) {
				CurrentScene = scene;
			}
			int index = BuildScenes.IndexOf(scene);
			SendToAll("OnLevelWasLoaded", index);
			Action<string> handler = SceneLoaded;
			if (handler != null) {
				handler(scene);
			}
		}

		private static readonly Dictionary<string, Type> s_typeCache = new Dictionary<string, Type>();

		/// <summary>Finds a class by name over the loaded assemblies, the global namespace first.</summary>
		public static Type FindType(string className)
		{
			Type found;
			if (s_typeCache.TryGetValue(className, out found)) {
				return found;
			}
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies) {
				found = a.GetType(className, false);
				if (found != null) {
					break;
				}
			}
			if (found == null) {
				foreach (Assembly a in assemblies) {
					Type[] types;
					try {
						types = a.GetTypes();
					} catch (ReflectionTypeLoadException e) {
						types = e.Types;
					}
					foreach (Type t in types) {
						if (t != null && t.Name == className && typeof(MonoBehaviour).IsAssignableFrom(t)) {
							found = t;
							break;
						}
					}
					if (found != null) {
						break;
					}
				}
			}
			s_typeCache[className] = found;
			return found;
		}
	}
}
