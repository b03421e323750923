/*
 * Fetches the information list from the server and lays out one page of it in an NGUI grid.
 * OnStartGetInfoList shows a communication popup, queues the request and raises IsRequesting. The
 * success callback splits the result into notice and event lists by type, and both callbacks hide
 * the popup and clear the flag that NoticeScene polls. RefreshView sorts the chosen list and fills
 * the grid, reusing existing children and hiding spare slots. Touching an item opens a web view
 * popup for that entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Network;
using Network.Api;
using Network.Api.DataModel;

public class NoticeView : MonoBehaviour {

	[SerializeField]
	GameObject[] m_ListItemPrefab = null;

	[SerializeField]
	UIScrollView m_ScrollView = null;

	[SerializeField]
	UIGrid m_Grid = null;

	public const int ITEM_LIST_NUM_MAX = 20;

	/// <summary>
	/// WebAPIの受信中かどうか
	/// </summary>
	public bool IsRequesting { get; private set; }

	/// <summary>
	/// お知らせ情報リストを取得する
	/// </summary>
	public List<Informations> NoticeInfoList { get; private set; }
	/// <summary>
	/// イベント情報リストを取得する
	/// </summary>
	public List<Informations> EventInfoList { get; private set; }

	public void RefreshView(NoticeScene.TabType type, int page)
	{
		List<Informations> listData = null;

		switch(type)
		{
			case NoticeScene.TabType.Notice:
			{
				listData = NoticeInfoList;
				break;
			}
			case NoticeScene.TabType.Event:
			{
				listData = EventInfoList;
				break;
			}
		}

		if(listData != null)
		{
			// Sorted on each refresh: highest priority first, then latest start time, then highest
			// id to break ties.
			var sortQuery = from info in listData
							orderby info.priority descending
							, info.effective_period_from descending
							, info.id descending
							select info;

			listData = new List<Informations>(sortQuery);

			int itemNum = m_Grid.transform.childCount;
			// Items left from this page on: with 45 items, page 3 gives 45 - 2 * 20 = 5, and page
			// 1 gives 45, later capped to 20.
			int itemNumRequest = listData.Count - (page - 1) * ITEM_LIST_NUM_MAX;
			// Taking the larger of the two counts makes leftover children from a longer page get
			// hidden; because itemNumMax never exceeds either count's maximum, itemObj is never
			// null below.
			int itemNumMax = itemNum >= itemNumRequest ? itemNum : itemNumRequest;
			if(itemNumMax > ITEM_LIST_NUM_MAX)
			{
				itemNumMax = ITEM_LIST_NUM_MAX;
			}
			for(int i = 0;i < itemNumMax;i++)
			{
				GameObject itemObj = null;
				if(i < itemNum)
				{
					itemObj = m_Grid.transform.GetChild(i).gameObject;
				}
				else if(i < itemNumRequest)
				{
					// New children are created only when the grid has too few, alternating between
					// the two prefabs by slot index.
					itemObj = NGUITools.AddChild(m_Grid.gameObject, m_ListItemPrefab[i % 2]);
				}

				if(itemNumRequest <= i)//空欄
				{
					itemObj.SetActive(false);
				}
				else
				{
					itemObj.SetActive(true);
					PartsRootNoticeItem listItem = itemObj.GetComponent<PartsRootNoticeItem>();
					//取得ID保持
					listItem.info = listData[i + (page - 1) * ITEM_LIST_NUM_MAX];
					listItem.Title = listData[i + (page - 1) * ITEM_LIST_NUM_MAX].title;
					listItem.Date = Utils.UnixTime2DateTime(listData[i + (page - 1) * ITEM_LIST_NUM_MAX].effective_period_from,true).ToString("yyyy/MM/dd HH:mm");
					listItem.CallBack = OnTouchDetail;
				}
			}

			m_Grid.Reposition();
			m_ScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// API受信開始
	/// </summary>
	public void OnStartGetInfoList()
	{
		CommunicationPopupParam param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
		PopupManager.Instance.Show<CommunicationPopup>(param, false);

		var apiReqInfoList = ApiFlowManager.Instance.CreateApi<ApiReqInfoList>();

		apiReqInfoList.OnSuccessCallbak = OnGetInfoListSuccessResult;
		apiReqInfoList.OnFailedCallbak = OnGetInfoListFailuerResult;

		ApiFlowManager.Instance.PushApi(apiReqInfoList, true);

		IsRequesting = true;
	}

	/// <summary>
	/// 詳細ボタンをおしたときの処理
	/// </summary>
	/// <param name="info"></param>
	public void OnTouchDetail(Informations info)
	{
		//WebView情報（リクエスト）
		WebViewPopupParam webViewParam = PopupManager.Instance.GetParam<WebViewPopupParam>();
		webViewParam.Type = WebViewPopupParam.AccessType.Info;
		webViewParam.ID = info.id;
		webViewParam.Title = info.title;
		webViewParam.Date = Utils.UnixTime2DateTime(info.effective_period_from,true).ToString("yyyy/MM/dd HH:mm");
		PopupManager.Instance.Show<WebViewPopup>(webViewParam, false);
	}

	#region NetworkEvent

	int OnGetInfoListSuccessResult(ApiReqBase apiReq)
	{
		ApiReqInfoList apiReqInfoList = apiReq as ApiReqInfoList;
		if(apiReqInfoList != null)
		{
			//既に格納されているリストを破棄
			if(NoticeInfoList != null)
			{
				NoticeInfoList.Clear();
				NoticeInfoList = null;
			}

			NoticeInfoList = new List<Informations>();

			if(EventInfoList != null)
			{
				EventInfoList.Clear();
				EventInfoList = null;
			}

			EventInfoList = new List<Informations>();

			if(apiReqInfoList.InfoList != null)
			{
				foreach (var info in apiReqInfoList.InfoList)
				{
					// Type 1 goes to notices and type 2 to events; any other type is dropped.
					switch(info.type)
					{
						case 1://お知らせ
						{
							NoticeInfoList.Add(info);
							break;
						}
						case 2://イベント
						{
							EventInfoList.Add(info);
							break;
						}
					}
				}
			}
		}

		PopupManager.Instance.Hide();
		IsRequesting = false;

		return 0;
	}

	/// <summary>
	/// Builds infoNum sample entries: ids 0 to infoNum - 1, type alternating 1 and 2, priority
	/// cycling 0 to 9, and start and end times converted to Unix seconds.
	/// </summary>
	List<Informations> CreateDummyInfoList(int infoNum)
	{
		var dummyInfoList = new List<Informations>();

		for(int i = 0;i < infoNum;i++)
		{
			Informations info = new Informations();
			info.id = i;
			info.type = i % 2 + 1;
			info.priority = i % 10;
			info.title = "お知らせ(id:" + info.id + ", prio:" + info.priority + ")";

			var time = new System.DateTime(1999, 7, 11, 0, i % 60, 0);
			var time2 = new System.DateTime(2015, 7, 11, 23, 59, 59);
			var unixStartTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

			info.effective_period_from = (int)(time.ToUniversalTime() - unixStartTime).TotalSeconds;
			info.effective_period_to = (int)(time2.ToUniversalTime() - unixStartTime).TotalSeconds;

			dummyInfoList.Add(info);
		}

		return dummyInfoList;
	}

	int OnGetInfoListFailuerResult(ApiReqBase apiReq)
	{
		// On failure the lists keep their previous contents, which are null before any success, so
		// RefreshView then draws nothing.
		PopupManager.Instance.Hide();

		IsRequesting = false;

		return 0;
	}
	#endregion
}
