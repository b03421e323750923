/*
 * Loads the player's present box from the server and builds a scrollable list from it.
 * OnStartGetPresentList shows a communication popup, queues the list request through
 * ApiFlowManager and disables the take button collider. The success handler hides the popup,
 * replaces PresentList, records the lowest and highest sequence ids, and re-enables the collider
 * when the list has entries. The handlers do not redraw; RefreshView must be called afterwards to
 * rebuild one item per present and broadcast MSG_Refresh to child parts. Each item's touch reports
 * back through OnTouchTake, which stores CurrentData before calling CallbackTake.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Api.DataModel;
using Network.Api.Response;

public class JushinBoxPresentListView : MonoBehaviour
{
	// アイテムアイコン.プレハブ.
	[SerializeField]
	protected GameObject objItemIconPref;
	// にゃんこアイコン.プレハブ.
	[SerializeField]
	protected GameObject objNyankoIconPref;
	// 鳥アイコン.プレハブ.
	[SerializeField]
	protected GameObject objToriIconPref;
	// 装備アイコン.プレハブ.
	[SerializeField]
	protected GameObject objSoubiIconPref;
	// アイテム一覧項目.プレハブ.
	[SerializeField]
	protected GameObject objListItemPref;
	// UIのスクロール.
	[SerializeField]
	protected UIScrollView uiScrollView;
	// UIのグリッド.
	[SerializeField]
	protected UIGrid uiGrid;
	// 一覧のオブジェクト.
	[SerializeField]
	protected GameObject objList;
	
	// ボタンコライダー(報酬受け取り中は総戦力表示もしたいので、コライダーのみのスイッチで切り替える方針)
	[SerializeField]
	private BoxCollider objButtonColl;
	
	// 受け取り通信中かどうか.
	bool m_IsRequesting = false;
	/// <summary>
	/// True from OnStartGetPresentList until either result handler runs; the outcome of the load is
	/// known once it turns false.
	/// </summary>
	public bool IsRequesting { get { return m_IsRequesting; } private set { m_IsRequesting = value; } }
	
	// 決定コールバック.
	public System.Action CallbackTake { get; set; }
	// 全て受け取るコールバック.
	public System.Action CallbackTakeAll { get; set; }
	
	// 最後に取得した情報.
	public Network.Api.DataModel.Present CurrentData { get; private set; }
	
	// 付き人BOX内容.
	public List<Present> PresentList { get; private set; }
	
	// 表示中付き人BOXのSequance範囲
	public int SequanceIDMin { get; private set;}
	/// <summary>
	/// Lowest and highest present_sequence_id of the last loaded list; with an empty list they stay
	/// int.MaxValue and int.MinValue.
	/// </summary>
	public int SequanceIDMax { get; private set;}
	
	/// <summary>
	/// 起動時処理.
	/// </summary>
	void Awake()
	{
		IsRequesting = false;
	}

	/// <summary>
	/// 付き人BOX一覧の取得開始
	/// </summary>
	public void OnStartGetPresentList()
	{
		{
			CommunicationPopupParam param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
			PopupManager.Instance.ShowPut<CommunicationPopup>(param);
		}

		// 付き人BOX一覧を取得.
		{
			// Success and failure are delivered to the two handlers below; IsRequesting is set
			// only after the push.
			ApiReqPresentList api = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqPresentList>();
			api.OnSuccessCallbak = OnGetPresentListSuccessResult;
			api.OnFailedCallbak = OnGetPresentListFailuerResult;
			SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(api, true);
		}
		
		IsRequesting = true;
	
		if(objButtonColl != null)
		{
			// The collider is re-enabled only by a successful load that returns at least one
			// present; a failure leaves it disabled.
			objButtonColl.enabled = false;
		}
	}

	/// <summary>
	/// 表示情報をリフレッシュする.
	/// </summary>
	public void RefreshView()
	{
		// A null list means nothing has loaded yet; existing items are kept, but child parts are
		// still refreshed.
		if(PresentList != null)
		{
			// 一覧アイテム.
			for(int i = 0; i < objList.transform.childCount; i++)
			{
				// Destroy takes effect only at the end of the frame, so children are hidden at
				// once and the loop index stays valid while they remain attached.
				objList.transform.GetChild(i).gameObject.SetActive(false);					// インスタンスごと破棄.
				GameObject.Destroy(objList.transform.GetChild(i).gameObject);
			}
			for(int i = 0; i < PresentList.Count; i++)
			{
				GameObject obj = NGUITools.AddChild(objList.gameObject, objListItemPref);
				UIUtil.SetLayer(objList.gameObject.layer, obj.transform);
				obj.GetComponent<UIDragScrollView>().scrollView = this.uiScrollView;
				// Names are zero padded, e.g. index 3 becomes ListItem_03.
				obj.name = "ListItem_" + i.ToString("D2");
				obj.SetActive(true);
				
				RefreshListItem(obj, PresentList[i]);
			}

			// Lay out the new children and scroll back to the start after the rebuild.
			uiGrid.Reposition();
			uiScrollView.ResetPosition();
		}

		// Sent to this object and every descendant; DontRequireReceiver lets objects without an
		// MSG_Refresh handler be skipped.
		this.transform.BroadcastMessage("MSG_Refresh", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 項目単体のアイコン等生成.
	/// </summary>
	/// <param name="objListItem"></param>
	/// <param name="presentData"></param>
	private void RefreshListItem(GameObject objListItem, Present presentData)
	{
		PartsRootJushinPresentListItem partsRootListItem = objListItem.GetComponent<PartsRootJushinPresentListItem>();
		// Setup decides PresentType, which selects the icon prefab below; an unrecognized type
		// gets no icon.
		partsRootListItem.Setup(presentData);

		switch(partsRootListItem.PresentType)
		{
			case PartsRootJushinPresentListItem.ePresentType.Item:		// アイテムアイコン.
				partsRootListItem.SetItemIconObject(Instantiate(objItemIconPref) as GameObject);
				break;
			
			case PartsRootJushinPresentListItem.ePresentType.Nyanko:	// ネコアイコン.
				partsRootListItem.SetNyankoIconObject(Instantiate(objNyankoIconPref) as GameObject);
				break;
			
			case PartsRootJushinPresentListItem.ePresentType.Tori:		// トリアイコン.
				partsRootListItem.SetToriIconObject(Instantiate(objToriIconPref) as GameObject);
				break;
			
			case PartsRootJushinPresentListItem.ePresentType.Soubi:		// 装備アイコン.
				partsRootListItem.SetSoubiIconObject(Instantiate(objSoubiIconPref) as GameObject);
				break;
		}
		
		// 受け取るコールバック登録.
		partsRootListItem.CallbackTouchTake = OnTouchTake;
	}

	public void OnTouchTake(Present presentData)
	{
		// CurrentData is set before the callback so the callback can read the chosen present.
		this.CurrentData = presentData;			// 選択した情報を適用.
		if(this.CallbackTake != null)
		{
			this.CallbackTake();
		}
	}
	public void OnTouchTakeAll()
	{
		if(this.CallbackTakeAll != null)
		{
			this.CallbackTakeAll();
		}
	}

	/// <summary>
	/// 付き人BOX一覧取得成功.
	/// </summary>
	/// <param name="apiReq"></param>
	/// <returns></returns>
	int OnGetPresentListSuccessResult(ApiReqBase apiReq)
	{
		PopupManager.Instance.Hide();
		
		// If the response is not a ShopPresentListResponse, the previous PresentList and sequence
		// range are kept.
		ShopPresentListResponse resParam = apiReq.ResultData.response_parameter as ShopPresentListResponse;
		if(resParam != null)
		{
			// 一度クリア.
			if(this.PresentList != null)
			{
				this.PresentList.Clear();
				this.PresentList = null;
			}

			// Seed values so the first present sets both bounds; e.g. ids 5, 9 and 7 give Min 5
			// and Max 9.
			this.SequanceIDMin = int.MaxValue;
			this.SequanceIDMax = int.MinValue;

			// 取得付き人BOXデータ保存.
			this.PresentList = new List<Network.Api.DataModel.Present>();
			foreach(Network.Api.DataModel.Present present in resParam.present)
			{
				// Sequance範囲
				if(present.present_sequence_id < this.SequanceIDMin)
				{
					this.SequanceIDMin = present.present_sequence_id;
				}
				if(this.SequanceIDMax < present.present_sequence_id)
				{
					this.SequanceIDMax = present.present_sequence_id;
				}
				
				this.PresentList.Add(present);
			}
		}
		
		IsRequesting = false;
		// The collider stays off for an empty box.
		if(objButtonColl != null && PresentList != null && PresentList.Count > 0)
		{
			objButtonColl.enabled = true;
		}
		
		return 0;
	}

	/// <summary>
	/// 付き人BOX(ギフトBOX)一覧取得失敗.
	/// </summary>
	/// <param name="apiReq"></param>
	/// <returns></returns>
	int OnGetPresentListFailuerResult(ApiReqBase apiReq)
	{
		// Failure only clears the request flag; the list and the collider are left as they were.
		IsRequesting = false;
		
		return 0;
	}
}
