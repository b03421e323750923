/*
 * Holds the fetched friend list, requests it with a sort id, rebuilds the list item objects from
 * it, and records the last held friend in CurrentData. The scene calls SetSortType, then
 * OnStartGetFriendList, waits while IsRequesting is true, then calls RefreshView. RefreshView
 * broadcasts MSG_Refresh so that child parts can read FriendCount and FriendMaxCount. The success
 * callback also resyncs every helper's friend status against the new list.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Api.DataModel;
using Network.Api;
using Data;


public class FriendListView : MonoBehaviour
{
	public enum eSort
	{
		Entry = 0,
		Level,
		Power,
		Element,
		Rarity,
		Login,
	}

	[SerializeField]
	private GameObject objNyankoIconPrefab;
	
	[SerializeField]
	protected GameObject objListItemPref;
	
	[SerializeField]
	protected UIScrollView uiScrollView;

	[SerializeField]
	protected UIGrid uiGrid;

	[SerializeField]
	protected GameObject objList;

	public eSort Sort { get; private set; }
	public System.Action CallbackDetail { get; set; }
	public bool IsRequesting { get; private set; }
	/// <summary>
	/// Returns 0 before any list has been fetched.
	/// </summary>
	public int FriendCount { get { return (FriendList != null) ? FriendList.Count : 0; } }
	/// <summary>
	/// Looks up the master row indexed directly by the player's level value.
	/// </summary>
	public int FriendMaxCount { get { return SingletonBase<MasterData>.Instance.UserLvDatas[SingletonBase<UserData>.Instance.UserParam.level].friends; } }
	/// <summary>
	/// Set by OnTouchDetail and not cleared on reload, so it can still refer to an entry from an
	/// earlier list.
	/// </summary>
	public Friend CurrentData { get; private set; }
	public List<Friend> FriendList { get; private set; }

	private void Awake()
	{
		IsRequesting = false;
	}

	/// <summary>
	/// 方法選択
	/// 
	/// </summary>
	/// <param name="sortType">Sort type.</param>
	public void SetSortType(eSort sortType)
	{
		Sort = sortType;
	}


	public void OnStartGetFriendList()
	{
		// 接続中ポップアップ表示
		CommunicationPopupParam communicationPopupParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
		PopupManager.Instance.Show<CommunicationPopup>(communicationPopupParam); 

		// フレンド一覧取得
		ApiReqFriendList api = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqFriendList>();

		// Sort ids run 1 to 6 in enum order, from Entry as 1 to Login as 6. An unmatched value
		// falls back to 1.
		int sortId = 1;
		switch(Sort)
		{
			case eSort.Entry:		sortId = 1;		break;
			case eSort.Level:		sortId = 2;		break;
			case eSort.Power:		sortId = 3;		break;
			case eSort.Element:		sortId = 4;		break;
			case eSort.Rarity:		sortId = 5;		break;
			case eSort.Login:		sortId = 6;		break;
		}
		api.SortId = sortId;

		api.OnSuccessCallbak = OnGetFriendListSuccessResult;
		api.OnFailedCallbak = OnGetFriendListFailuerResult;

		SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(api, true);
		// Cleared again by either callback; the scene polls it to know when to redraw.
		IsRequesting = true;
	}


	/// <summary>
	/// 表示を更新
	/// 
	/// </summary>
	public void RefreshView()
	{	
		// 全削除
		if (FriendList != null)
		{
			// Destroy is deferred to the end of the frame, so the children stay in place and the
			// indexes stay valid during this loop. SetActive(false) hides them at once.
			for(int i = 0; i < objList.transform.childCount; i++)
			{
				objList.transform.GetChild(i).gameObject.SetActive(false);
				Destroy(objList.transform.GetChild(i).gameObject);
			}

			// 再作成
			for(int index = 0; index < FriendList.Count; ++ index)
			{
				GameObject obj = NGUITools.AddChild(objList.gameObject, objListItemPref);
				UIUtil.SetLayer(objList.gameObject.layer, obj.transform);
				obj.GetComponent<UIDragScrollView>().scrollView = uiScrollView;
				// D2 pads to two digits, for example ListItem_03; indexes of 100 or more get three
				// digits.
				obj.name = "ListItem_" + index.ToString("D2");
				obj.SetActive(true);

				RefreshListItem(obj, FriendList[index]);
			}

			// Layout and scroll position are reset once all the new items have been added.
			uiGrid.Reposition();
			uiScrollView.ResetPosition();
		}

		transform.BroadcastMessage("MSG_Refresh", SendMessageOptions.DontRequireReceiver);
	}
	
	private void RefreshListItem(GameObject objListItem, Friend friendData)
	{
		// リストアイテム
		PartsRootFriendListItemTemp itemTemp = objListItem.GetComponent<PartsRootFriendListItemTemp>();
		itemTemp.Setup(PartsRootFriendListItemTemp.eMode.List, friendData, false);
		itemTemp.HoldAction = OnTouchDetail;

		// うゃんこアイコン（このリストで複数出てくるので1：1で生成）
		GameObject nyankoIcon = GameObject.Instantiate(objNyankoIconPrefab) as GameObject;
		itemTemp.SetNyankoIconObject(nyankoIcon);

		// うゃんこアイコン
		PartsRootNyankoIcon0 nyanko = nyankoIcon.GetComponent<PartsRootNyankoIcon0>();
		if (friendData != null)
		{
			nyanko.NyankoData = friendData.main_character;
		}
	}

	/// <summary>
	/// 詳細ボタンが押された
	/// 
	/// </summary>
	public void OnTouchDetail(PartsRootFriendListItemTemp list)
	{
		// Matches by reference, not by display_id. If no entry matches, CurrentData keeps its old
		// value but the callback still fires.
		foreach (var friend in FriendList)
		{
			if (list.FriendData == friend)
			{
				CurrentData = friend;
				break;
			}
		}
			
		if(CallbackDetail != null) CallbackDetail();
	}

	/// <summary>
	/// フレンド一覧取得成功イベントリスナー
	/// 
	/// </summary>
	/// <param name="apiReq">API リクエスト.</param>
	private int OnGetFriendListSuccessResult(ApiReqBase apiReq)
	{
		ApiReqFriendList req = apiReq as ApiReqFriendList;
		if (req != null)
		{
			if (FriendList != null)
			{
				FriendList.Clear();
				FriendList = null;
			}
			// A fresh list is filled with the response entries, replacing the previous list.
			FriendList = new List<Friend>();
			foreach (var friend in req.FriendList)
			{
				FriendList.Add(friend);
			}

			// ここで助っ人の状態をすべてチェックしてフレンドリストと突き合わせる
			List<HelperFriend> helperList = SingletonBase<UserData>.Instance.Helper.dataList;
			for(int i = 0; i < helperList.Count; i++)
			{
				// Each helper is reset to None, then marked Friend if that player is
				// currently a friend.
				helperList[i].status = (int)HelperFriend.eStatus.None;

				foreach(Friend friend in FriendList)
				{
					if(helperList[i].display_id == friend.display_id)
					{
						helperList[i].status = (int)HelperFriend.eStatus.Friend;
						break;
					}
				}
			}
		}

		// 接続中ポップアップ非表示
		PopupManager.Instance.Hide();
		IsRequesting = false;
		return (int)ApiResultCode.Ok;
	}

	/// <summary>
	/// フレンド一覧取得失敗イベントリスナー
	/// 
	/// </summary>
	/// <param name="apiReq">API リクエスト.</param>
	private int OnGetFriendListFailuerResult(ApiReqBase apiReq)
	{
		// 接続中ポップアップ非表示
		PopupManager.Instance.Hide();
		// FriendList is left as it was, so RefreshView redraws the old list.
		IsRequesting = false;
		return (int)ApiResultCode.Ok;
	}
}
