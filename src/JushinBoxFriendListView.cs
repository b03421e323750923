/*
 * Loads the friend list and the pending friend requests, and shows the requests as scrollable list
 * items whose buttons report the chosen request to the owner through callbacks. OnStartGetList
 * shows a communication popup and queues two API requests. Update then calls requestUpdater each
 * frame; it sends one request and clears itself until that request's success callback sets it
 * again, so the requests go out one after another. When the queue is empty the popup is hidden and
 * the requesting state ends. RefreshView rebuilds the items from FriendRequestList and broadcasts
 * MSG_Refresh so the count and empty-message parts update.
 */
using System;
using System.Collections.Generic;
using Network;
using Network.Api.DataModel;
using Network.Api.Response;
using UnityEngine;


public class JushinBoxFriendListView : MonoBehaviour
{
    #region Inspector members
    [SerializeField]
    GameObject objNyankoIconPrefab;
    [SerializeField]
    GameObject objListItemPref;
    [SerializeField]
    UIScrollView uiScrollView;
    [SerializeField]
    UIGrid uiGrid;
    [SerializeField]
    GameObject objList;
    #endregion

    #region Private members
    /// <summary>
    /// Pending requests in send order; null when no load is in progress.
    /// </summary>
    List<ApiReqBase> apiRequestList;
    /// <summary>
    /// Per-frame step run by Update; null while waiting for a response or when idle.
    /// </summary>
    Action requestUpdater;
    #endregion

    #region Actions
    public Action CallbackApprove { get; set; }
    public Action CallbackRefuse { get; set; }
    public Action CallbackDetail { get; set; }
    #endregion

    #region State
    public bool IsRequesting { get; private set; }
    /// <summary>
    /// Set by the touch handlers to the request that was tapped, for the callbacks to read.
    /// </summary>
    public Friend CurrentData { get; private set; }
    public List<Friend> FriendList { get; private set; }
    public List<Network.Api.DataModel.FriendRequest> FriendRequestList { get; private set; }
    public int FriendCount { get { return FriendList == null ? 0 : FriendList.Count; } }
    /// <summary>
    /// Reads the friends limit from the level-table entry for the user's current level, fetched
    /// afresh on every read.
    /// </summary>
    public int FriendMaxCount { get { return SingletonBase<Data.MasterData>.Instance.UserLvDatas[SingletonBase<Data.UserData>.Instance.UserParam.level].friends; } }
    #endregion

    #region Public properties
    #endregion

    #region Public methods
    #endregion

    #region MonoBehaviour
    void Update()
    {
        if (this.requestUpdater != null)
        {
            this.requestUpdater();
        }
    }
    #endregion

    #region Network updater
    private void UpdateStartNetworkApi()
    {
        // An empty queue means the last sent request succeeded, so the communication popup is
        // hidden and the loading state is reset.
        if (this.apiRequestList.Count == 0)
        {
			PopupManager.Instance.Hide();

            this.apiRequestList.Clear();
            this.apiRequestList = null;
            this.IsRequesting = false;
            this.requestUpdater = null;
        }
        else
        {
            // Sends the head of the queue and removes it. The updater is then cleared so nothing
            // more is sent until a success callback reinstates it.
            var nextApi = this.apiRequestList[0];
            SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(nextApi, true);
            this.apiRequestList.Remove(nextApi);

            this.requestUpdater = null;
        }
    }
    #endregion

    #region Base methods
    public void OnStartGetList()
    {
        // 通信中ポップアップ
        var param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
        PopupManager.Instance.ShowPut<CommunicationPopup>(param);

        this.apiRequestList = new List<ApiReqBase>();
        var apiRequest_FriendList = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqFriendList>();
        apiRequest_FriendList.SortId = 1;
        apiRequest_FriendList.OnSuccessCallbak = this.OnGetFriendListSuccessResult;
        apiRequest_FriendList.OnFailedCallbak = this.OnGetFriendListFailuerResult;

        this.apiRequestList.Add(apiRequest_FriendList);

        var apiRequest_FriendRequestList = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqFriendRequestList>();
        apiRequest_FriendRequestList.SortId = 1;
        apiRequest_FriendRequestList.InputFlag = 2;
        apiRequest_FriendRequestList.OnSuccessCallbak = this.OnGetFriendRequestListSuccessResult;
        apiRequest_FriendRequestList.OnFailedCallbak = this.OnGetFriendRequestListFailuerResult;

        this.apiRequestList.Add(apiRequest_FriendRequestList);

        this.IsRequesting = true;
        // Installing the updater starts sending on the next Update.
        this.requestUpdater = this.UpdateStartNetworkApi;
    }
    public void RefreshView()
    {
        if (this.FriendRequestList != null)
        {
            // リストアイテムをリフレッシュ
            for (int i = 0; i < this.objList.transform.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount and the indexes stay
                // valid through this loop, while deactivating hides the old items right away.
                this.objList.transform.GetChild(i).gameObject.SetActive(false);
                GameObject.Destroy(this.objList.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < this.FriendRequestList.Count; i++)
            {
                // Each item is added under objList on the same layer and linked to the scroll
                // view, so dragging an item scrolls the list.
                var objListItem = NGUITools.AddChild(this.objList.gameObject, this.objListItemPref);
                UIUtil.SetLayer(this.objList.gameObject.layer, objListItem.transform);

                // ドラッグスクロールビューをセット
                objListItem.GetComponent<UIDragScrollView>().scrollView = this.uiScrollView;
                // Names are zero-padded to two digits, so index 3 becomes ListItem_03.
                objListItem.name = "ListItem_" + i.ToString("D2");
                objListItem.SetActive(true);

                this.RefreshListItem(objListItem, this.FriendRequestList[i]);
            }

            // Gridを再配置し
            this.uiGrid.Reposition();

            // ScrollViewをリセット
            this.uiScrollView.ResetPosition();
        }

        // The broadcast runs even when FriendRequestList is null, so the count parts refresh
        // either way.
        this.transform.BroadcastMessage("MSG_Refresh", SendMessageOptions.DontRequireReceiver);
    }

    void RefreshListItem(GameObject objListItem, Network.Api.DataModel.FriendRequest friendData)
    {
        // スクリプトを取得し、リスナーを設定しイベントアクションをセット
        var list = objListItem.GetComponent<PartsRootFriendListItemTemp>();
        // Both branches set the same handlers. The only difference is the last Setup argument,
        // which is true only when input_flag and first_time_flag are both 1.
        if (friendData.input_flag == 1 && friendData.first_time_flag == 1)
        {   // 既読済みで未対応
            list.Setup(PartsRootFriendListItemTemp.eMode.InBox, friendData, true);
            list.HoldAction = this.OnTouchDetail;
            list.OnTapApprove = this.OnTouchApprove;
            list.OnTapReject = this.OnTouchRefuse;
        }
        else
        {
            list.Setup(PartsRootFriendListItemTemp.eMode.InBox, friendData, false);
            list.HoldAction = this.OnTouchDetail;
            list.OnTapApprove = this.OnTouchApprove;
            list.OnTapReject = this.OnTouchRefuse;
        }

        // アイコン生成
        var nyankoIcon = (GameObject)Instantiate(this.objNyankoIconPrefab);
        list.SetNyankoIconObject(nyankoIcon);

        var icon = nyankoIcon.GetComponent<PartsRootNyankoIcon0>();
        if (friendData != null)
            icon.NyankoData = friendData.main_character;   // ニャンコの情報をセット
    }
    #endregion

    #region UI events
    public void OnTouchApprove(PartsRootFriendListItemTemp list)
    {
        // 該当ユーザを探しユーザダイアログを表示する
        foreach (var data in this.FriendRequestList)
        {
            // Matches by ==. With no match, CurrentData keeps its previous value and the callback
            // still runs.
            if (list.FriendData == data)
            {
                this.CurrentData = data;
                break;
            }
        }

        if (this.CallbackApprove != null)
        {
            this.CallbackApprove();
        }
    }
    public void OnTouchRefuse(PartsRootFriendListItemTemp list)
    {
        // 該当ユーザを探しユーザ詳細ダイアログを表示する
        foreach (var data in this.FriendRequestList)
        {
            if (list.FriendData == data)
            {
                this.CurrentData = data;
                break;
            }
        }

        if (this.CallbackRefuse != null)
        {
            this.CallbackRefuse();
        }
    }
    public void OnTouchDetail(PartsRootFriendListItemTemp list)
    {
        // 該当ユーザを探しユーザダイアログを表示する
        foreach (var data in this.FriendRequestList)
        {
            if (list.FriendData == data)
            {
                this.CurrentData = data;
                break;
            }
        }

        if (this.CallbackDetail != null)
        {
            this.CallbackDetail();
        }
    }
    #endregion

    #region Network events
    private int OnGetFriendListSuccessResult(ApiReqBase apiReq)
    {
        var result = apiReq.ResultData.response_parameter as FriendLlistResponse;        // フレンドリスト
        if (result != null)
        {
            // The old list is emptied and replaced by a fresh one filled from the response. A
            // response of another type leaves the previous list in place.
            if (this.FriendList != null)
            {
                this.FriendList.Clear();
                this.FriendList = null;
            }
            this.FriendList = new List<Friend>();
            foreach (var data in result.friend)
            {
                this.FriendList.Add(data);
            }
        }

        // Restarting the updater lets the next queued request go out, or ends the load if none
        // remain.
        this.requestUpdater = this.UpdateStartNetworkApi;

        return 0;
    }
    private int OnGetFriendListFailuerResult(ApiReqBase apiReq)
    {
        return 0;
    }

    private int OnGetFriendRequestListSuccessResult(ApiReqBase apiReq)
    {
        var result = apiReq.ResultData.response_parameter as FriendRequestListResponse;  // フレンドリクエストリスト
        if (result != null)
        {
            if (this.FriendRequestList != null)
            {
                this.FriendRequestList.Clear();
                this.FriendRequestList = null;
            }
            this.FriendRequestList = new List<Network.Api.DataModel.FriendRequest>();
            foreach (var data in result.user)
            {
                this.FriendRequestList.Add(data);
            }
        }

		// Same hand-off as in the friend-list success handler.
		this.requestUpdater = this.UpdateStartNetworkApi;

        return 0;
    }
    private int OnGetFriendRequestListFailuerResult(ApiReqBase apiReq)
    {
        return 0;
    }
    #endregion
}
