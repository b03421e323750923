/*
 * Shows a popup that lists event boss stages under three tabs: term, weekly and guerrilla. Setup
 * pushes a network request and starts the setList coroutine. setList clears the scroll view, sets
 * the header texts, and waits until IsRequesting is cleared by the success or failure callback. It
 * then builds one button per matching entry of the game data's event boss quest list. Each
 * button's name packs the stage id, clear status and event flag, separated by underscores;
 * reloadScrollView and OnButtonClick parse these back. OnUpdate calls reloadScrollView every frame
 * to refresh timers, remove expired buttons and switch guerrilla buttons between closed and open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Network;
using Network.Api;
using Network.Api.Response;

/// <summary>
/// Carries the tab to show first and the three callbacks that the popup forwards its clicks to.
/// Clear drops the callbacks and leaves EventType as it was set.
/// </summary>
public class SelectEventBossPopupParam : PopupParamBase
{
	public UIDef.EventBossType EventType;

	public Action CallbackCloseBtn{ get; set;}

	/// <summary>
	/// Receives the stage id that OnButtonClick parses from the name of the tapped button.
	/// </summary>
	public Action<int> CallbackEventBossBtn{ get; set;}

	public Action CallbackEventInfoBtn{ get; set;}

	public override void Clear()
	{
		base.Clear ();
		CallbackCloseBtn = null;
		CallbackEventBossBtn = null;
		CallbackEventInfoBtn = null;
	}
}

public class SelectEventBossPopup : PopupBase
{
	//-------------------------------------------------------------------------------------------
	// VARIABLE
	//-------------------------------------------------------------------------------------------
	
	private Action m_callbackCloseBtn = null;
	private Action<int> m_callbackEventBossBtn = null;
	private Action m_callbackEventInfoBtn = null;
	
	/// <summary>
	/// Holds the tab currently shown. setList returns at once when asked for this same type, so
	/// tapping the active tab does nothing. If this field already equals the param's type when
	/// Setup runs, no list is built.
	/// </summary>
	public UIDef.EventBossType EventType;
	/// <summary>
	/// Works as a generation counter. Each setList call that gets past the same-type check takes
	/// the incremented value. After the request wait, only the call still holding the latest value
	/// builds the list.
	/// </summary>
	private int setListCount = 0;

	private const string path = "UIs/MenuUI/Popup/SelectGrade/";
	private const string termButtonName = "btn_TermLabel";
	private const string weekdayButtonName = "btn_WeekdayLabel";
	private const string guerrillaButtonName = "btn_GuerrillaLabel";
	/// <summary>
	/// These values become the BoxCollider size of every list button, as x and y.
	/// </summary>
	private const float ButtonColiderX = 436f;
	private const float ButtonColiderY = 120f;

	private Color enableColor = Color.white;
	private Color disableColor = Color.gray;
	private bool isIconLoad = false;
	private List<EventQuestData> eventQuest;
	/// <summary>
	/// Holds the unix time of the last refresh. Unforced reloads return while the current time
	/// still equals it, so OnUpdate does the work at most once per distinct time value.
	/// </summary>
	private long reloadUnixTime = 0;
	private Transform scrollView = null;
	/// <summary>
	/// Set whenever buttons are added or destroyed. CheckScrollViewCount does its grid reposition
	/// and empty-state update only while this is set, and then clears it.
	/// </summary>
	private bool isCheckScrollViewCount = false;

 	/// <summary>
 	/// Stays false from Setup until setList finishes building. This keeps unforced reloads from
 	/// running over a half-built list.
 	/// </summary>
 	private bool isListLoaded = false;

	public void OnEnable()
	{
		StartCoroutine (OnSetupScrollBar ());
	}
	
	/// <summary>
	/// Waits one frame after the object is enabled, then repositions the grid and resets the scroll
	/// position.
	/// </summary>
	private IEnumerator OnSetupScrollBar()
	{
		yield return null;
		scrollView = transform.FindChild ("ScrollView");
		scrollView.GetComponent<UIGrid>().Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}
	//-------------------------------------------------------------------------------------------
	// PROPERTY
	//-------------------------------------------------------------------------------------------
	public bool IsRequesting{ get; private set; }

	//--------------------------------------------------
	// Unityイベント
	private void Awake()					{ IsRequesting = false; }
	//============================================================================================
	// OVERRIDE
	//============================================================================================
	#region OVERRIDE
	public override void Setup( PopupParamBase param )
	{
		isListLoaded = false;
		// The request is pushed, and IsRequesting set, before setList starts. setList's wait loop
		// therefore holds until the success or failure callback clears the flag.
		RequestEventBoss ();

		SelectEventBossPopupParam popupParam = param as SelectEventBossPopupParam;
		StartCoroutine(setList(popupParam.EventType));
		m_callbackCloseBtn = popupParam.CallbackCloseBtn;
		m_callbackEventBossBtn = popupParam.CallbackEventBossBtn;
		m_callbackEventInfoBtn = popupParam.CallbackEventInfoBtn;
	}

	private void RequestEventBoss()
	{
		NetworkApiReqQuestEventBoss api = ApiFlowManager.Instance.CreateApi<NetworkApiReqQuestEventBoss>();
		
		api.OnSuccessCallbak = OnGetEventBossSuccessResult;
		api.OnFailedCallbak = OnGetEventBossFailuerResult;
		
		ApiFlowManager.Instance.PushApi(api, true);

		IsRequesting = true;
	}

	#endregion // OVERRIDE

	//============================================================================================
	// EVENT
	//============================================================================================
	#region EVENT
	/// <summary>
	/// 期間限定ボス
	/// </summary>
	public void OnButtonBossTerm()
	{
		// Each tab button starts its own setList. If the tab is already shown, the coroutine exits
		// before touching the list.
		StartCoroutine(setList(UIDef.EventBossType.Term));
	}

	/// <summary>
	/// 曜日限定ボス
	/// </summary>
	public void OnButtonEventWeekly()
	{
		StartCoroutine(setList(UIDef.EventBossType.Weekly));
	}

	/// <summary>
	/// ゲリラクエスト
	/// </summary>
	public void OnButtonGuerrilla()
	{
		StartCoroutine(setList(UIDef.EventBossType.Guerrilla));
	}

	/// <summary>
	/// タイプ設定
	/// </summary>
	private IEnumerator setList (UIDef.EventBossType type)
	{
		if(type == EventType)
		{
			yield break;
		}
		EventType = type;
		// Captures this call's generation. The value is checked again after the request wait.
		int listCount = ++setListCount;

		scrollView = transform.FindChild ("ScrollView");
		// Each child is detached before Destroy. Destroy only takes effect at the end of the
		// frame, so without the detach childCount would never drop and this loop would not end.
		while(scrollView.childCount > 0)
		{
			Transform objTrans = scrollView.GetChild(0);
			objTrans.parent = null;
			Destroy(objTrans.gameObject);
		}

		//タイトルの名前を変更する
		string titleText = SingletonBase<MasterData>.Instance.GetMessagText(253);
		transform.FindChild ("label/text_castle_name").GetComponent<UILabel> ().text= titleText;

		string msgText = string.Empty;
		switch(EventType)
		{
		case UIDef.EventBossType.Term:
			transform.FindChild ("sublabel/back").GetComponent<UISprite>().spriteName = "i_ibe";
			msgText = SingletonBase<MasterData>.Instance.GetMessagText(283);
			transform.FindChild ("sublabel/label").GetComponent<UILabel>().text = msgText;
			break;
		case UIDef.EventBossType.Weekly:
			transform.FindChild ("sublabel/back").GetComponent<UISprite>().spriteName = "i_youbi";
			msgText = SingletonBase<MasterData>.Instance.GetMessagText(284);

			string weekText = SingletonBase<MasterData>.Instance.GetMessagText(285);
			// DayOfWeek gives 0 for Sunday through 6 for Saturday. That index picks one character
			// of message 285, which therefore needs at least seven characters. For example,
			// Wednesday gives index 3, and that single character fills the {0} slot of msgText.
			weekText = weekText.Substring(((int)Controller.getInstance().CurrentTime.DayOfWeek),1);
			transform.FindChild ("sublabel/label").GetComponent<UILabel>().text = string.Format(msgText,weekText);
			break;
		case UIDef.EventBossType.Guerrilla:
			transform.FindChild ("sublabel/back").GetComponent<UISprite>().spriteName = "i_geri";
			msgText = SingletonBase<MasterData>.Instance.GetMessagText(286);
			transform.FindChild ("sublabel/label").GetComponent<UILabel>().text = msgText;
			break;
		}

		//データを持ってくるまで待つ
		do
		{
			// The loop yields at least one frame even when the request has already finished.
			yield return null;
		}
		while(IsRequesting);

		// A later tab selection made while waiting takes over building the list.
		if(listCount != setListCount)
		{
			yield break;
		}


		eventQuest = Controller.getInstance ().GameData.GameMainLoad.EventBossQuestList;

		// 開放ステージ
		List<bool> openFlg = new List<bool>();
		bool groupOpenFlg = false;
	
		for(int i=0;i<eventQuest.Count;i++)
		{
			if(EventType == UIDef.EventBossType.Guerrilla)
			{
				openFlg.Add(true);
			}
			else if(i == eventQuest.Count-1)
			{
				openFlg.Add(true);
			}
			else
			{
				StageData data = SingletonBase<MasterData>.Instance.StagesDatas[eventQuest[i].stage_id];
				StageData next_data = SingletonBase<MasterData>.Instance.StagesDatas[eventQuest[i+1].stage_id];//次のステージを取得
				// Split keeps the text before the first full-width parenthesis, or the whole name
				// if there is none.
				if(data.name.Split('（')[0] == next_data.name.Split('（')[0])
				{
					if(eventQuest[i+1].clear_status > 0)
					{
						groupOpenFlg = true;		
					}
					openFlg.Add(groupOpenFlg);
				}
				else
				{
					openFlg.Add(true);
					groupOpenFlg = false;
				}	
			}
		}
		
		for(int i=0;i<eventQuest.Count;i++)
		{
			StageData data = SingletonBase<MasterData>.Instance.StagesDatas[eventQuest[i].stage_id];
			int clear_status = eventQuest[i].clear_status;
			// A stage counts as term when effective_day_of_week is 0. It counts as guerrilla when
			// it is term and both its start and end dates fall on today. The term tab takes term
			// stages that are not same-day, the weekly tab takes stages with a day of week set,
			// and the guerrilla tab takes same-day term stages.
			bool isTerm = (data.effective_day_of_week == 0);
			System.DateTime currentTime = Controller.getInstance().CurrentTime;
			System.DateTime now = currentTime.Date;
			bool isToday = ((now == Network.Utils.MysqlDateTime2DateTime(data.effective_period_from).Date) && (now == Network.Utils.MysqlDateTime2DateTime(data.effective_period_to).Date));
			bool isGuerrilla = (isTerm) && (isToday);
			long bossOpenUnixtime = DataUtil.getBossOpenUnixTime(data.description, data.EffectivePeriodFrom);
			GameObject buttonObject = null;
			bool isGuerrillaClose = false;
			
			switch(EventType) {
			case UIDef.EventBossType.Term:		// 期間限定のみ表示
				if (!((isTerm) && (isGuerrilla == false))) {
					continue;
				}
				buttonObject = Resources.Load(path+termButtonName) as GameObject;
				break;
			case UIDef.EventBossType.Weekly:	// 曜日限定
				if (isTerm) {
					continue;
				}
				buttonObject = Resources.Load(path+weekdayButtonName) as GameObject;
				break;
			case UIDef.EventBossType.Guerrilla:	// ゲリラ
				if (!isGuerrilla) {
					continue;
				}
				// Guerrilla stages whose end time is not after now are skipped.
				if(data.EffectivePeriodTo - Controller.getInstance().CurrentUnixTime <= 0)
				{
					//有効期限の終わったゲリラは表示しない。
					continue;
				}
				// The guerrilla button is marked closed while its open time is now or later; with
				// equal times it counts as closed.
				if (bossOpenUnixtime - Controller.getInstance().CurrentUnixTime >=0) {

					isGuerrillaClose = true;
				}
				buttonObject = Resources.Load(path+guerrillaButtonName) as GameObject;
				break;
			}

			bool isEvent = false;
			StageEventControlsData eventData = SingletonBase<MasterData>.Instance.GetStageEventControlsData(data.id, 1);
			if (eventData != null) {
				isEvent = eventData.IsActive();
			}

			// AddChild instantiates the loaded prefab under the scroll view. From here on
			// buttonObject refers to the instance, not the prefab.
			buttonObject = NGUITools.AddChild(scrollView.gameObject, buttonObject);
			// Gives a name such as 1203_0_False, since bool.ToString yields True or False and
			// OnButtonClick reads it back with bool.Parse. The event flag is fixed here when the
			// list is built.
			buttonObject.name = eventQuest[i].stage_id+"_"+eventQuest[i].clear_status+"_"+isEvent;
			Transform buttonTransform = buttonObject.transform;
			buttonTransform.FindChild("label").GetComponent<UILabel>().text = data.name;

			UIUtil.SetLayer(buttonObject.layer,scrollView);
			buttonObject.GetComponent<UIDragScrollView>().scrollView = scrollView.GetComponent<UIScrollView>();

			// The cost starts at 1, the master stamina cost replaces it when present, and an
			// active event's cost_adjust replaces both. For example, with a stamina cost of 10 and
			// an active event at 5, the label shows 5.
			int cost = 1;
			StageStaminaCostData cost_data = SingletonBase<MasterData>.Instance.GetStageStaminaCost(data.id, 1);
			if (cost_data != null) {
				cost = cost_data.stamina_cost;
			}
			if(isEvent){
				cost = eventData.cost_adjust;
			}

			buttonTransform.FindChild("cost").GetComponent<UILabel>().text = cost.ToString();
			List<StageRewardData> rewards_data = SingletonBase<MasterData>.Instance.GetStageRewardDatas(data.id, 1);
			if (rewards_data!=null && rewards_data.Count>0) {
				// Only the first reward record is shown. The coroutine decides whether it appears.
				StartCoroutine(RewardLoadCoroutine(buttonObject,rewards_data[0],clear_status,openFlg[i],isGuerrillaClose));
			}

			// Locked term or weekly stages are greyed out and routed to OnGrayButtonClick.
			// Guerrilla buttons keep OnButtonClick, and reloadScrollView disables them while
			// closed.
			string eventName = "OnButtonClick";
			if(EventType == UIDef.EventBossType.Term || EventType == UIDef.EventBossType.Weekly)
			{
				if(openFlg[i] == false){
					eventName = "OnGrayButtonClick";
					buttonTransform.FindChild ("background").GetComponent<UISprite>().spriteName = "label_lock";
					UILabel label =  buttonTransform.FindChild("label").GetComponent<UILabel>();
					label.effectColor = Color.black;
					label.gradientTop = Color.gray;
					label.gradientBottom = Color.gray;
					buttonTransform.FindChild("font_cost").GetComponent<UIWidget>().color = Color.gray;
					buttonTransform.FindChild("i_heart").GetComponent<UIWidget>().color = Color.gray;
					buttonTransform.FindChild("font_kakeru").GetComponent<UIWidget>().color = Color.gray;
					buttonTransform.FindChild("text_fromto_time").GetComponent<UILabel>().color = Color.gray;
					buttonTransform.FindChild("text_fromto_time").GetComponent<UILabel>().effectColor = Color.clear;
					buttonTransform.FindChild("text_bounus").GetComponent<UILabel>().color = Color.gray;
					buttonTransform.FindChild("text_bounus").GetComponent<UILabel>().effectColor = Color.clear;
					buttonTransform.FindChild("text_time").GetComponent<UILabel>().color = Color.gray;
					buttonTransform.FindChild("cost").GetComponent<UILabel>().color = Color.gray;

					StartCoroutine(keyAnimationWait(buttonTransform.FindChild("i_Lock").gameObject));
				}
			}
			// Binds the handler by method name on this component and sets its first parameter to
			// the button. This lets the handler read the stage data from the button's name.
			EventDelegate onClickEvent = new EventDelegate (this, eventName);
			onClickEvent.parameters [0].obj = buttonObject;

			UIButton uiButton = buttonObject.GetComponent<UIButton>();
			uiButton.onClick.Add(onClickEvent);

			BoxCollider collider = uiButton.gameObject.GetComponent<BoxCollider>();
			collider.size = new Vector3(ButtonColiderX,ButtonColiderY);
		}

		// Setting the flag makes the forced reload reposition the grid and update the empty-state
		// text. force skips the same-second check.
		isCheckScrollViewCount = true;
		isListLoaded = true;
		reloadScrollView (true);
	}

	/// <summary>
	/// Shows the lock icon, waits until the popup transition is over, then waits a random 0 to 0.1
	/// seconds before playing. Lock animations on different buttons therefore start at slightly
	/// different times.
	/// </summary>
	private IEnumerator keyAnimationWait(GameObject obj)
	{
		obj.SetActive (true);
		while (PopupManager.Instance.IsTranslating ()) {
			yield return null;
		}
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f,0.1f));
		obj.GetComponent<Animation>().Play();
	}
	

	/// <summary>
	/// When force is false, nothing happens until the list is loaded or while the unix time is
	/// unchanged since the last run.
	/// </summary>
	private void reloadScrollView(bool force){

		if (!force) {

			if(!isListLoaded){
				return;
			}
			if(reloadUnixTime == Controller.getInstance().CurrentUnixTime){
				return;
			}
		}

		reloadUnixTime = Controller.getInstance().CurrentUnixTime;


		// This runs before the loop, so buttons destroyed in this pass only change the grid and
		// empty-state text on the next refresh, through the flag set below.
		CheckScrollViewCount ();

		// Destroy is deferred, so destroying a child inside this loop does not break the
		// iteration.
		foreach (Transform child in scrollView) {
			GameObject buttonObject = child.gameObject;
			string[] split = buttonObject.name.Split('_');
			int stage_id = int.Parse(split[0]);
			bool clearStatus = (int.Parse(split[1]) > 0 ? true : false);


			StageData data = SingletonBase<MasterData>.Instance.StagesDatas[stage_id];
			long bossOpenUnixtime = DataUtil.getBossOpenUnixTime (data.description, data.EffectivePeriodFrom);

			bool isEvent = false;
			StageEventControlsData eventData = SingletonBase<MasterData>.Instance.GetStageEventControlsData(data.id, 1);
			if (eventData != null) {
				isEvent = eventData.IsActive();
			}
			if (isEvent) {
				buttonObject.transform.FindChild("text_bounus").GetComponent<UILabel>().text = eventData.GetPotencyText();
				buttonObject.transform.FindChild("text_time").GetComponent<UILabel>().text = eventData.GetTimeLeft();
			} else {
				buttonObject.transform.FindChild("text_bounus").GetComponent<UILabel>().text = string.Empty;
				buttonObject.transform.FindChild("text_time").GetComponent<UILabel>().text = string.Empty;
			}
			
			UILabel textFromToTime = buttonObject.transform.FindChild("text_fromto_time").GetComponent<UILabel>();
			switch(EventType) {
			case UIDef.EventBossType.Term:		// 期間限定のみ表示
				textFromToTime.text = DataUtil.getDiffTimeTextForEventBoss (data.EffectivePeriodFrom, data.EffectivePeriodTo, false, false);
				break;
			case UIDef.EventBossType.Weekly:	// 曜日限定
				textFromToTime.text = DataUtil.getDiffTimeTextForEventBoss (data.EffectivePeriodFrom, data.EffectivePeriodTo, false, true);
				break;
			case UIDef.EventBossType.Guerrilla:	// ゲリラ
				// isActive means the open time has not come yet. ChangeGuerrillaButtonStatus gets
				// its negation, where true means the boss can be played.
				bool isActive = bossOpenUnixtime - reloadUnixTime >= 0;

				// ０になったら閉じたボタンを開く
				textFromToTime.text = DataUtil.getDiffTimeTextForEventBoss (bossOpenUnixtime, data.EffectivePeriodTo, isActive, false);
				ChangeGuerrillaButtonStatus (buttonObject, !isActive, clearStatus);
				break;
		}

			// Buttons whose end time has been reached are removed on every tab.
			if(data.EffectivePeriodTo - reloadUnixTime <= 0)
			{
				Destroy(buttonObject);
				isCheckScrollViewCount = true;
			}
		}
	}

	/// <summary>
	/// The "none" text and the event info button appear only when the scroll view has no children;
	/// otherwise both are hidden.
	/// </summary>
	private void CheckScrollViewCount()
	{
		if(isCheckScrollViewCount == false){
			return;
		}
		isCheckScrollViewCount = false;

		scrollView.GetComponent<UIGrid>().Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();

		GameObject none_object =transform.FindChild("text_none").gameObject;
		none_object.GetComponent<UILabel> ().text = SingletonBase<MasterData>.Instance.GetMessagText(311);
		GameObject eventInfo_object =transform.FindChild("btn_event_info").gameObject;
		
		if (scrollView.childCount <= 0) {
			none_object.SetActive(true);
			eventInfo_object.SetActive(true);
			
		} else {
			none_object.SetActive(false);
			eventInfo_object.SetActive(false);
			
		}
	}

	/// <summary>
	/// The reward is skipped when it is missing or when reward_value_2, which is shown as the
	/// quantity, is zero or less. The coroutine waits for the icon to load. Uncleared stages show
	/// the quantity, greyed when locked; cleared stages show the clear mark with the icon dimmed.
	/// </summary>
	private IEnumerator RewardLoadCoroutine(GameObject buttonObj,StageRewardData reward,int clear_status,bool flg,bool isGuerrillaClose)
	{
		if(reward == null){
			yield break;
		}
		if(reward.reward_value_2 <= 0){
			yield break;
		}
		Transform obj = buttonObj.transform.FindChild("reward");
		obj.gameObject.SetActive(true);

		Icon.Icon icon = obj.FindChild("icon").GetComponent<Icon.Icon>();
		icon.Initialize(Icon.Category.Item,reward.reward_value_1,Icon.Size.S,RewardIconLabel.eKind.NONE ,RuleBase.eParam_ID.NONE);
		while(icon.Loading){
			yield return null;
		}

		if(clear_status == 0){
			obj.FindChild("noclear").gameObject.SetActive(true);
			UILabel text = obj.FindChild("noclear/text").GetComponent<UILabel>();
			UILabel value = obj.FindChild("noclear/value").GetComponent<UILabel>();
			value.text = "x" + reward.reward_value_2.ToString();

			if(flg == false){
				icon.IconSprite.color = Color.gray;
				text.color = Color.gray;
				value.color = Color.gray;
			}

		} else {
			obj.FindChild("clear").gameObject.SetActive(true);
			icon.IconSprite.color = disableColor;
		}
	}

	/// <summary>
	/// Returns early when the close marker already matches the target state (shown when not
	/// active). Styling therefore changes only on a transition, not on every refresh.
	/// </summary>
	private void ChangeGuerrillaButtonStatus(GameObject buttonObject, bool active, bool clearStatus){

		if(buttonObject.transform.FindChild("close").gameObject.activeSelf != active){
			return;
		}

		// 時間切れか報酬獲得していない場合は表示を変更する
		buttonObject.transform.FindChild ("close").gameObject.SetActive (!active);		// 時間切れの表示
		buttonObject.GetComponent<UIButton>().enabled = active;							// ボタンの押せる／押せないの切替
		buttonObject.GetComponent<UIButtonScale>().enabled = active;					// ボタンスケール有効／無効の切替
		
		buttonObject.transform.FindChild("background").GetComponent<UISprite>().color = (active == false ? disableColor : enableColor);
		buttonObject.transform.FindChild("cost").GetComponent<UILabel>().color = (active == false ? disableColor : enableColor);
		buttonObject.transform.FindChild("font_cost").GetComponent<UILabel>().color = (active == false ? disableColor : enableColor);
		buttonObject.transform.FindChild("font_kakeru").GetComponent<UILabel>().color = (active == false ? disableColor : enableColor);
		buttonObject.transform.FindChild("i_heart").GetComponent<UISprite>().color = (active == false ? disableColor : enableColor);

		GameObject label = buttonObject.transform.FindChild ("label").gameObject;
		label.GetComponent<UILabel>().color = (active == false ? disableColor : enableColor);
		label.GetComponent<UILabel>().effectColor = (active == false ? disableColor : enableColor);
		buttonObject.transform.FindChild("reward/clear/text").GetComponent<UILabel>().effectColor = (active == false ? disableColor : enableColor);
		buttonObject.transform.FindChild("reward/noclear/text").GetComponent<UILabel>().effectColor = (active == false ? disableColor : enableColor);
		buttonObject.transform.FindChild("reward/noclear/value").GetComponent<UILabel>().effectColor = (active == false ? disableColor : enableColor);

		Transform iconTransform = buttonObject.transform.FindChild("reward/icon/ItemIconS(Clone)");
		if(iconTransform != null)
		{
			// The icon is looked up by its instance name and is left alone when absent. It is
			// dimmed when the stage is cleared or the button is closed.
			iconTransform.GetComponent<UISprite>().color = (clearStatus || active == false ? disableColor : enableColor);
		}
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnTouchClose()
	{
		// The popup does not close itself here; closing is left to the callback.
		if (m_callbackCloseBtn != null) {
			m_callbackCloseBtn();
		}
	}

	/// <summary>
	/// イベント
	/// </summary>
	public void OnButtonEventInfo()
	{
		if (m_callbackEventInfoBtn != null) {
			m_callbackEventInfoBtn();
		}
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnButtonClick(GameObject buttonObject)
	{
		if (m_callbackEventBossBtn != null) {
			// The clear status and event flag are copied from the button name into RunGameLoad
			// before the stage id is passed on.
			RunGameLoadData RunGameLoad = Controller.getInstance().GameData.RunGameLoad;
			string[] split = buttonObject.name.Split('_');
			
			int stage_id = int.Parse(split[0]);
			RunGameLoad.ClearStatus = int.Parse(split[1]);
			RunGameLoad.IsEvent = bool.Parse(split[2]);

			m_callbackEventBossBtn(stage_id);
		}
	}
	
	/// <summary>
	/// グレー済みのボタン押下
	/// </summary>
	public void OnGrayButtonClick(GameObject buttonObject)
	{
		// The lock notice is shown only when a boss callback was supplied. Its OK button hides it
		// through PopupManager.
		if (m_callbackEventBossBtn != null) {
			//ロックされてるよ
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam> ();
			param.Title = SingletonBase<MasterData>.Instance.GetMessagText(318);
			param.Text = SingletonBase<MasterData>.Instance.GetMessagText(319);
			param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
			param.CallbackBtn = delegate()
			{
				//閉じる
				PopupManager.Instance.Hide();
			};
			PopupManager.Instance.ShowPut<Common1ButtonPopup> (param);
		}
	}
	#endregion // EVENT
	
	//============================================================================================
	// CALLBACK
	//============================================================================================
	#region CALLBACK
	protected override void OnUpdate()
	{
		base.OnUpdate ();

		// Runs every frame. reloadScrollView limits the real work to once per unix-time change.
		reloadScrollView (false);
	}
	/// <summary>
	/// Both the success and the failure callback clear IsRequesting, so setList goes on to build
	/// from whatever list GameData holds.
	/// </summary>
	private int OnGetEventBossSuccessResult(ApiReqBase apiReq)
	{
		IsRequesting = false;
		return 0;
	}
	
	private int OnGetEventBossFailuerResult(ApiReqBase apiReq)
	{
		IsRequesting = false;
		
		return 0;
	}
	#endregion // CALLBACK
}
