// Stand-in for the host (the Unity player): makes the boot scene's objects that live across scenes,
// loads the game's first scene and runs frames on the engine stand-in (stubs/UnityEngine).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace StandInPlayer
{
	public static class GamePlayer
	{
		/// <summary>
		/// The scene the build starts with: Login loads the saved user or makes a new one, and signs
		/// in to Lobi, both of which Title needs.
		/// </summary>
		public const string FirstScene = "Login";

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
			ScenesLoaded.Clear();
			Host.SceneLoaded -= OnSceneLoaded;
			Host.SceneLoaded += OnSceneLoaded;
			MakeBootObjects();
			Application.LoadLevel(FirstScene);
		}

		static void OnSceneLoaded(string scene)
		{
			ScenesLoaded.Add(scene);
			if (Out != null) Out.WriteLine("scene: " + scene);
		}

		/// <summary>
		/// The boot scene's content: the camera that renders the UI layer (Fader and the popups look
		/// it up by layer), and the Controller object with SaveDataManager and Controller, which keeps
		/// itself across scenes.
		/// </summary>
		static void MakeBootObjects()
		{
			var uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			var cameraObject = new GameObject("Camera");
			cameraObject.layer = LayerMask.NameToLayer("UI");
			cameraObject.transform.parent = uiRoot.transform;
			var camera = cameraObject.AddComponent<Camera>();
			camera.cullingMask = 1 << cameraObject.layer;
			cameraObject.AddComponent<UICamera>();
			UnityEngine.Object.DontDestroyOnLoad(uiRoot);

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

		/// <summary>What UICamera does for a tap on the object at the path.</summary>
		public static bool Click(string path)
		{
			var go = Host.FindExisting(path);
			if (go == null) return false;
			UICamera.SimulateClick(go);
			return true;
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
