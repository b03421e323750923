// Stand-in for the host (the Unity player): makes the boot scene's objects that live across scenes,
// loads the game's first scene and runs frames on the engine stand-in (stubs/UnityEngine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace StandInPlayer
{
	public static class GamePlayer
	{
		/// <summary>
		/// The scene the build starts with: Logo, the one scene that no code loads, which goes on to
		/// Title. A new user, not signed in to Lobi, is sent from Title's error to the error default
		/// scene, Login, where the account is made.
		/// </summary>
		public const string FirstScene = "Logo";

		/// <summary>Every scene loaded since Boot, in order.</summary>
		public static readonly List<string> ScenesLoaded = new List<string>();

		public static TextWriter Out = Console.Out;

		/// <summary>The folder Application.persistentDataPath points at: --data, else GAME_DATA_PATH, else the engine's default.</summary>
		public static string ResolveDataPath(string option)
		{
			if (!string.IsNullOrEmpty(option)) return option;
			return Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		}

		/// <summary>Starts the game as the host does: a clean engine, the boot scene's objects, then the first scene.</summary>
		public static void Boot(string dataPath)
		{
			Host.Reset();
			if (!string.IsNullOrEmpty(dataPath)) Host.DataPath = dataPath;
			Host.SceneClassNames["Menu"] = "MenueScene";
			Host.PrefabComponents["GamePrefabs/UIs/Tutorial/TutorialManager"] = new[] { typeof(TutorialManager) };
			ScenesLoaded.Clear();
			Host.SceneLoaded -= OnSceneLoaded;
			Host.SceneLoaded += OnSceneLoaded;
			MakeBootObjects();
			Application.LoadLevel(FirstScene);
		}

		/// <summary>
		/// Scene content that the scenes' own classes expect to find already made when they start,
		/// and that no code makes (it was placed in the scene): the object's path and its component.
		/// </summary>
		static readonly Dictionary<string, KeyValuePair<string, Type>[]> SceneObjects = new Dictionary<string, KeyValuePair<string, Type>[]>
		{
			{ "RunGame", new[] {
				new KeyValuePair<string, Type>("Navi", typeof(Navi)),
				new KeyValuePair<string, Type>("RunGameController", typeof(RunGame)),
			} },
		};

		static void OnSceneLoaded(string scene)
		{
			KeyValuePair<string, Type>[] objects;
			if (SceneObjects.TryGetValue(scene, out objects))
			{
				foreach (KeyValuePair<string, Type> entry in objects)
				{
					GameObject.Find(entry.Key).GetComponent(entry.Value);
				}
			}
			ScenesLoaded.Add(scene);
			if (Out != null) Out.WriteLine("scene: " + scene);
		}

		/// <summary>
		/// The boot scene's content, kept across scenes: the camera that renders the UI layer (Fader
		/// looks it up by layer), the popup layer with PopupManager and the popups its server can
		/// make (a scene's inspector list in the real build), and the Controller object with
		/// SaveDataManager and Controller. Looked up with GameObject.Find, so they are the engine's
		/// scene placeholders, whose serialized references are filled.
		/// </summary>
		static void MakeBootObjects()
		{
			GameObject uiCamera = GameObject.Find("UI Root/Camera");
			uiCamera.layer = LayerMask.NameToLayer("UI");
			uiCamera.GetComponent<Camera>().cullingMask = 1 << uiCamera.layer;
			uiCamera.GetComponent<UICamera>();

			GameObject popupCamera = GameObject.Find("UI Root(Popup)/Camera");
			popupCamera.layer = LayerMask.NameToLayer("Popup");
			popupCamera.GetComponent<Camera>().cullingMask = 1 << popupCamera.layer;
			popupCamera.GetComponent<UICamera>();
			GameObject popups = GameObject.Find("UI Root(Popup)/PopupManager");
			popups.GetComponent<PopupParamServer>();
			PopupServer server = popups.GetComponent<PopupServer>();
			foreach (Type type in typeof(PopupBase).Assembly.GetTypes())
			{
				if (!type.IsAbstract && typeof(PopupBase).IsAssignableFrom(type))
				{
					var element = new PopupServer.Element();
					element.type = PopupServer.Element.LoadType.Resource;
					element.typeName = type.FullName;
					element.prefPath = "Popups/" + type.Name;
					server.elemList.Add(element);
				}
			}
			popups.GetComponent<PopupStack>();
			popups.GetComponent<PopupManager>();

			UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("UI Root"));
			UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("UI Root(Popup)"));

			var controller = new GameObject("Controller");
			controller.AddComponent<SaveDataManager>();
			controller.AddComponent<Controller>();
		}

		public static string CurrentScene { get { return Host.CurrentScene; } }

		/// <summary>Runs frames until the scene is current; false if the limit came first.</summary>
		public static bool RunUntilScene(string scene, int maxFrames)
		{
			Host.RunUntil(() => Host.CurrentScene == scene, maxFrames);
			return Host.CurrentScene == scene;
		}

		/// <summary>
		/// What UICamera does for a tap on the object at the path. The popups' prefabs, whose
		/// buttons are wired to the popup's handlers, are blank here: a path that ends in a public
		/// handler of a component on the object before it ("Popup(Clone)/OnTouchOkButton") calls
		/// that handler, as the wired button would.
		/// </summary>
		public static bool Click(string path)
		{
			var go = Host.FindExisting(path);
			if (go != null)
			{
				UICamera.SimulateClick(go);
				return true;
			}
			int slash = path.LastIndexOf('/');
			if (slash <= 0) return false;
			go = Host.FindExisting(path.Substring(0, slash));
			if (go == null) return false;
			string handler = path.Substring(slash + 1);
			foreach (MonoBehaviour component in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = component.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(component, null);
					return true;
				}
			}
			return false;
		}

		static readonly Regex ConfirmHandler = new Regex("^On(Touch|Click|Tap)?(Ok|OK|Yes|Decide|Close)[A-Za-z]*$|^On(Touch|Click|Tap)$");

		/// <summary>
		/// What a player does when the game waits on a popup: taps its confirm button. Returns the
		/// path of the handler tapped, or null when no popup is showing or it has no such handler.
		/// </summary>
		public static string TapShownPopup()
		{
			if (PopupManager.Instance == null || !PopupManager.Instance.IsShowing()) return null;
			PopupBase popup = PopupManager.Instance.GetCurrent();
			if (popup == null) return null;
			foreach (MethodInfo method in popup.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (method.GetParameters().Length == 0 && ConfirmHandler.IsMatch(method.Name))
				{
					string path = PathOf(popup.transform) + "/" + method.Name;
					return Click(path) ? path : null;
				}
			}
			return null;
		}

		/// <summary>
		/// A tap on the screen where no widget is: the finger goes down for a frame and comes up
		/// (Input's touch and mouse button, the gesture plugin), and UICamera sends the click to its
		/// fall-through object.
		/// </summary>
		public static void TapScreen()
		{
			var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			var touch = new Touch();
			touch.position = centre;
			touch.tapCount = 1;
			touch.phase = TouchPhase.Began;
			Input.SetTouches(touch);
			Input.SimulateMouse(centre, true);
			if (UICamera.fallThrough != null) UICamera.SimulateClick(UICamera.fallThrough);
			Host.Frame();
			touch.phase = TouchPhase.Ended;
			Input.SetTouches(touch);
			Input.SimulateMouse(centre, false);
			Host.Frame();
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>
		/// Runs frames until the scene is current. Where the game waits on a popup for a while, taps
		/// its confirm button, as the player at the screen would.
		/// </summary>
		public static bool PlayUntilScene(string scene, int maxFrames)
		{
			return PlayUntilScene(new[] { scene }, maxFrames) != null;
		}

		/// <summary>The same, until one of the scenes is current; returns it, or null at the limit.</summary>
		public static string PlayUntilScene(string[] scenes, int maxFrames)
		{
			return PlayUntil(() => Array.IndexOf(scenes, Host.CurrentScene) >= 0, maxFrames) ? Host.CurrentScene : null;
		}

		/// <summary>The same, until the condition holds; false at the limit.</summary>
		public static bool PlayUntil(Func<bool> done, int maxFrames)
		{
			const int patience = 90;
			int idle = 0;
			string lastScene = Host.CurrentScene;
			for (int frame = 0; frame < maxFrames && !done(); frame++)
			{
				Host.Frame();
				idle = Host.CurrentScene == lastScene ? idle + 1 : 0;
				lastScene = Host.CurrentScene;
				if (idle >= patience)
				{
					idle = 0;
					string tapped = TapShownPopup();
					if (tapped == null && (PopupManager.Instance == null || !PopupManager.Instance.IsShowing()))
					{
						TapScreen();
						tapped = "the screen";
					}
					if (tapped != null && Out != null) Out.WriteLine("tap: " + tapped);
				}
			}
			return done();
		}

		/// <summary>The text of every active UILabel.</summary>
		public static List<string> Labels()
		{
			var texts = new List<string>();
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			{
				if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
					texts.Add(label.text);
			}
			return texts;
		}
	}
}
