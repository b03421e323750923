/*
 * Runs the main game screen body. Start broadcasts an update message to the whole hierarchy,
 * creates the two menu character models and starts a coroutine that loads the banner prefab from
 * an asset bundle. Once the banners are built, a second coroutine advances the centered banner
 * every BannerLoopTime seconds unless the user is dragging, and the left/right buttons step it by
 * hand through the same UICenterOnChild. MSGCMD_ImmediateUpdate reads the stage, territory and
 * user counts to choose which windows to activate and to fill two badges. Every frame the model
 * nodes are pushed to z 0 or -100 depending on the parent's x position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network.Api.DataModel;

/// <summary>
/// ゲームメインボディ。
/// プレハブ化せず、シーンで設定してください。
/// </summary>
public class BodyGameMain : MonoBehaviour
{
	[SerializeField]
	GameObject m_lordWindowLord; // サポート持ちユーザにコントロールされている状態
	
	[SerializeField]
	GameObject m_lordWindowNone; // サポートがない状態
	
	[SerializeField]
	GameObject m_lordWindowNotCntl; // 誰にもコントロールされていない状態

	[SerializeField]
	GameObject m_stayWindow0; // 通常時窓
	
	[SerializeField]
	GameObject m_moveWindow1; // 移動主張時窓
	
	[SerializeField]
	GameObject m_moveWindow2; // 移動時窓

	[SerializeField]
	GameObject m_stayBackGround;

	[SerializeField]
	GameObject m_moveBackGround;

    [SerializeField]
    UIScrollView m_bannerScrollView;
	
	[SerializeField]
	GameObject m_badge;

	[SerializeField]
	GameObject m_missonBadge;

	/// <summary>
	/// Anchor nodes handed to the models in CreateModel; CheckModePosition moves only their z
	/// coordinate.
	/// </summary>
	[SerializeField]
	protected GameObject m_objModelNekoNode;
	[SerializeField]
	protected GameObject m_objModelToriNode;
	
	MenuModelNyanko m_nekoModel;
	MenuModelTori m_toriModel;

	public GameObject objModelNekoNode
	{
		get { return this.m_objModelNekoNode; }
	}

	public GameObject objModelToriNode
	{
		get { return this.m_objModelToriNode; }
	}

	public MenuModelNyanko nekoModel
	{
		get { return this.m_nekoModel; }
	}
	
	public MenuModelTori toriModel
	{
		get { return this.m_toriModel; }
	}
	
	/// <summary>
	/// 移動アニメ等終了時のコールバック
	/// </summary>
	public delegate void OnEventCallback();
	/// <summary>
	/// Called with no arguments by MSGCMD_EndMoveAnimation when it is not null; Awake resets it to
	/// null.
	/// </summary>
	public OnEventCallback OnEndMoveAnimationCallbak { get; set; }

	public GameMainScene ParentScene { get; set; }
	
    /// <summary>
    /// Constant true, so each branch below that tests it takes its first path.
    /// </summary>
    bool isGameMainScene { get {return true; } }
    [SerializeField]
    private float BannerLoopTime = 5.0f;
	/// <summary>
	/// Seconds since the banner last stepped; drags and manual steps reset it, so auto scrolling
	/// waits a full BannerLoopTime after user input.
	/// </summary>
	float bannerScrollTimer;

	/// <summary>
	/// Banners in creation order; indices into this list are matched against the centered object to
	/// find the next banner.
	/// </summary>
	List<GameObject> bannerObjList = new List<GameObject>();

    public int bannerCount
    {
        get
        {
            if ( bannerObjList != null)
            {
                return bannerObjList.Count();
            }
            return 0;
        }
    }

	/// <summary>
	/// Waits for the bundle, then the prefab asset, unloads the bundle but keeps the asset,
	/// instantiates the banners under the scroll view's "list" child, and only then releases the
	/// asset.
	/// </summary>
	IEnumerator BannerLoadCoroutine()
	{
		// リソースに読み込むバナーテクスチャのパス
		string bannerDir = "UIs/Banners";
		bannerDir += "/";
		string assetName = "banner_GameMain";
		
		// バナーを作成
		// bundle
		ResourceHandle<AssetBundleResource> bundle = ResourceManager.Instance.LoadAssetBundle(bannerDir);
		// Polls once per frame; the asset load below needs the loaded bundle.
		while (!bundle.IsReady)
		{
			yield return null;
		}
		
		// asset
		ResourceLoadMode loadMode = ResourceLoadMode.Immediate;
		ResourceHandle<AssetResource> asset = ResourceManager.Instance.LoadAsset(bundle, assetName, typeof(GameObject), loadMode, assetName);
		while (!asset.IsReady)
		{
			yield return null;
		}
		
		// bundleは終了 (assetは残しておく)
		ResourceManager.Instance.UnloadAssetBundle(bundle, false);
		
		// Emptied first so the list holds only the banners created below.
		bannerObjList.Clear();
		Transform list = this.m_bannerScrollView.transform.FindChild("list");
		
		var banners = BannerDisplayCtrl.GetGameMainBannerDatas();
		if (banners != null)
		{
            int num = banners.Count();
            // With exactly two entries the loop runs four times and the copies reuse the data: num
            // 2 gives roop 4, and i 2 and 3 map to banners[0] and banners[1]. Any other count
            // makes one banner per entry.
            int roop = 0;
            bool isBannerClone = false;
            //2バナーだった場合は4つ作って表示
            if (num == 2)
            {
                roop = num * 2;
                isBannerClone = true;
            }
            else
            {
                roop = num;
            }
			GameObject bannerObj = null;
            for (int i = 0; i < roop; i++)
			{
				// バナーを生成
				bannerObj = ResourceManager.Instance.Instantiate(asset) as GameObject;
				// false keeps the prefab's local position, rotation and scale under the list
				// instead of keeping its world placement.
				bannerObj.transform.SetParent(list,false);
				
				bannerObjList.Add(bannerObj);

				// バナーのデータをセット
                if (isBannerClone &&  i >= num)
                {
                    bannerObj.GetComponent<GameMainBannerDisplayCtrl>().SetBannerData(banners[i - num]);
                }
                else
                {
				    bannerObj.GetComponent<GameMainBannerDisplayCtrl>().SetBannerData(banners[i]);
                }
				// spanScrollの対象とするため、ドラッグスクロールビューを追加
                 
				if (num >= 2)
				{
					// Only with two or more entries does each banner forward drags to the scroll
					// view, matching the wrap and auto scroll enabled below.
					bannerObj.AddComponent<UIDragScrollView>().scrollView = this.m_bannerScrollView;
				}
			}
			
			// Grid layout runs first, then the scroll view reset, so the view starts from the
			// laid-out banners.
			list.GetComponent<UIGrid>().Reposition();
            this.m_bannerScrollView.ResetPosition();
            if (num >= 2)
          	{	
                // Wrapping is enabled only when there is more than one banner, and the auto scroll
                // starts only in that case.
                list.GetComponent<UIWrapContent>().enabled = true;
				StartCoroutine(coroutineBannerScroll());
			}
		}
		
		// assets開放
		ResourceManager.Instance.ReleaseAsset(asset);
		
		// レイアウトが更新されることはないと思われるので一回だけ
		this.transform.BroadcastMessage("MSG_MainViewPartsApply", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Loops for as long as the component runs: each cycle waits BannerLoopTime seconds with no
	/// dragging, then centers the child after the current one.
	/// </summary>
	IEnumerator coroutineBannerScroll()
	{
		Transform list = this.m_bannerScrollView.transform.FindChild("list");
		// Read once; the modulo below wraps with this count.
		int childCount = list.transform.childCount;
		UICenterOnChild center = list.GetComponent<UICenterOnChild>();
		
		// Rootを中央に
		center.CenterOn(list.GetChild(0));
		center.Recenter();
		
		while (true)
		{
			bannerScrollTimer = 0.0f;
			while (bannerScrollTimer < BannerLoopTime)
			{
				if (this.m_bannerScrollView.isDragging)
				{
					// Holding the timer at zero during a drag restarts the countdown only after
					// the drag ends.
					bannerScrollTimer = 0.0f;
				}
				
				yield return null;
				// Added after the yield, so the wait lasts about BannerLoopTime divided by the
				// frame time, e.g. 5 s at 60 fps is roughly 300 frames.
				bannerScrollTimer += Time.deltaTime;
			}
			
			// If the centered object is not in bannerObjList, IndexOf gives -1 and (−1+1) %
			// childCount selects child 0; with 4 children, id 3 also wraps to child 0.
			int id = this.bannerObjList.IndexOf(center.centeredObject);
            center.CenterOn(list.GetChild((id + 1) % childCount));
		}
	}
	
    void Awake()
	{
		// Cleared here, so a callback only exists if it is assigned after Awake.
		OnEndMoveAnimationCallbak = null;
		
		CheckModePosition();
	}

	// Use this for initialization
	void Start ()
	{
		// ロドウィン更新の通知を送る
        if (this.isGameMainScene == true)
        {

        }
		// Sent from the root, so receivers anywhere in this hierarchy are reached;
		// DontRequireReceiver avoids errors on objects that have no handler.
		this.transform.root.BroadcastMessage(MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver);

        if (this.isGameMainScene == true)
		{
			CreateModel();
			// Banner loading spans several frames, so it runs as a coroutine.
			StartCoroutine(BannerLoadCoroutine());
        }
	}

	void OnDestroy()
	{
		// Releases both models built in CreateModel.
		DestroyModel();
	}

	/// <summary>
	/// Creates each model, attaches it to its serialized node, sets the MenuModelNyanko motion to
	/// MenuWait, then sets the models up with the user's main and support sortie characters.
	/// </summary>
	protected void CreateModel()
	{
		m_nekoModel = MenuModel.CreateUIModel<MenuModelNyanko>();
		m_nekoModel.SetNode(m_objModelNekoNode);
		m_nekoModel.SetMotion(MenuModelNyanko.MenuMotion.MenuWait);
		
		m_toriModel = MenuModel.CreateUIModel<MenuModelTori>();
		m_toriModel.SetNode(m_objModelToriNode);
		
		m_nekoModel.Setup (Data.UserData.Instance.GetShutujinMainCharacter ());
		m_toriModel.Setup (Data.UserData.Instance.GetShutujinSupportCharacter ());
	}
	
	void Update()
	{
		// Run every frame, so the nodes' depth follows the parent's x position whenever it
		// changes.
		CheckModePosition();
    }
 
     private void DestroyModel()
     {
         MenuModel.DestroyUIModel(m_nekoModel);
         MenuModel.DestroyUIModel(m_toriModel);
     }
	
	/// <summary>
	/// タッチイベント：ミッションスイッチへ
	/// </summary>
	public void OnTouchSwitchMission()
	{
		Debug.Log("Mission");

		// IsNovice users get the current event mission in an EventMissionPopup with an
		// event-detail button; others get the daily mission in a MissionCommonPopup. A null
		// mission opens nothing.
		if (Data.UserData.Instance.IsNovice)
		{
			Network.Api.DataModel.Mission useMission = Data.UserData.Instance.GetCurrentEventMission();
			if (useMission == null)
			{
				return;
			}

			EventMissionPopupParam param = PopupManager.Instance.GetParam<EventMissionPopupParam>();
			param.MakeParam(useMission, MissionCommonPopup.Type.Event);
			param.CallbackOKButton = onTouchOkMissionPopup;
			param.CallbackEventButton = onTouchEventDetailEventMissonPopup;

			PopupManager.Instance.Show<EventMissionPopup>(param, true);
		}
		else
		{
			Network.Api.DataModel.Mission useMission = Data.UserData.Instance.GetCurrentDairyMission(true);
			if (useMission == null)
			{
				return;
			}
			
			MissionCommonPopupParam param = PopupManager.Instance.GetParam<MissionCommonPopupParam>();
			param.MakeParam(useMission, MissionCommonPopup.Type.Daily);
			param.CallbackOKButton = onTouchOkMissionPopup;
			// ParentScene must be assigned before this touch, because building the delegate from a
			// null scene throws.
			param.CallbackToggleButton = this.ParentScene.OnTouchEvent;
			
			PopupManager.Instance.Show<MissionCommonPopup>(param, true);
		}
	}

	private void onTouchOkMissionPopup()
	{
		PopupManager.Instance.Hide();
	}

	private void onTouchEventDetailEventMissonPopup(Mission mission)
	{
		// The touch is ignored while the controller reports a lock.
		if (Controller.getInstance().is_lock) { return; }

		Debug.Log("on touch event detail event misson popup!");

		var param = PopupManager.Instance.GetParam<WebViewPopupParam>();
		// 新手だった場合
		if (mission.BaseData.MissionType == Data.MissionData.Type.Beginner)
		{
			param.Type = WebViewPopupParam.AccessType.BeginnerMission;
		}
		else
		{
			param.Type = WebViewPopupParam.AccessType.EventMission;
		}
		param.ID = mission.mission_id;

		param.Title = mission.BaseData.name;
		// The start of the effective period is converted from Unix time and formatted as
		// year/month/day hour:minute.
		param.Date = Network.Utils.UnixTime2DateTime(mission.BaseData.EffectivePeriodFrom, true).ToString("yyyy/MM/dd HH:mm");

		PopupManager.Instance.Show<WebViewPopup>(param, false);
	}

    public void onTouchBannerScrollLeft()
    {
        bannerScrollByManual(true);
    }
    public void onTouchBannerScrollRight()
    {
        bannerScrollByManual(false);
    }
	/// <summary>
	/// Resets the auto-scroll timer, runs the same centering calls as the auto-scroll setup, takes
	/// the centered banner's index in bannerObjList, and steps one child back or forward.
	/// </summary>
	void bannerScrollByManual(bool isReverse)
	{
		bannerScrollTimer = 0.0f;
		Transform list = this.m_bannerScrollView.transform.FindChild("list");
        int childCount = list.transform.childCount;
		UICenterOnChild center = list.GetComponent<UICenterOnChild>();
		
		// Rootを中央に
		center.CenterOn(list.GetChild(0));
		center.Recenter();
		
		int id = this.bannerObjList.IndexOf(center.centeredObject);
		int count = bannerObjList.Count();

        int nextId = 0;
        if (isReverse)
        {
            // Going back from index 0 wraps to the last child, e.g. with 4 children id 0 gives 3
            // and id 2 gives 1.
            nextId = id != 0 ? id - 1 : childCount - 1;
        }
        else
        {

            // Going forward wraps with modulo, e.g. id 3 of 4 gives 0.
            nextId = (id + 1) % childCount;
        }
        center.CenterOn(list.GetChild(nextId));
	}
    /// <summary>
    /// Set from the user's current stage when the component is constructed; SetSelectStageId
    /// overrides it, and MSGCMD_ImmediateUpdate reads it only when isGameMainScene is false.
    /// </summary>
    int selectStageId = Data.UserData.Instance.CurrentStageId;
    public void SetSelectStageId(int stageId)
    {
        selectStageId = stageId;
    }
	/// <summary>
	/// Looks up the stage in master data. Move stages go to the move window setup; other stages
	/// pick a window from the start territory's state. An unknown stage id shows the not-controlled
	/// window. Both badges are refreshed afterwards.
	/// </summary>
	public void MSGCMD_ImmediateUpdate()
	{
        int stageId = 0;
        if (this.isGameMainScene == true)
        {
            stageId = Data.UserData.Instance.CurrentStageId;
        }
        else
        {
            stageId = this.selectStageId;
        }
		Data.StageData stageData;

		if (Data.MasterData.Instance.StagesDatas.TryGetValue(stageId, out stageData))
		{
			bool isMoveMode = (stageData.StageType == Data.StageData.Type.Move);

			if (isMoveMode)
			{
				// 移動スロット
				this.SetupMoveStateWindow();
			}
			else
			{
				// 領地への移動スロット
				m_lordWindowLord.SetActive(false);
				// All three lord windows are hidden first, because the setup methods only activate
				// windows and one left over from an earlier state would otherwise stay visible.
				m_lordWindowNone.SetActive(false);
				m_lordWindowNotCntl.SetActive(false);
				Territory territory = Data.UserData.Instance.Territory.GetData(stageData.start_territory_id);
				if (territory != null)
				{
					// Support counts as present only when a main character exists and has a
					// nonzero id.
					bool isSupportAdvent = (territory.main_character != null && territory.main_character.main_character_id != 0);

					// Only status 0 chooses between the lord window and the no-support window;
					// other statuses pass the support flag on.
					if (territory.status == 0)
					{
						// 操作中だった場合
						if (isSupportAdvent)
						{
							this.SetupControlLoadWindow();
						}
						else
						{
							this.SetupControlLoadNoneWindow();
						}
					}
					else
					{
						this.SetupNotControlLoadWindow(isSupportAdvent);
					}
				}
				else
				{
					this.SetupNotControlLoadWindow();
				}
			}

			if (m_stayBackGround != null)
			{
				// Exactly one background shows: the stay background for non-move stages, the move
				// background for move stages.
				m_stayBackGround.SetActive(!isMoveMode);
				m_moveBackGround.SetActive(isMoveMode);
			}
		}
		else
		{
			this.SetupNotControlLoadWindow();
		}
		
		// バッジ
		if (m_badge != null)
		{
			// Pending presents plus friend requests, e.g. 2 presents and 1 request show 3; zero
			// hides the badge.
			int bageValue = Data.UserData.Instance.Present.dataList.Count + Data.UserData.Instance.FriendRequstList.Count;
			if (bageValue <= 0)
			{
				m_badge.SetActive(false);
			}
			else
			{
				m_badge.SetActive(true);
				m_badge.GetComponentInChildren<UILabel>().text = bageValue.ToString();
			}
		}
		
		// ミッションバッジ
		if (m_missonBadge != null)
		{
			// Same show-or-hide rule, using the remaining mission count.
			int bageValue = Data.UserData.Instance.GetRemainMissionCount();
			if (bageValue <= 0)
			{
				m_missonBadge.SetActive(false);
			}
			else
			{
				m_missonBadge.SetActive(true);
				m_missonBadge.GetComponentInChildren<UILabel>().text = bageValue.ToString();
			}
		}
	}

	/// <summary>
	/// ウインドウを隠す。
	/// </summary>
	private void resetWindow()
	{
        if (this.isGameMainScene == true)
        {
            m_stayWindow0.SetActive(false);
            m_moveWindow1.SetActive(false);
            m_moveWindow2.SetActive(false);
            m_lordWindowLord.SetActive(false);
            m_lordWindowNone.SetActive(false);
            m_lordWindowNotCntl.SetActive(false);
        }
        else
        {
            m_moveWindow2.SetActive(false);
            m_lordWindowLord.SetActive(false);
            m_lordWindowNone.SetActive(false);
            m_lordWindowNotCntl.SetActive(false);
        }
	}

	/// <summary>
	/// Activates m_moveWindow2 and sends it the update message.
	/// </summary>
	public void MSGCMD_StartMoveAnimation()
	{
		// 演出開始
		this.setWindowActive(m_moveWindow2);
	}

	public virtual void MSGCMD_EndMoveAnimation()
	{
		if (OnEndMoveAnimationCallbak != null)
		{
			OnEndMoveAnimationCallbak();
		}
	}
	
	/// <summary>
	/// 移動ウインドウを表示。
	/// </summary>
	private void SetupMoveStateWindow()
	{
	}

	/// <summary>
	/// サポートアリくんの操作している領地にいる。
	/// </summary>
	private void SetupControlLoadWindow()
	{
		setWindowActive(m_stayWindow0);
		setWindowActive(m_lordWindowLord);
	}
	
	/// <summary>
	/// サポートなしくんの操作している領地にいる。
	/// </summary>
	private void SetupControlLoadNoneWindow()
	{
		setWindowActive(m_stayWindow0);
		setWindowActive(m_lordWindowNone);
	}
	
	/// <summary>
	/// ロクニンの操作している領地にいる。
	/// </summary>
	private void SetupNotControlLoadWindow(bool isShowButton = false)
	{
		setWindowActive(m_stayWindow0);
		setWindowActive(m_lordWindowNotCntl);
	}

	private void SetupMissionListWindow()
	{
		setWindowActive(m_stayWindow0);
	}

	/// <summary>
	/// ウインドウを表示、宛先指定。
	/// </summary>
	private void setWindowActive(GameObject window)
	{
		// The window is activated before the broadcast, because BroadcastMessage does not reach
		// inactive objects.
		if (window != null)
		{
			window.SetActive(true);
			
			// ロドウィン更新の通知を送る
			window.transform.BroadcastMessage(MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// When the parent is at local x exactly 0 and is_hide is false, both nodes get z 0; otherwise
	/// they get z -100. x and y are kept.
	/// </summary>
	public void CheckModePosition(bool is_hide = false){
		if (transform.parent.localPosition.x == 0 && is_hide == false){
			if (m_objModelNekoNode != null)
			{
				Vector3 pos = m_objModelNekoNode.transform.localPosition;
				pos.z = 0.0f;
				m_objModelNekoNode.transform.localPosition = pos;
			}
			
			if (m_objModelToriNode != null)
			{
				Vector3 pos = m_objModelToriNode.transform.localPosition;
				pos.z = 0.0f;
				m_objModelToriNode.transform.localPosition = pos;
			}
		} else {
			if (m_objModelNekoNode != null)
			{
				Vector3 pos = m_objModelNekoNode.transform.localPosition;
				pos.z = -100.0f;
				m_objModelNekoNode.transform.localPosition = pos;
			}
			if (m_objModelToriNode != null)
			{
				Vector3 pos = m_objModelToriNode.transform.localPosition;
				pos.z = -100.0f;
				m_objModelToriNode.transform.localPosition = pos;
			}
		}
	}
}
