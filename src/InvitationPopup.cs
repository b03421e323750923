/*
 * Drives an invite and friend-search popup through a state machine that OnUpdate steps once per
 * frame. Setup picks one of two layouts from InvitationPopupParam.m_Type. The Search layout hides
 * the window and requests campaign data, and the reply is handled once the state reaches
 * StateCampaingCheck. Button handlers and network callbacks only move m_state, and OnUpdate
 * carries out the matching step on a later frame. A search runs from OnTouchSearch through the
 * search request, the RequestFriendPopup confirmation and the friend-request call to a result
 * popup, and the OK callback of each result or error popup returns the state to StateNormal.
 */
using System;
using Network.Api.DataModel;
using UnityEngine;




/// <summary>
/// Carries only the layout choice; Setup casts the incoming param to this type and reads m_Type.
/// </summary>
public class InvitationPopupParam : PopupParamBase
{
    // ----------------------------------------
    // コンストラクタ
    public InvitationPopupParam()
    {
    }
    public override void Clear()
    {
        base.Clear();
    }
    /** タイプ */
    public InvitationPopup.Type m_Type { get; set; }
};


public class InvitationPopup : PopupBase
{
    /** 状態 */
    public enum State
    {
        /// <summary>
        /// Order matters: onConnectionResult moves m_state forward by one, so each ...Wait state
        /// must sit directly before the state that handles its reply, for example
        /// StateFriendCheckWait followed by StateFriendCheck.
        /// </summary>
        StateNormal,            // 標準状態
        StateCampaingCheckWait,     // キャンペーンチェック待ち
        StateCampaingCheck,	    // キャンペーンチェック処理
        StateInputStart,	    // 入力開始
        StateFriendCheckReq,    // フレンド存在チェックリクエスト
        StateFriendCheckWait,   // フレンド存在チェックリクエスト待ち
        StateFriendCheck,       // フレンド存在チェック処理
        StateFriendReqQ,	    // フレンド申請確認
        StateFriendReqQWait,	// フレンド申請確認中
        StateSearchStart,       // フレンド申請開始
        StateSearchWait,        // フレンド申請中
        StateSearchEnd,         // フレンド申請終了
        StateMessageDisp,       // メッセージ表示中
    };

    /** タイプ */
    public enum Type
    {
        Normal,
        Search
    }

    private Type m_type;
    /// <summary>
    /// Set from the image_id of the first campaign reward, or reset to empty when there are no
    /// rewards.
    /// </summary>
    private string image_id = string.Empty;
    /** 状態 */
    private State m_state;
    /** 入力したフレンドID */
    private Network.Api.DataModel.QuestEndHelper m_friend;
    /** APIの結果 */
    Network.Api.ApiRequestResult apiResult;
    /** 名前入力フォーム */
    private UIInput m_NameInputForm;
    /** 前フォームフォーカス状態 */
    private bool m_PrevInputFormSelected;
    /** 報酬表示 */
    [SerializeField]
    private UILabel m_TextReward;

    /// <summary>
    /// For the Normal layout Setup never changes this, so the popup stays idle in StateNormal until
    /// the player acts.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        m_state = State.StateNormal;
    }

    /**
		セットアップ
	*/
    public override void Setup(PopupParamBase param)
    {
        // A new holder on each Setup; StateFriendCheck fills it and StateFriendReqQ hands it to
        // the confirmation popup.
        m_friend = new Network.Api.DataModel.QuestEndHelper();
        // The ID field is looked up in both layouts, so the focus tracking in OnUpdate and
        // OnTouchSearch can read it even while the search group is hidden.
        this.m_NameInputForm = this.transform.FindChild("Container/btn_search_group/btn_id").GetComponent<UIInput>();
        // 入力値のセット
        InvitationPopupParam param_my = param as InvitationPopupParam;
        // If param is not an InvitationPopupParam, the as-cast yields null and this line throws.
        m_type = param_my.m_Type;

        // Normal layout: title and message come from master data, the invite buttons are shown and
        // the search group is hidden; no network request is made.
        if (m_type == Type.Normal)
        {
            UILabel message = this.transform.FindChild("Container/txt_message").GetComponent<UILabel>();
            message.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(241);

            message = this.transform.FindChild("Container/windowtitlebg/font_text").GetComponent<UILabel>();
            message.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(240);

            GameObject groupObj = this.transform.FindChild("Container/btn_group").gameObject;
            if (groupObj != null)
            {
                groupObj.SetActive(true);
            }
            groupObj = this.transform.FindChild("Container/btn_search_group").gameObject;
            if (groupObj != null)
            {
                groupObj.SetActive(false);
            }
        }
        else
        {
            // Search layout: the message is hidden, the search group is shown, and the player's
            // own DisplayId is placed in text_myid.
            GameObject messageObj = this.transform.FindChild("Container/txt_message").gameObject;
            if (messageObj != null)
            {
                messageObj.SetActive(false);
            }

            UILabel message = this.transform.FindChild("Container/windowtitlebg/font_text").GetComponent<UILabel>();
            message.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(102);

            GameObject groupObj = this.transform.FindChild("Container/btn_group").gameObject;
            if (groupObj != null)
            {
                groupObj.SetActive(false);
            }
            groupObj = this.transform.FindChild("Container/btn_search_group").gameObject;
            if (groupObj != null)
            {
                groupObj.SetActive(true);
            }

            message = this.transform.FindChild("Container/btn_search_group/text_myid").GetComponent<UILabel>();
            if (message != null)
            {
                Data.UserData userData = SingletonBase<Data.UserData>.Instance;
                message.text = userData.DisplayId;
            }

            // Emptied here and filled in StateCampaingCheck when the campaign reply includes a
            // reward.
            m_TextReward.text = string.Empty;

            // Container and window_root stay hidden until StateCampaingCheck switches them back
            // on, so the window first appears after the campaign reply has been handled.
            GameObject cont = this.transform.FindChild("Container").gameObject;
            if (cont != null)
            {
                cont.SetActive(false);
            }
            GameObject cont2 = this.transform.FindChild("window_root").gameObject;
            if (cont2 != null)
            {
                cont2.SetActive(false);
            }
            // The state is set before the request, so the increment in onConnectionResult lands on
            // StateCampaingCheck.
            m_state = State.StateCampaingCheckWait;
            Network.Api.ApiRequestManager.Instance.RequestCampaign(Network.Api.CampaignProtocol.invitation, onConnectionResult);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // フォームのセレクテッドステータス更新
        if (m_NameInputForm != null)
        {
            // Stores the current selection flag before the switch runs, so isFocusEnter and
            // isFocusExit below compare against the value read on this same frame.
            m_PrevInputFormSelected = m_NameInputForm.isSelected;
        }

        switch (m_state)
        {
            case State.StateNormal: // 標準状態
                // Moves to StateInputStart when isFocusEnter reports that the field has become
                // selected.
                if (this.isFocusEnter())
                {
                    m_state = State.StateInputStart;
                }
                break;

            case State.StateCampaingCheckWait:
                break;

            case State.StateCampaingCheck:
                bool is_invite = false;
                long now = Controller.getInstance().CurrentUnixTime;
                // On success the response is read as CampaignInvitationResponse. The first reward
                // sets image_id, and first_time_flag 0 selects message 107 while any other value
                // selects 108.
                if (apiResult.IsSucceed())
                {
                    var response = apiResult.response_parameter as Network.Api.Response.CampaignInvitationResponse;


                    if (response.invitation.reward.Count > 0)
                    {
                        image_id = response.invitation.reward[0].image_id;
                        is_invite = true;

                        if (m_TextReward != null)
                        {
                            if (response.invitation.first_time_flag == 0)
                            {
                                m_TextReward.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(107);
                            }
                            else
                            {
                                m_TextReward.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(108);
                            }
                        }
                    }
                    else
                    {
                        image_id = string.Empty;
                    }
                    //1枚も画像が無ければ画像部分を削る
                    if (is_invite == false)
                    {
                        // With no reward the picture area is cut out. windowbase and windowcover
                        // each lose 220 in height, Container drops by 110, and btn_shut, a child
                        // of Container, rises by 220 in Container's space, so it ends up 110
                        // higher than before relative to Container's parent.
                        float sabun = 220;
                        UISprite kabe = this.transform.FindChild("window_root/windowbase").gameObject.GetComponent<UISprite>();
                        kabe.height -= (int)sabun;
                        kabe = this.transform.FindChild("window_root/windowcover").gameObject.GetComponent<UISprite>();
                        kabe.height -= (int)sabun;
                        GameObject kyaku_cont = this.transform.FindChild("Container").gameObject;
                        Vector3 kyaku_cont_pos = kyaku_cont.transform.localPosition;
                        kyaku_cont_pos.y -= sabun * 0.5f;
                        kyaku_cont.transform.localPosition = kyaku_cont_pos;
                        GameObject batu_btn = this.transform.FindChild("Container/btn_shut").gameObject;
                        batu_btn.transform.localPosition = new Vector3(batu_btn.transform.localPosition.x, batu_btn.transform.localPosition.y + sabun, batu_btn.transform.localPosition.z);
                    }
                    else
                    {
                        // With a reward, the image object under Container is switched on.
                        GameObject obj = this.transform.FindChild("Container/image").gameObject; ;
                        if (obj != null)
                        {
                            obj.SetActive(true);
                        }
                    }
                    m_state = State.StateNormal;
                }
                {
                    // Runs whether or not the request succeeded, undoing the hiding done in Setup.
                    GameObject cont = this.transform.FindChild("Container").gameObject;
                    if (cont != null)
                    {
                        cont.SetActive(true);
                    }
                    GameObject cont2 = this.transform.FindChild("window_root").gameObject;
                    if (cont2 != null)
                    {
                        cont2.SetActive(true);
                    }
                }
                break;

            case State.StateInputStart:     // 入力開始
                // When the field loses selection, OnSubmitInput strips line breaks from the
                // entered text.
                if (this.isFocusExit())
                {
                    this.OnSubmitInput();
                }
                break;

            case State.StateFriendCheckReq:
                // Sends the search with the field text as it is at this moment; the callback then
                // advances the state from StateFriendCheckWait to StateFriendCheck.
                Network.Api.ApiRequestManager.Instance.RequestFriend(Network.Api.FriendProtocol.search, onConnectionResult, 0, this.m_NameInputForm.value);
                m_state = State.StateFriendCheckWait;
                break;

            case State.StateFriendCheckWait:    // フレンド存在チェックリクエスト待ち
                break;

            case State.StateFriendCheck:    // フレンド存在チェック
                if (this.apiResult.IsSucceed() == true)
                {
                    // name, level and main_character are copied from response.user, but display_id
                    // is taken from the field text, not from the response.
                    Network.Api.Response.FriendSearchResponse response = this.apiResult.response_parameter as Network.Api.Response.FriendSearchResponse;
                    this.m_friend.name = response.user.name;
                    this.m_friend.level = response.user.level;
                    this.m_friend.main_character = response.user.main_character;
                    this.m_friend.display_id = this.m_NameInputForm.value;
                    m_state = State.StateFriendReqQ;
                }
                else
                {
                    // Failures go to errSub, which chooses the message from the result code.
                    this.errSub();
                }
                break;

            case State.StateFriendReqQ:		// フレンド申請確認
                {
                    // Shows the confirmation over this popup. OnTouchRequest continues to
                    // StateSearchStart, and OnTouchRequestCancel returns to StateNormal.
                    RequestFriendPopupParam param = PopupManager.Instance.GetParam<RequestFriendPopupParam>();
                    param.CallbackOKButton = OnTouchRequest;
                    param.CallbackCanacelButton = OnTouchRequestCancel;
                    param.FriendData = this.m_friend;
                    param.PopupType = RequestFriendPopup.Type.Request2;
                    PopupManager.Instance.ShowPut<RequestFriendPopup>(param);
                    // Moving to the waiting state right away means the confirmation is opened only
                    // on the frame StateFriendReqQ was reached.
                    m_state = State.StateFriendReqQWait;
                }
                break;

            case State.StateFriendReqQWait:	// フレンド申請確認中
                break;

            case State.StateSearchStart:		// フレンド申請開始
                // The friend request reads the field text again at this moment; its reply advances
                // the state to StateSearchEnd.
                Network.Api.ApiRequestManager.Instance.RequestFriendRequest(Network.Api.FriendRequestProtocol.request, onConnectionResult, 0, 1, this.m_NameInputForm.value);
                m_state = State.StateSearchWait;
                break;

            case State.StateSearchWait:		// フレンド申請中
                break;

            case State.StateSearchEnd:		// フレンド申請終了
                if (this.apiResult.IsSucceed() == true)
                {
                    // StateMessageDisp does nothing until the OK callback sets StateNormal, so no
                    // other step runs while the message is shown.
                    m_state = State.StateMessageDisp;
                    Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
                    param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
                    param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(133);
                    PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
                    param.CallbackBtn = () =>
                    {
                        PopupManager.Instance.Hide();
                        m_state = State.StateNormal;
                    };
                }
                else
                {
                    this.errSub();
                }
                break;

            case State.StateMessageDisp:	// メッセージ表示中
                break;
        }
    }

    #region ボタンイベント
    /// <summary>
    /// 招待　LINE
    /// </summary>
    public void OnTouchLINE()
    {
        // The three invite handlers differ only in which master-data message they pass to
        // SocialConnector.Share.
        string text = SingletonBase<Data.MasterData>.Instance.GetMessagText(249);
        SocialConnector.Share(text);
        Debug.Log("「LINEで招待」");
    }

    /// <summary>
    /// 招待　FaceBook
    /// </summary>
    public void OnTouchFaceBook()
    {
		string text = SingletonBase<Data.MasterData>.Instance.GetMessagText(250);
		SocialConnector.Share(text);
        Debug.Log("「FaceBookで招待」");
    }

    /// <summary>
    /// 招待　Twitter
    /// </summary>
    public void OnTouchTwitter()
    {
		string text = SingletonBase<Data.MasterData>.Instance.GetMessagText(251);
		SocialConnector.Share(text);
        Debug.Log("「Twitterで招待」");
    }

    /// <summary>
    /// フレンド検索　ID入力
    /// </summary>
    public void OnTouchID()
    {
        Debug.Log("ID入力");
    }

    /// <summary>
    /// ID入力後の確認作業
    /// </summary>
    public void OnSubmitInput()
    {
        // Removes Environment.NewLine sequences from the field and checks for empty text. Both
        // outcomes set StateNormal, so an empty entry is not rejected here; the empty check in
        // OnTouchSearch is what keeps it from being searched.
        bool is_pass = true;
        if (this.m_NameInputForm != null)
        {
            // 改行文字除去
            this.m_NameInputForm.value = this.m_NameInputForm.value.Replace(Environment.NewLine, string.Empty);
            if (string.IsNullOrEmpty(this.m_NameInputForm.value))
            {
                is_pass = false;
            }
        }
        //入力切れました
        if (is_pass)
        {
            m_state = State.StateNormal;
        }
        //ローカルNGです。
        else
        {
            m_state = State.StateNormal;
        }
    }

    // 入力エントリ
    bool isFocusEnter()
    {
        bool is_enter = true;
        // With no input field, this returns false.
        if (this.m_NameInputForm == null)
        {
            return false;
        }
        // True only when the stored previous flag is false and the field is selected now.
        return (!m_PrevInputFormSelected && this.m_NameInputForm.isSelected == is_enter);
    }

    // 入力終了
    bool isFocusExit()
    {
        if (this.m_NameInputForm == null)
        {
            return false;
        }
        // True only when the stored previous flag is true and the field is no longer selected; a
        // missing field gives false.
        return (this.m_PrevInputFormSelected && !this.m_NameInputForm.isSelected);
    }

    /// <summary>
    /// 検索
    /// </summary>
    public void OnTouchSearch()
    {
        // Ignored unless the popup is idle, so a search cannot start while a request or a message
        // is in progress.
        if (m_state != State.StateNormal)
        {
            return;
        }
        // An empty field does nothing and shows no message.
        if (string.IsNullOrEmpty(m_NameInputForm.value))
        {
            return;
        }

        Data.UserData ud = SingletonBase<Data.UserData>.Instance;
         Data.MasterData md = SingletonBase<Data.MasterData>.Instance;
        // The friend limit comes from the master row for the player's current level, indexed
        // directly by level. NOW_NUM is the size of the local friend list.
        int MAX_NUM = md.UserLvDatas[ud.UserParam.level].friends;
        int NOW_NUM = ud.Friend.Count;

		// The existing-friend check runs before the limit check. A player at the limit who types a
		// current friend's ID therefore sees message 105, not 96.
		bool is_other_impo = SingletonBase<Data.UserData>.Instance.IsFriend(this.m_NameInputForm.value);
		if (is_other_impo == true)
        {
            m_state = State.StateMessageDisp;
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(105);
            PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
            ((Common1ButtonPopupParam)param).CallbackBtn = () =>
            {
                PopupManager.Instance.Hide();
                m_state = State.StateNormal;

            };
        }
		else if (MAX_NUM <= NOW_NUM)
		{
			// Limit reached, for example MAX_NUM 20 and NOW_NUM 20: no request is sent and message
			// 96 is shown, the same text errSub uses for MyFriendLimitOver.
			m_state = State.StateMessageDisp;
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(96);
            PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
            ((Common1ButtonPopupParam)param).CallbackBtn = () =>
            {
                PopupManager.Instance.Hide();
                m_state = State.StateNormal;

            };
		}
		else
		{

        // Passing both checks only sets StateFriendCheckReq; OnUpdate sends the search on its next
        // run.
        m_state = State.StateFriendCheckReq;
        }

        Debug.Log("「検索」");
    }

    private void onConnectionResult(Network.Api.ApiRequestResult result)
    {
        // Stores the result for the state that handles it and moves one step along the enum, so
        // StateSearchWait becomes StateSearchEnd. It does not check which request replied, so it
        // relies on only one request being outstanding at a time.
        this.apiResult = result;
        this.m_state++;
    }



    /// <summary>
    /// SNS投稿
    /// </summary>
    public void OnTouchSNS()
    {
        // Sharing is allowed only from StateNormal, and it uses the same message as
        // OnTouchTwitter.
        if (m_state != State.StateNormal)
        {
            return;
        }
		string text = SingletonBase<Data.MasterData>.Instance.GetMessagText(251);
		SocialConnector.Share(text);
        Debug.Log("「SNS投稿」");
    }

    /// <summary>
    /// レビューを書く
    /// </summary>
    public void OnTouchReview()
    {
        // Passes a fixed store-page URL to Application.OpenURL.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game&hl=ja");
        Debug.Log("「レビューを書く」");
    }

    /// <summary>
    /// ボタンタッチ：フレンド申請
    /// </summary>
    public void OnTouchRequest()
    {
        // The state is set before the confirmation is hidden; OnUpdate then sends the friend
        // request.
        m_state = State.StateSearchStart;
        PopupManager.Instance.Hide();
    }
    /// <summary>
	  /// ボタンタッチ：フレンド申請キャンセル
	  /// </summary>
    public void OnTouchRequestCancel()
    {
        // Cancel hides the confirmation and returns to idle without sending any request.
        PopupManager.Instance.Hide();
        m_state = State.StateNormal;
    }
    #endregion

    /// <summary>
    /// ボタンタッチ：閉じるボタン
    /// </summary>
    public void OnTouchClose()
    {
        // Hides through PopupManager and leaves m_state unchanged.
        PopupManager.Instance.Hide();
    }

    private void errSub()
    {
        // FriendDataNone and UserNone share the not-found message, and they are the only case that
        // also sets a title. FriendApprove, MyFriendLimitOver and OtherFriendLimitOver each have
        // their own text, and any other code falls through to message 152.
        if (this.apiResult.result_code == Network.Api.ApiResultCode.FriendDataNone || this.apiResult.result_code == Network.Api.ApiResultCode.UserNone)
        {
            m_state = State.StateMessageDisp;
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(295);
            param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(106);
            PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
            ((Common1ButtonPopupParam)param).CallbackBtn = () =>
            {
                PopupManager.Instance.Hide();
                m_state = State.StateNormal;
            };
        }
        else if (this.apiResult.result_code == Network.Api.ApiResultCode.FriendApprove)
        {
            m_state = State.StateMessageDisp;
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(135);
            PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
            ((Common1ButtonPopupParam)param).CallbackBtn = () =>
            {
                PopupManager.Instance.Hide();
                m_state = State.StateNormal;
            };
        }
        else if (this.apiResult.result_code == Network.Api.ApiResultCode.MyFriendLimitOver)
        {
            m_state = State.StateMessageDisp;
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(96);
            PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
            ((Common1ButtonPopupParam)param).CallbackBtn = () =>
            {
                PopupManager.Instance.Hide();
                m_state = State.StateNormal;
            };
        }
        else if (this.apiResult.result_code == Network.Api.ApiResultCode.OtherFriendLimitOver)
        {
            m_state = State.StateMessageDisp;
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(97);
            PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
            ((Common1ButtonPopupParam)param).CallbackBtn = () =>
            {
                PopupManager.Instance.Hide();
                m_state = State.StateNormal;
            };
        }
        else
        {
            // Every branch enters StateMessageDisp and shows a one-button popup whose OK hides it
            // and restores StateNormal.
            m_state = State.StateMessageDisp;
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(152);
            PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
            ((Common1ButtonPopupParam)param).CallbackBtn = () =>
            {
                PopupManager.Instance.Hide();
                m_state = State.StateNormal;
            };
        }
    }
}
