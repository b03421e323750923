using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the scene classes (LogoScene, TitleScene, GameMainScene ...). It runs the scene's life
/// through phases: the fade-in when the scene starts (the controller stays locked until it ends),
/// the update phase, and the scene change that a scene requests with requestChangeScene: a fade-out
/// through the game's Fader, endScene, then changeScene, which records this scene in the history
/// and loads the next one.
/// </summary>
public class SceneBase : MonoBehaviour
{
	/// <summary>
	/// Seconds of the fade used for an ordinary scene change.
	/// </summary>
	public const float SCENE_CHANGE_DEFAULT_TIME = Fader.DEFAULT_FADE_TIME;

	public enum Phase
	{
		None,
		FadeIn,
		FadeInWait,
		Update,
		FadeOut,
		FadeOutWait,
		End,
	}

	/// <summary>
	/// Width and height of the screen.
	/// </summary>
	public class ScreenResolution
	{
		public int width;
		public int height;

		public ScreenResolution(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>
	/// Names of the scenes left so far, the latest on top. Kept across scene loads.
	/// </summary>
	public static Stack<string> beforeSceneName = new Stack<string>();

	private static ScreenResolution s_defaultResolution = null;
	/// <summary>
	/// The screen size found when the first scene started, before any scene changed it.
	/// </summary>
	public static ScreenResolution defaultResolution
	{
		get
		{
			if (s_defaultResolution == null)
			{
				s_defaultResolution = new ScreenResolution(Screen.width, Screen.height);
			}
			return s_defaultResolution;
		}
	}

	/// <summary>
	/// Scenes that show the common menu panel (MenuPanel) under the UI camera.
	/// </summary>
	private static readonly string[] MenuSceneNames = { "GameMain", "Summon", "FriendList", "Menu", "Notice", "Help" };
	private const string MenuPrefabPath = "GamePrefabs/UIs/Menu/MenuPanel";

	protected Controller controller;
	protected Phase phase = Phase.None;
	/// <summary>
	/// Seconds of the fade-in when the scene starts.
	/// </summary>
	protected float fadeInTime = SCENE_CHANGE_DEFAULT_TIME;
	/// <summary>
	/// True once a scene change has been requested; later requests are ignored.
	/// </summary>
	protected bool isEnd = false;
	/// <summary>
	/// True once the scene's Start has run.
	/// </summary>
	protected bool isLoad = false;
	/// <summary>
	/// The common menu panel of this scene, or null.
	/// </summary>
	protected GameObject menuObject = null;
	/// <summary>
	/// Name of this scene, as passed to Application.LoadLevel.
	/// </summary>
	protected string sceneName = string.Empty;

	private string nextSceneName = null;
	private float changeSceneTime = SCENE_CHANGE_DEFAULT_TIME;

	public bool IsUpdatePhase
	{
		get { return phase == Phase.Update; }
	}

	public SceneBase()
	{
	}

	protected virtual void Awake()
	{
		controller = Controller.getInstance();
		// Taken before any scene changes the resolution.
		ScreenResolution res = defaultResolution;
		res.ToString();

		// The scene root is named after the scene ("TitleScene" for "Title"); Start takes the loaded
		// level's name once the load has completed.
		sceneName = gameObject.name;
		if (sceneName.EndsWith("Scene"))
		{
			sceneName = sceneName.Substring(0, sceneName.Length - "Scene".Length);
		}
		phase = Phase.None;
		isEnd = false;
	}

	protected virtual void Start()
	{
		if (controller == null)
		{
			controller = Controller.getInstance();
		}
		if (!string.IsNullOrEmpty(Application.loadedLevelName))
		{
			sceneName = Application.loadedLevelName;
		}
		createMenu();
		isLoad = true;

		// The fade-in starts on the first Update, after the scene's own Start has set the game flag
		// (and with it the frame rate the Fader steps by). The controller stays locked until the
		// fade ends.
		if (phase == Phase.None)
		{
			phase = Phase.FadeIn;
		}
	}

	protected virtual void Update()
	{
		switch (phase)
		{
		case Phase.FadeIn:
			Fader.instance.FadeIn(fadeInTime);
			phase = Phase.FadeInWait;
			break;
		case Phase.FadeInWait:
			if (!Fader.instance.IsFading())
			{
				phase = Phase.Update;
				if (controller != null)
				{
					controller.is_lock = false;
				}
			}
			break;
		case Phase.Update:
			break;
		case Phase.FadeOut:
			startFadeOut();
			break;
		case Phase.FadeOutWait:
			if (!Fader.instance.IsFading())
			{
				phase = Phase.End;
				endScene();
				changeScene(nextSceneName);
			}
			break;
		case Phase.End:
			break;
		}
	}

	protected virtual void OnDestroy()
	{
		if (menuObject != null)
		{
			MenuController menu = menuObject.GetComponent<MenuController>();
			if (menu != null)
			{
				menu.OnMenuTap -= onMenuTap;
			}
			// The menu belongs to this scene, even when the camera it hangs under outlives it.
			Destroy(menuObject);
			menuObject = null;
		}
	}

	/// <summary>
	/// Asks to leave for the named scene: the screen fades out over time seconds, then the scene
	/// loads. Only the first request counts.
	/// </summary>
	public void requestChangeScene(string name, float time)
	{
		if (isEnd)
		{
			return;
		}
		if (string.IsNullOrEmpty(name))
		{
			Debug.LogError("requestChangeScene: no scene name");
			return;
		}
		isEnd = true;
		nextSceneName = name;
		changeSceneTime = time;
		if (controller != null)
		{
			controller.is_lock = true;
		}
		startFadeOut();
	}

	public void requestChangeScene(Controller.GAME_FLG flg, float time)
	{
		requestChangeScene(Controller.GetSceneName(flg), time);
	}

	/// <summary>
	/// Back: leaves for the scene saved in the menu history, or GameMain when none is saved (as
	/// HelpScene and NoticeScene go back).
	/// </summary>
	protected void requestSavedScene()
	{
		SceneSaveInfoBase saveInfo = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<SceneSaveInfoBase>();
		string sceneName = (saveInfo == null) ? string.Empty : SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetSceneNameFromGameflg(saveInfo.Scene);
		requestChangeScene((sceneName == string.Empty) ? "GameMain" : sceneName, SCENE_CHANGE_DEFAULT_TIME);
	}

	/// <summary>
	/// The scene to go back to after an error or a data restore: Login, which loads the saved user
	/// again and signs in before the title (the tutorial's end goes there too).
	/// </summary>
	public virtual Controller.GAME_FLG GetErrorDefaultScene()
	{
		return Controller.GAME_FLG.LOGIN;
	}

	/// <summary>
	/// Leaves for the error default scene.
	/// </summary>
	public void requestReturnErrorDefaultScene()
	{
		// A run left from a pause would otherwise keep the game time stopped.
		Time.timeScale = 1.0f;
		requestChangeScene(GetErrorDefaultScene(), SCENE_CHANGE_DEFAULT_TIME);
	}

	/// <summary>
	/// Called once the fade-out has ended, just before the next scene loads.
	/// </summary>
	protected virtual void endScene()
	{
	}

	/// <summary>
	/// Records this scene in the history and loads the next one.
	/// </summary>
	protected virtual void changeScene(string next)
	{
		beforeSceneName.Push(sceneName);
		Application.LoadLevel(next);
	}

	private void startFadeOut()
	{
		Color endColor = Fader.DEFAULT_FADE_COLOR;
		endColor.a = 1.0f;
		if (changeSceneTime > 0.0f)
		{
			// Starts from the colour on screen, so a fade-in still running is taken over smoothly.
			Fader.instance.Fade(changeSceneTime, endColor, endColor, true);
		}
		else
		{
			Fader.instance.Fade(0.0f, endColor, endColor, false);
		}
		phase = Phase.FadeOutWait;
	}

	/// <summary>
	/// Puts the common menu panel under the UI camera in the scenes that show it and routes its
	/// taps to scene changes.
	/// </summary>
	private void createMenu()
	{
		if (System.Array.IndexOf(MenuSceneNames, sceneName) < 0)
		{
			return;
		}
		Camera cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		if (cam == null)
		{
			return;
		}
		GameObject prefab = Resources.Load(MenuPrefabPath) as GameObject;
		if (prefab != null)
		{
			menuObject = NGUITools.AddChild(cam.gameObject, prefab);
		}
		else
		{
			menuObject = new GameObject();
			menuObject.transform.parent = cam.transform;
		}
		menuObject.name = "MenuPanel(Clone)";
		MenuController menu = menuObject.GetComponent<MenuController>();
		if (menu != null)
		{
			menu.OnMenuTap += onMenuTap;
		}
	}

	private void onMenuTap(Controller.GAME_FLG flg)
	{
		if (isEnd)
		{
			return;
		}
		requestChangeScene(flg, SCENE_CHANGE_DEFAULT_TIME);
	}
}
