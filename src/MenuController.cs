/*
 * Drives the main menu bar. Each tap handler closes any open submenu, then either shows a popup
 * through PopupManager or changes scene by invoking OnMenuTap with a GAME_FLG. When the target
 * scene object was found at Awake (gameMain, friendList), a handler calls it directly. Otherwise
 * it stores a save-info object in MenuSceneInfo.RequestInfo before invoking OnMenuTap, so the next
 * scene can read which mode to open in. Submenus opened by OnOpenSubmenu fade in over ten frames,
 * with a Lock child shown only while a panel is open, and normalProc refreshes the summon and
 * achievement badges.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using Kayac.Lobi.SDK;
using Ball;
using Network;
using Network.Api.DataModel;
using Data;
using Network.Api;
using GameParameter;
using GameParameter.NonGameParameter;
using EventBoss;
using Save;
using SharedEvent;
using Kayac;

public class MenuController : GameBase
{
	/// <summary>
	/// Receives every scene-change request from this menu; the empty lambda default lets handlers
	/// invoke it even when no listener has been attached.
	/// </summary>
	public System.Action<Controller.GAME_FLG> OnMenuTap = (a) => { };

	/// <summary>
	/// Button key read by OnTapListMenu and OnTapBoss; when empty they use the tapped UIButton's
	/// name instead, and both reset it to empty when done, so a value set from outside applies to
	/// one call only.
	/// </summary>
	public string ParamsStr = string.Empty;

	/** メール用の件名 */
	private const string MAIL_SUBJECT = "ゴロニャ！のお問合せ";
	/** メールの宛先 */
	private const string MAIL_ADRESS = "support@game.example";
	/** 改行コード */
	private const string NEW_LINE_STRING = "\n";
	/** 注意事項 */
	private const string CAUTION_STATEMENT = "---------端末情報---------\n";

	[SerializeField] private UIButton MenuAttackButton;
	[SerializeField] private UISprite MenuAttackFont;
	[SerializeField] private BoxCollider MenuAttackCollider;

	private GameObject badgeObject = null;

	/// <summary>
	/// Fade started by OnOpenSubmenu, kept so a later tap can stop it; FadeInSubmenu sets it back
	/// to null when it finishes.
	/// </summary>
	private Coroutine fadeCoroutine = null;
	/// <summary>
	/// Panel currently open, or null; comparing a newly resolved panel against it is how a second
	/// tap on the same button is recognized as a close.
	/// </summary>
	private UIPanel submenuPanel = null;
	private GameObject lockObject;

	/// <summary>
	/// Looked up once in Awake and left null when no GameMainScene object exists, which sends
	/// handlers down the RequestInfo path.
	/// </summary>
	private GameMainScene gameMain = null;
	private FriendListScene friendList = null;

	private bool isGameMain
	{
		get
		{
			return (gameMain != null);
		}
	}
	private bool isFriendList
	{
		get
		{
			return (friendList != null);
		}
	}

	/// <summary>
	/// True when the user's current stage is a Castle stage; gates the move and attack branches of
	/// OnTapListMenu.
	/// </summary>
	bool isStay = false;

	public UISprite summonBadgeSprite;
	public UILabel summonBadgeLabel;

	public UISprite achievementBadgeSprite;
	public UILabel achievementBadgeLabel;

	protected override void Awake()
	{
		base.Awake();

		// FindChild returns null when there is no child named Lock, so Awake requires that child;
		// it starts hidden until a submenu opens.
		lockObject = transform.FindChild("Lock").gameObject;
		lockObject.SetActive(false);

		GameObject obj = GameObject.Find("GameMainScene");
		if (obj != null)
		{
			gameMain = obj.GetComponent<GameMainScene>();
		}

		GameObject objList = GameObject.Find("FriendListScene");
		if (objList != null)
		{
			friendList = objList.GetComponent<FriendListScene>();
		}

		CastleStayCheck();
	}

	void CastleStayCheck()
	{
		StageData data = null;
		// When the stage ID is missing from the master data, isStay keeps its previous value
		// instead of becoming false.
		if(SingletonBase<MasterData>.Instance.StagesDatas.TryGetValue(SingletonBase<UserData>.Instance.CurrentStageId,out data))
		{
			isStay = data.StageType == StageData.Type.Castle;
		}
	}

	/// <summary>
	/// Queues an ApiReqHomeReload for the stage's starting territory on ApiFlowManager, then asks
	/// for GAMEMAIN without waiting for the request.
	/// </summary>
	public void OnTapGameMain()
	{
		closeSubmenu();

		StageData stage = SingletonBase<MasterData>.Instance.GetStageData(SingletonBase<UserData>.Instance.CurrentStageId);
		var api = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqHomeReload>();
		api.CastleId = stage.start_territory_id;
		api.SortId = 1;
		api.InputFlag = 2;
		SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(api);
		OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
	}

	public void OnTapCharacter()
	{
		closeSubmenu();

		// Opens the character book. Its close and OK buttons both refresh the Lobi user icon, hide
		// the popup and save user data, while its fade-out callback returns to GAMEMAIN.
		var param = PopupManager.Instance.GetParam<NyankoBookPopupParam>();
		param.CallbackFadeout = () =>
		{
			OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
		};

		param.CallbackCloseBtn = () =>
		{
			StartCoroutine(SetLobiIcon());
			PopupManager.Instance.Hide();
			controller.SaveDataManager.SaveUserData();
		};

		param.CallbackOKBtn = () =>
		{
			StartCoroutine(SetLobiIcon());
			PopupManager.Instance.Hide();
			controller.SaveDataManager.SaveUserData();
		};

		PopupManager.Instance.Show<NyankoBookPopup>(param, false);
	}

	/// <summary>
	/// Copies the selected character's thumbnail from streaming assets to the temporary cache as
	/// NyankoIcon.png, then hands that path to LobiCoreAPIBridge. For series 12 the source is
	/// chara_00012_th_s.png, since D5 pads the ID to five digits.
	/// </summary>
	IEnumerator SetLobiIcon()
	{
		int seriesId = SingletonBase<UserData>.Instance.SelectedNyankoData.SeriesId;
		string iconPath = "chara_" + string.Format("{0:D5}", seriesId) + "_th_s.png";
		// Lobiの設定画面に表示するユーザーアイコン画像
		string iconName = "NyankoIcon.png";
		string filepath = Path.Combine(Application.streamingAssetsPath, iconPath);
		WWW www = new WWW(filepath);
		yield return www;
		string toPath = Path.Combine(Application.temporaryCachePath, iconName);
		File.WriteAllBytes(toPath, www.bytes);
		string result = Path.Combine(Application.temporaryCachePath, iconName);
		float timer = 0;
		// Polls once per frame for the written file and gives up after 10 seconds of accumulated
		// deltaTime, in which case no icon update is sent.
		while (!File.Exists(result))
		{
			yield return null;
			timer += Time.deltaTime;
			if (timer >= 10.0f)
			{
				yield break;
			}
		}
		Debug.Log("iconPath : " + iconPath);
		Debug.Log("filepath : " + filepath);
		Debug.Log("toPath : " + toPath);
		Debug.Log("result : " + result);
		Debug.Log("File.Exists : " + File.Exists(result));
		// Passes this GameObject's name and a callback method name as strings, together with the
		// cached file path.
		LobiCoreAPIBridge.UpdateUserIcon(name,"UpdateUserIconCallback",result);
	}

	/// <summary>
	/// Opens the achievement popup on its Achievement page. A forced-deployment request stacks a
	/// ForcedShutsujinPopup on top, and both of its buttons hide every popup, refresh the icon and
	/// save. Its close button then returns to GAMEMAIN, and its deploy button starts the
	/// deployment.
	/// </summary>
	public void OnTapAchievement()
	{
		closeSubmenu();

		AchievementMainPopupParam param = PopupManager.Instance.GetParam<AchievementMainPopupParam>();
		param.pageId = AchievementMainPopup.ePageId.Achievement;
		param.OnEndAction = () =>
			{
				PopupManager.Instance.HideAll();
			};
		param.CallbackForcedShutsujin = (data) =>
		{
			var paramData = PopupManager.Instance.GetParam<ForcedShutsujinPopupParam>();
			paramData.NyankoData = data;
			paramData.CallbackCloseButton = () =>
			{
				PopupManager.Instance.HideAll();
				StartCoroutine(SetLobiIcon());
				controller.SaveDataManager.SaveUserData();
				OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
			};
			paramData.CallbackShutsujinButton = () =>
			{
				PopupManager.Instance.HideAll();
				StartCoroutine(SetLobiIcon());
				controller.SaveDataManager.SaveUserData();
				startForcedShutsujin();
			};
			PopupManager.Instance.Show<ForcedShutsujinPopup>(paramData, false);
		};
		PopupManager.Instance.Show<AchievementMainPopup>(param, false);
	}

	/// <summary>
	/// Same forced-deployment wiring as OnTapAchievement, but from the summon popup, whose own
	/// close button hides only the top popup.
	/// </summary>
	public void OnTapSummon()
	{
		closeSubmenu();

		var param = PopupManager.Instance.GetParam<SummonPopupParam>();
		param.CallbackCloseButton = () =>{
			PopupManager.Instance.Hide();
		};
		param.CallbackForcedShutsujin = (data) =>
		{
			var paramData = PopupManager.Instance.GetParam<ForcedShutsujinPopupParam>();
			paramData.NyankoData = data;
			paramData.CallbackCloseButton = () =>
			{
				PopupManager.Instance.HideAll();
				StartCoroutine(SetLobiIcon());
				controller.SaveDataManager.SaveUserData();
				OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
			};
			paramData.CallbackShutsujinButton = () =>
			{
				PopupManager.Instance.HideAll();
				StartCoroutine(SetLobiIcon());
				controller.SaveDataManager.SaveUserData();
				startForcedShutsujin();
			};
			PopupManager.Instance.Show<ForcedShutsujinPopup>(paramData, false);
		};
		PopupManager.Instance.Show<SummonPopup>(param, false);
	}

	// The forced deployment needs gameMain; without GameMainScene, GameMain is requested in Move mode instead.
	private void startForcedShutsujin()
	{
		if (isGameMain)
		{
			gameMain.SetRunGameData();
			OnMenuTap(Controller.GAME_FLG.RUNGAME_LOAD);
		}
		else
		{
			GameMainSaveInfo saveInfo = new GameMainSaveInfo();
			saveInfo.Mode = GameMainSaveInfo.eMode.Move;
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = saveInfo;
			OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
		}
	}

	public void OnTapShop()
	{
		closeSubmenu();

		ShowShopDisplay(true, ShopMainPopup.eShopId.Jewel);
	}

	/// <summary>
	/// Dispatches one list-menu entry by key. For example, a button named world stores a
	/// Normal-mode WorldMapSaveInfo and invokes OnMenuTap(WORLDMAP). A key with no matching case
	/// only closes the submenu and resets ParamsStr.
	/// </summary>
	public void OnTapListMenu()
	{
		if(ParamsStr == string.Empty)
		{
			ParamsStr = UIButton.current.name;
		}

		// The ranking key leaves the submenu open; every other key, including unknown ones, closes
		// it first.
		if(ParamsStr != "ranking")
		{
			closeSubmenu();
		}

		WorldMapSaveInfo info = null;
		GameMainSaveInfo saveInfo = null;
		switch (ParamsStr)
		{
		// At a castle the world map opens in Prepare mode. Away from one with no GameMainScene,
		// GAMEMAIN is requested in Move mode. Otherwise the loaded game main starts the run
		// directly.
		case "move":
			if (isStay)
			{
				info = new WorldMapSaveInfo();
				info.Mode = WorldMapSaveInfo.eMode.Prepare;
				SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = info;
				OnMenuTap(Controller.GAME_FLG.WORLDMAP);
			}
			else
				if (!isGameMain)
			{
				saveInfo = new GameMainSaveInfo();
				saveInfo.Mode = GameMainSaveInfo.eMode.Move;
				SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = saveInfo;
				OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
			}
			else
			{
				gameMain.OnTouchGotoRunGame();
			}
			break;

		case "world":
			info = new WorldMapSaveInfo();
			info.Mode = WorldMapSaveInfo.eMode.Normal;
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = info;
			OnMenuTap(Controller.GAME_FLG.WORLDMAP);
			break;

		// Acts only while at a castle; away from one the tap does nothing beyond closing the
		// submenu.
		case "attack":
			if (isStay)
			{
				if (!isGameMain)
				{
					saveInfo = new GameMainSaveInfo();
					saveInfo.Mode = GameMainSaveInfo.eMode.Attack;
					SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = saveInfo;
					OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
				}
				else
				{
					gameMain.OnTouchAttack();
				}
			}
			break;

		case "joushu":
			// ランキングを見ずにタップされた場合は、ランキングへ移動する
			RankingSaveInfo rankingInfo = new RankingSaveInfo();
			rankingInfo.Mode = RankingSaveInfo.eMode.Conquest;
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = rankingInfo;
			OnMenuTap(Controller.GAME_FLG.RANKING);
			break;

		case "ranking":
			break;

		case "friend":
			break;

		case "help":
			break;

		case "shop":
			ShowShopDisplay(true, ShopMainPopup.eShopId.LimitedTime);
			break;

		case "summon":
			OnMenuTap(Controller.GAME_FLG.SUMMON);
			break;

		case "evolve":
			break;

		case "organize":
		case "organize_top":
			break;

		// Each of the four organize keys is turned by getOrganizeInfo into a mode and an
		// IsReinforge flag before ORGANIZE opens.
		case "organize_nyanko":
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = getOrganizeInfo(ParamsStr);
			OnMenuTap(Controller.GAME_FLG.ORGANIZE);
			break;
		case "organize_tori":
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = getOrganizeInfo(ParamsStr);
			OnMenuTap(Controller.GAME_FLG.ORGANIZE);
			break;
		case "organize_soubi":
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = getOrganizeInfo(ParamsStr);
			OnMenuTap(Controller.GAME_FLG.ORGANIZE);
			break;
		case "organize_setnyanko":
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = getOrganizeInfo(ParamsStr);
			OnMenuTap(Controller.GAME_FLG.ORGANIZE);
			break;

		case "item":
			ShowItemPopup();
			break;

		case "setting":
			OnMenuTap(Controller.GAME_FLG.MENU);
			break;

		// Without GameMainScene, GAMEMAIN opens in Mission mode; with it, the mission view is
		// opened directly on the loaded scene.
		case "mission":
			if (!isGameMain)
			{
				saveInfo = new GameMainSaveInfo();
				saveInfo.Mode = GameMainSaveInfo.eMode.Mission;
				SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = saveInfo;
				OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
			}
			else
			{
				gameMain.OnTouchMission();
			}
			break;

		// Unlike mission, the fallback request here uses Move mode rather than a mode of its own.
		case "eventMission":
			if (!isGameMain)
			{
				GameMainSaveInfo info2 = new GameMainSaveInfo();
				info2.Mode = GameMainSaveInfo.eMode.Move;
				SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = info2;
				OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
			}
			else
			{
				gameMain.OnTouchEvent();
			}
			break;
		// Same direct-or-request pattern, applied to FriendListScene, whose search opens in Search
		// mode.
		case "friendCampaign":
			if (!isFriendList)
			{
				FriendListSaveInfo info3 = new FriendListSaveInfo();
				info3.Mode = FriendListSaveInfo.eMode.Search;
				SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = info3;
				OnMenuTap(Controller.GAME_FLG.FRIEND_LIST);
			}
			else
			{
				friendList.OnTouchFriendSearch();
			}
			break;
		case "tutorial":
			GameMainTutorialPopupParam param = PopupManager.Instance.GetParam<GameMainTutorialPopupParam>();
			PopupManager.Instance.Show<GameMainTutorialPopup>(param, false);
			break;
		// Builds a mailto URL whose body starts with two blank lines, then the caution header, a
		// blank line, and the device model and OS lines.
		case "mail":
			string deviceModelName = SystemInfo.deviceModel;
			string body = NEW_LINE_STRING + NEW_LINE_STRING + CAUTION_STATEMENT + NEW_LINE_STRING;
			body = body + "Device   : " + deviceModelName + NEW_LINE_STRING;
			body = body + "OS       : " + SystemInfo.operatingSystem + NEW_LINE_STRING;
			// Subject and body are percent-encoded separately so that newlines and the non-ASCII
			// subject stay intact inside the URL query.
			body = System.Uri.EscapeDataString(body);
			string subject = System.Uri.EscapeDataString(MAIL_SUBJECT);
			Application.OpenURL("mailto:" + MAIL_ADRESS + "?subject=" + subject + "&body=" + body);
			break;
		case "purchase":
			OnTouchPurchase();
			break;
		case "sound":
			var sparam = PopupManager.Instance.GetParam<SoundPopupParam>();
			sparam.CallbackCloseBtn = () =>
			{
				PopupManager.Instance.Hide();
			};
			PopupManager.Instance.Show<SoundPopup>(sparam, false);
			break;
		// Opens name input; OnEndInputName receives its result.
		case "name":
			SingletonMonoBehaviour<InputNameController>.Instance.Activate(OnEndInputName);
			break;
		case "backup":
			var backUpParam = PopupManager.Instance.GetParam<BackUpPopupParam>();
			backUpParam.CallbackCloseBtn = () =>
			{
				PopupManager.Instance.Hide();
			};
			PopupManager.Instance.Show<BackUpPopup>(backUpParam, false);
			break;
		}
		// Cleared after every key, so the next call reads the tapped button's name again.
		ParamsStr = string.Empty;
	}
	/// <summary>
	/// Converts an organize key to save info; an unmatched key returns a new OrganizeSaveInfo with
	/// no fields assigned.
	/// </summary>
	OrganizeSaveInfo getOrganizeInfo(string param)
	{
		OrganizeSaveInfo result = new OrganizeSaveInfo();
		switch (param)
		{
		case "organize_nyanko":
			result.Mode = OrganizeSaveInfo.eMode.Nyanko;
			result.IsReinforge = true;
			break;
		case "organize_tori":
			result.Mode = OrganizeSaveInfo.eMode.Tori;
			result.IsReinforge = true;
			break;
		case "organize_soubi":
			result.Mode = OrganizeSaveInfo.eMode.Soubi;
			result.IsReinforge = true;
			break;
		// Opens the same Nyanko mode as organize_nyanko, but with IsReinforge false.
		case "organize_setnyanko":
			result.Mode = OrganizeSaveInfo.eMode.Nyanko;
			result.IsReinforge = false;
			break;
		}
		return result;
	}

	/// <summary>
	/// Unlike OnTapListMenu, this closes the submenu before reading the key. Without GameMainScene
	/// the key is ignored and GAMEMAIN is requested in Main mode. With it, event, week and
	/// guerrilla choose the boss type passed to moveEventBoss.
	/// </summary>
	public void OnTapBoss()
	{
		closeSubmenu();

		if (ParamsStr == string.Empty)
		{
			ParamsStr = UIButton.current.name;
		}

		if (!isGameMain)
		{
			GameMainSaveInfo saveInfo = new GameMainSaveInfo();
			saveInfo.Mode = GameMainSaveInfo.eMode.Main;
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = saveInfo;
			OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
		}
		else
		{

			SelectEventBossPopupParam param = PopupManager.Instance.GetParam<SelectEventBossPopupParam>();
			// Any other key leaves EventType at whatever GetParam returned.
			switch (ParamsStr)
			{
			case "event":
				param.EventType = UIDef.EventBossType.Term;
				break;
			case "week":
				param.EventType = UIDef.EventBossType.Weekly;
				break;
			case "guerrilla":
				param.EventType = UIDef.EventBossType.Guerrilla;
				break;
			}
			gameMain.moveEventBoss(param);
		}

		ParamsStr = string.Empty;
	}

	/// <summary>
	/// Both callers in this class pass replace as true; the Money default applies only when shopid
	/// is omitted.
	/// </summary>
	void ShowShopDisplay(bool replace,ShopMainPopup.eShopId shopid = ShopMainPopup.eShopId.Money)
	{
		ShopMainPopupParam param = PopupManager.Instance.GetParam<ShopMainPopupParam>();
		param.ShopId = shopid;
		PopupManager.Instance.Show<ShopMainPopup>(param, replace);
	}

	/// <summary>
	/// OK hides just this popup, while the summon button hides all popups and switches to SUMMON.
	/// </summary>
	void ShowItemPopup()
	{
		var param = PopupManager.Instance.GetParam<NekoMaterialPopupParam>();
		param.CallbackOKBtn = () =>
		{
			PopupManager.Instance.Hide();
		};
		param.CallbackShokanBtn = () =>
		{
			PopupManager.Instance.HideAll();
			OnMenuTap(Controller.GAME_FLG.SUMMON);
		};
		PopupManager.Instance.Show<NekoMaterialPopup>(param, false);
	}


	/// <summary>
	/// Toggles the submenu belonging to the tapped button and is ignored while the controller is
	/// locked. A different button closes the current panel and fades in the new one, while the same
	/// button closes it.
	/// </summary>
	private void OnOpenSubmenu()
	{
		if (controller.is_lock)
		{
			return;
		}

		// クリックされたボタンを取り出す
		Transform buttonTrans = UIButton.current.transform;

		// スマートフォンメニュー内のテクスチャ名より、開くサブメニューのUIPanel名を決める
		string imageName = buttonTrans.name;
		// The panel name is the second underscore-separated part of the button name plus Menu, so
		// menu_shop gives shopMenu. A name without an underscore throws here, and a missing child
		// throws on GetComponent.
		string[] tmpArray = imageName.Split('_');
		string panelName = tmpArray[1] + "Menu";
		UIPanel tmpPanel = buttonTrans.FindChild(panelName).GetComponent<UIPanel>();

		// タップされたパネルがサブメニューと異なるか
		if (tmpPanel != submenuPanel)
		{
			// フェードイン処理中だった場合はキャンセル
			if (fadeCoroutine != null)
			{
				StopCoroutine(fadeCoroutine);
			}

			// 開いているサブメニューを閉じる
			closeSubmenu();

			// Re-reads the castle state whenever a new submenu opens, so move and attack reflect
			// the current stage.
			CastleStayCheck();

			// リストを表示する
			submenuPanel = tmpPanel;
			fadeCoroutine = StartCoroutine(FadeInSubmenu(submenuPanel));
			lockObject.SetActive(true);
		}
		else
		{
			// フェードイン処理中だった場合はキャンセル
			if (fadeCoroutine != null)
			{
				StopCoroutine(fadeCoroutine);
			}

			// すでに開いている場合は閉じて終了
			closeSubmenu();
		}
	}

	/// <summary>
	/// Always unlocks first. A null result just returns, and a result that is neither null nor
	/// successful locks again and sends the game to TITLE.
	/// </summary>
	private void OnEndInputName(ApiRequestResult result)
	{
		controller.is_lock = false;
		if (result == null)
		{
			return;
		}
		else if (result.IsSucceed())
		{
		}
		else
		{
			controller.is_lock = true;
			OnMenuTap(Controller.GAME_FLG.TITLE);
		}
	}

	/// <summary>
	/// Raises alpha by 0.1 per frame, so frames show 0, 0.1 … 0.9. It then sets alpha to 1 and
	/// clears fadeCoroutine so a later tap does not stop a finished fade.
	/// </summary>
	private IEnumerator FadeInSubmenu(UIPanel panel)
	{
		// 10フレームで表示
		int step = 10;
		for (int i = 0; i < step; ++i)
		{
			float alpha = i;

			panel.alpha = alpha / step;

			yield return null;
		}

		panel.alpha = 1;
		fadeCoroutine = null;
	}

	/// <summary>
	/// Does nothing when no panel is open; otherwise it hides the panel by alpha, forgets it and
	/// hides the lock.
	/// </summary>
	private void closeSubmenu()
	{
		if (submenuPanel != null)
		{
			submenuPanel.alpha = 0;
			submenuPanel = null;
			lockObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sums DataUtil.getSummonPlayNum for IDs 1, 2 and 3 into the badge, so 60 + 30 + 20 = 110 is
	/// shown as 99. A zero total hides the sprite and clears the label.
	/// </summary>
	void UpdateSummonNum(UISprite sprite, UILabel label)
	{
		int cat = DataUtil.getSummonPlayNum(1);
		int dog = DataUtil.getSummonPlayNum(2);
		int net = DataUtil.getSummonPlayNum(3);
		int summonNum = 0;
		summonNum += cat;
		summonNum += dog;
		summonNum += net;

		sprite.enabled = (summonNum > 0);
		if (summonNum > 0)
		{
			if (summonNum > 99)
			{
				summonNum = 99;
			}
			label.text = summonNum.ToString();
		}
		else
		{
			label.text = string.Empty;
		}
	}

	/// <summary>
	/// Refreshes both badges on each normalProc call, after the base processing.
	/// </summary>
	protected override void normalProc()
	{
		base.normalProc();

		// バッジ処理
		UpdateSummonNum(summonBadgeSprite, summonBadgeLabel);
		UpdateAchievementNum();
	}

	/// <summary>
	/// Returns early when either badge reference is unassigned. Unlike the summon badge the count
	/// is not capped at 99, and a zero count hides both sprite and label.
	/// </summary>
	void UpdateAchievementNum()
	{
		if ((achievementBadgeSprite == null) || (achievementBadgeLabel == null))
			return;
		int nReportNum = SingletonBase<UserData>.Instance.AchievementData.GetIsReportAchievementNum();
		if (nReportNum > 0)
		{
			achievementBadgeSprite.enabled = true;
			achievementBadgeLabel.enabled = true;
			achievementBadgeLabel.text = nReportNum.ToString();
		}
		else
		{
			achievementBadgeSprite.enabled = false;
			achievementBadgeLabel.enabled = false;
		}
	}

	/// <summary>
	/// Only writes the message to the Unity log.
	/// </summary>
	void GetRankingCallback(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Ignored while the controller is locked; otherwise shows the purchased and free jewel counts
	/// from UserData.
	/// </summary>
	public void OnTouchPurchase()
	{
		if (controller.is_lock)
		{
			return;
		}
		var param = PopupManager.Instance.GetParam<PurchaseInfoCheckPopupParam>();
		param.PurchaseCount = SingletonBase<UserData>.Instance.PurchaseJewel;
		param.DistributeCount = SingletonBase<UserData>.Instance.FreeJewel;
		PopupManager.Instance.Show<PurchaseInfoCheckPopup>(param, false);

	}
}
