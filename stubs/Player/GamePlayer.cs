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
			// The Summon scene's root carries SummonScene alone (no SummonDirector, which GameMain's
			// summon makes under the same name).
			Host.SceneRootComponents["Summon"] = new Type[0];
			// The shop list's header row is no item row.
			Host.PrefabFieldComponents["ShopBodyView.prefabHeaderItem"] = new Type[0];
			// The guide balloons' appear clip (GuidTweet plays the first clip of the Animation).
			for (int balloon = 1; balloon <= 3; balloon++)
			{
				Host.PrefabClips["GamePrefabs/UIs/GameMain/balloon_0" + balloon] = "balloon_appear";
			}
			// The run's start: the camera clips' event at their end, and the nyanko animator's
			// transition on the start trigger (clip and controller content).
			Host.ClipEndEvents["cam_start"] = "SetStartTrigger";
			Host.ClipEndEvents["cam_start_boss"] = "SetStartTrigger";
			Host.TriggerStates["trigger_start"] = "pl_start";
			// The road's objects: each map object's prefab carries its script on a child (a script
			// at the root of an instance made without a parent destroys itself); the cannon's
			// Animation has the clip that OnTrigger speeds up.
			ItemPrefab("koban", typeof(kobanObject));
			ItemPrefab("heart", typeof(HeartObject), model => model.GetComponent<HeartObject>().val = 1f);
			ItemPrefab("obstacle", typeof(hitObject));
			foreach (string area in new[] { "normal", "boss", "fever", "enemyline" })
			{
				ItemPrefab("area_change_" + area, typeof(CannonObject), model => model.GetComponent<Animation>().clip = new AnimationClip { name = "cannon_standby", length = 1f });
			}
			// The attack orbs, small, middle and large: kougekidamaObject's serialized type on each
			// prefab; their get effects carry Kougekidama, which flies its child rotation at the boss.
			foreach (kougekidamaObject.Type size in Enum.GetValues(typeof(kougekidamaObject.Type)))
			{
				ItemPrefab("kougekidama_" + size.ToString().Substring(0, 1).ToLower(), typeof(kougekidamaObject),
					model => typeof(kougekidamaObject).GetField("type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model.GetComponent<kougekidamaObject>(), size));
				Host.PrefabContent["GamePrefabs/Effects/Kougekidama" + size.ToString().Substring(0, 1)] = effect =>
				{
					effect.transform.Find("rotation");
					effect.AddComponent<Kougekidama>();
				};
			}
			// The bosses' drawn sprite, which BossBase tints (Uni2DSprite).
			for (int series = 1; series <= 12; series++)
			{
				Host.PrefabContent[string.Format("GamePrefabs/BossData/Boss{0:D2}/Boss{0:D2}", series)] = boss => boss.transform.Find("sprite").gameObject.AddComponent<Uni2DSprite>();
			}
			// The tutorial's run guides: TutorialGuidBox reads its guide id from the prefab's name (gNN).
			foreach (string guide in new[] { "g00", "g01", "g02", "g04", "g05" })
			{
				ItemPrefab(guide, typeof(TutorialGuidBox));
			}
			// The enemy line (its id in the start's name, e00 = line 0), the road enemies (001 a
			// Pawn, 014 a Ninjya, by the name's number) with the body that a hit knocks away, and
			// the normal area's fever letters, run items, score stars, wall, ramps, jump guide and
			// a pit's start and end, with their serialized values.
			ItemPrefab("e00_enemyline_start", typeof(EnemyLineStart));
			ItemPrefab("enemyline_end", typeof(EnemyLineEnd));
			foreach (string enemy in new[] { "001_enemy", "014_enemy" })
			{
				ItemPrefab(enemy, typeof(Enemy), model => { model.AddComponent<Rigidbody>().useGravity = false; model.AddComponent<BoxCollider>().isTrigger = true; model.GetComponent<Enemy>().add_score = 100; });
			}
			for (int letter = 1; letter <= 4; letter++)
			{
				int type = letter;
				ItemPrefab("fever_" + letter, typeof(fiverObject), model => model.GetComponent<fiverObject>().fever_type = type);
			}
			RunItem("item_dash", itemObject.Type.Dash, 5f);
			RunItem("item_heart", itemObject.Type.Heart, 1f);
			RunItem("item_magnet", itemObject.Type.Magnet, 10f);
			RunItem("item_gigantic", itemObject.Type.Gigantic, 5f);
			RunItem("item_shield", itemObject.Type.Shield, 1f);
			ScoreStar("score_copper", ScoreObject.Type.Copper, 10);
			ScoreStar("score_silver", ScoreObject.Type.Silver, 50);
			ScoreStar("score_gold", ScoreObject.Type.Gold, 100);
			ItemPrefab("wall", typeof(wallObject), model => model.GetComponent<wallObject>().hit_movepower = 2f);
			ItemPrefab("jumpboard", typeof(jumpObject), model => model.GetComponent<jumpObject>().jump_effect_str = string.Empty);
			ItemPrefab("trampoline", typeof(TrampolineObject), model => model.GetComponent<TrampolineObject>().jump_effect_str = string.Empty);
			ItemPrefab("jump_guide", typeof(JumpGuideObject));
			ItemPrefab("ana_start", typeof(anaObject), model => model.GetComponent<anaObject>().type = anaObject.ANA_TYPE.START);
			ItemPrefab("ana_end", typeof(anaObject), model => model.GetComponent<anaObject>().type = anaObject.ANA_TYPE.END);
			// The area-end and filler roads: the bone chain _in/_0.._9/_out, a bone length apart.
			foreach (RunGameDefine.MapKind map in Enum.GetValues(typeof(RunGameDefine.MapKind)))
			{
				foreach (string road in new[] { "normal_00", "fever_00" })
				{
					Host.PrefabContent[string.Format("GamePrefabs/FieldMapData/map_{0:D2}/{1}", (int)map, road)] = BoneChain;
				}
			}
			// GameMain's summon: the animation's prefab, found by its name; the cat cards' rarity stars.
			Host.PrefabFieldNames["SummonDirector.prefabSummonDirect"] = "SummonDirect";
			Host.FieldListLengths["ForcedShutsujinPopup.rarityStars"] = 6;
			Host.FieldListLengths["NyankoOrganizePopup.m_Stars"] = 6;
			Host.FieldListLengths["NekoComparePopup.m_Stars"] = 6;
			// The mission list's row: AchievementItemPartsRoot, and under its main the row's widgets.
			Host.PrefabFieldNames["AchievementItemPartsRoot.m_partsMain"] = "main";
			Host.PrefabFieldContent["AchievementBodyView.prefabAchievementItem"] = AchievementRow;
			// The stray boss's ball, and the end of its entry clip.
			Host.PrefabComponents["GamePrefabs/BossData/BossBall/Bossball_Base"] = new[] { typeof(Bossball) };
			Host.ClipEndEvents["BallEmission"] = "OnFinish";
			ScenesLoaded.Clear();
			Host.SceneLoaded -= OnSceneLoaded;
			Host.SceneLoaded += OnSceneLoaded;
			MakeBootObjects();
			Application.LoadLevel(FirstScene);
		}

		/// <summary>The object of the map object's prefab (GamePrefabs/Items/NAME) that carries its script: a child named "model".</summary>
		static void ItemPrefab(string name, Type script, Action<GameObject> more = null)
		{
			Host.PrefabContent["GamePrefabs/Items/" + name] = prefab =>
			{
				GameObject model = prefab.transform.Find("model").gameObject;
				model.AddComponent(script);
				if (more != null) more(model);
			};
		}

		static void RunItem(string name, itemObject.Type type, float val)
		{
			ItemPrefab(name, typeof(itemObject), model => { itemObject item = model.GetComponent<itemObject>(); item.item_type = type; item.val = val; });
		}

		static void ScoreStar(string name, ScoreObject.Type type, int score)
		{
			ItemPrefab(name, typeof(ScoreObject), model => { ScoreObject star = model.GetComponent<ScoreObject>(); typeof(ScoreObject).GetField("type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(star, type); star.add_score = score; });
		}

		static void AchievementRow(GameObject row)
		{
			AchievementItemPartsRoot root = row.AddComponent<AchievementItemPartsRoot>();
			AchievementPart(root, "description", AchievementItemParts.eParts.Description, 0, typeof(UILabel));
			AchievementPart(root, "progress", AchievementItemParts.eParts.Progress, 0, typeof(UILabel));
			AchievementPart(root, "gauge", AchievementItemParts.eParts.Gauge, 0, typeof(UISlider));
			for (int star = 1; star <= 3; star++)
			{
				AchievementPart(root, "hosi/hosi" + star, AchievementItemParts.eParts.Level, star, typeof(UISprite));
			}
			GameObject report = AchievementPart(root, "report", AchievementItemParts.eParts.Report, 0, typeof(UISprite), typeof(BoxCollider), typeof(UIButton));
			report.GetComponent<UIButton>().onClick.Add(new EventDelegate(root, "OnTouchReport"));
			AchievementPart(root, "clear", AchievementItemParts.eParts.Clear, 0, typeof(UISprite));
			AchievementPart(root, "reward", AchievementItemParts.eParts.RewardIcon, 0, typeof(UISprite), typeof(Icon.Icon));
		}

		/// <summary>A widget of the row's main with AchievementItemParts, its id and star, and its root wired as the inspector wires it.</summary>
		static GameObject AchievementPart(AchievementItemPartsRoot root, string path, AchievementItemParts.eParts id, int star, params Type[] widgets)
		{
			GameObject part = root.transform.Find("main/" + path).gameObject;
			foreach (Type widget in widgets)
			{
				part.AddComponent(widget);
			}
			AchievementItemParts parts = part.AddComponent<AchievementItemParts>();
			const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
			FieldInfo partsRoot = typeof(AchievementItemParts).GetField("partsRoot", field);
			// The placeholder root the engine filled in, in place of the row's own.
			UnityEngine.Object.DestroyImmediate(((Component)partsRoot.GetValue(parts)).gameObject);
			partsRoot.SetValue(parts, root);
			typeof(AchievementItemParts).GetField("partsId", field).SetValue(parts, id);
			typeof(AchievementItemParts).GetField("starNo", field).SetValue(parts, star);
			return part;
		}

		static void BoneChain(GameObject road)
		{
			Transform bone = road.transform.Find("_in");
			foreach (string name in RunGameDefine.MAP_BONE_NAME)
			{
				bone = bone.Find(name);
				bone.localPosition = Vector3.forward * 4f;
			}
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
				new KeyValuePair<string, Type>("Navi/CameraPos/CameraTree/CameraLeaf", typeof(CameraAnimationEvent)),
				new KeyValuePair<string, Type>("Navi/Player", typeof(Collider)),
			} },
		};

		/// <summary>The tags of scene objects: the cat, whose collider the road's triggers test.</summary>
		static readonly Dictionary<string, string> SceneTags = new Dictionary<string, string> { { "Navi/Player", "Player" } };

		static void OnSceneLoaded(string scene)
		{
			KeyValuePair<string, Type>[] objects;
			if (SceneObjects.TryGetValue(scene, out objects))
			{
				foreach (KeyValuePair<string, Type> entry in objects)
				{
					GameObject.Find(entry.Key).GetComponent(entry.Value);
					string tag;
					if (SceneTags.TryGetValue(entry.Key, out tag)) GameObject.Find(entry.Key).tag = tag;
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

			// UserLocalNotification schedules the reminders while the app is away (OnApplicationPause);
			// the plugin's stand-in prints them where the player prints scenes.
			UnityLocalNotification.Out = Out;
			GameObject notification = GameObject.Find("LocalNotification");
			notification.GetComponent<UserLocalNotification>();
			UnityEngine.Object.DontDestroyOnLoad(notification);
		}

		public static string CurrentScene { get { return Host.CurrentScene; } }

		/// <summary>Runs frames until the scene is current; false if the limit came first.</summary>
		public static bool RunUntilScene(string scene, int maxFrames)
		{
			Host.RunUntil(() => Host.CurrentScene == scene, maxFrames);
			return Host.CurrentScene == scene;
		}

		/// <summary>
		/// What UICamera does for a tap on the object at the path. The prefabs, whose buttons are
		/// wired to handlers, are blank here: a path that ends in a public handler of a component on
		/// the object before it or on an ancestor of that object ("Popup(Clone)/OnTouchOkButton",
		/// "MenuPanel(Clone)/summon/OnTapListMenu") calls that handler as the wired button would,
		/// with UIButton.current set to the button; a handler that takes a GameObject gets the button.
		/// </summary>
		public static bool Click(string path)
		{
			string[] parts = path.Split('/');
			GameObject go = Resolve(parts, parts.Length, false);
			if (go != null && go.activeInHierarchy)
			{
				UICamera.SimulateClick(go);
				return true;
			}
			GameObject button = parts.Length > 1 ? Resolve(parts, parts.Length - 1, true) : null;
			if (button == null) return false;
			string handler = parts[parts.Length - 1];
			for (Transform owner = button.transform; owner != null; owner = owner.parent)
			{
				foreach (MonoBehaviour component in owner.gameObject.GetComponents<MonoBehaviour>())
				{
					const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
					MethodInfo method = component.GetType().GetMethod(handler, flags, null, Type.EmptyTypes, null)
						?? component.GetType().GetMethod(handler, flags, null, new[] { typeof(GameObject) }, null);
					if (method == null) continue;
					UIButton.current = button.GetComponent<UIButton>();
					try
					{
						method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { button });
					}
					catch (TargetInvocationException e)
					{
						Host.Exceptions.Add(e.InnerException ?? e);
					}
					finally
					{
						UIButton.current = null;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// What the physics engine reports when the cat's collider enters a trigger: OnTriggerEnter
		/// with the collider of the cat (Navi/Player) to the scripts of the object at the path.
		/// </summary>
		public static bool Hit(string path)
		{
			string[] parts = path.Split('/');
			GameObject go = Resolve(parts, parts.Length, false);
			GameObject cat = Host.FindExisting("Navi/Player");
			if (go == null || !go.activeInHierarchy || cat == null) return false;
			go.SendMessage("OnTriggerEnter", cat.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			return true;
		}

		/// <summary>
		/// What UICamera sends for a drag on the object at the path: OnPress(true), OnDrag with
		/// deltas that add up to (dx, dy) over a few frames, then OnPress(false) (no click follows a drag).
		/// </summary>
		public static bool Drag(string path, float dx, float dy)
		{
			string[] parts = path.Split('/');
			GameObject go = Resolve(parts, parts.Length, false);
			if (go == null || !go.activeInHierarchy) return false;
			const int frames = 4;
			UICamera.Notify(go, "OnPress", true);
			for (int i = 0; i < frames; i++)
			{
				Host.Frame();
				UICamera.Notify(go, "OnDrag", new Vector2(dx / frames, dy / frames));
			}
			UICamera.Notify(go, "OnPress", false);
			Host.Frame();
			return true;
		}

		/// <summary>
		/// The object at the first count parts of the path, taking the active one where several
		/// share a name, or the Nth of them for "NAME#N" (as a tap picks one of a list by its place);
		/// with make, a missing part of a placeholder tree is made as Transform.Find makes it.
		/// Otherwise the first part names the objects of that name anywhere that hold the rest of
		/// the path, in the order they were made (the road's coins: "koban/model").
		/// </summary>
		static GameObject Resolve(string[] parts, int count, bool make)
		{
			Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
			Transform root = Pick(Array.FindAll(all, t => t.parent == null), parts[0]);
			GameObject at = root != null ? Walk(root, parts, count, make) : null;
			if (at != null) return at;
			int nth, seen = 0;
			string name = NameAndPlace(parts[0], out nth);
			foreach (Transform t in all)
			{
				GameObject found = t.name == name ? Walk(t, parts, count, false) : null;
				if (found != null && ++seen >= nth) return found;
			}
			return null;
		}

		static GameObject Walk(Transform current, string[] parts, int count, bool make)
		{
			for (int i = 1; i < count && current != null; i++)
			{
				current = Pick(current, parts[i]) ?? (make ? current.Find(parts[i]) : null);
			}
			return current != null ? current.gameObject : null;
		}

		/// <summary>The name of "NAME#N" and its place N (0 where none is given).</summary>
		static string NameAndPlace(string part, out int nth)
		{
			int mark = part.LastIndexOf('#');
			if (mark > 0 && int.TryParse(part.Substring(mark + 1), out nth)) return part.Substring(0, mark);
			nth = 0;
			return part;
		}

		static Transform Pick(System.Collections.IEnumerable candidates, string part)
		{
			int nth, seen = 0;
			string name = NameAndPlace(part, out nth);
			Transform next = null;
			foreach (Transform child in candidates)
			{
				if (child.name != name) continue;
				seen++;
				if (nth > 0 ? seen == nth : (next == null || !next.gameObject.activeInHierarchy)) next = child;
			}
			return next;
		}

		/// <summary>
		/// Typing into the UIInput at the start of the line: the shortest path that names an input
		/// takes it, the rest of the line is the text (none empties the input). False if no input
		/// is named.
		/// </summary>
		public static bool TypeText(string pathAndText)
		{
			string line = pathAndText + " ";
			for (int space = line.IndexOf(' '); space > 0; space = line.IndexOf(' ', space + 1))
			{
				string[] parts = line.Substring(0, space).Split('/');
				GameObject go = Resolve(parts, parts.Length, false);
				UIInput[] inputs = go != null ? go.GetComponents<UIInput>() : new UIInput[0];
				if (inputs.Length == 0) continue;
				inputs[0].value = pathAndText.Substring(Math.Min(space + 1, pathAndText.Length));
				return true;
			}
			return false;
		}

		/// <summary>A key held for a frame (the Android back key is KeyCode.Escape).</summary>
		public static void Key(KeyCode key)
		{
			Input.SimulateKey(key, true);
			Host.Frame();
			Input.SimulateKey(key, false);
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

		/// <summary>The path of the object from its root, as `click` and `hit` take it.</summary>
		public static string PathOf(Transform t)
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
