/*
 * Fills an NGUI grid with help entries fetched from the server, and opens a web-view popup for the
 * entry the player picks. OnStartGetHelpList shows a communication popup and queues the list
 * request. Either result callback hides the popup and clears IsRequesting, and a success also
 * replaces HelpList. RefreshView then matches the grid children to HelpList, so it belongs after
 * IsRequesting turns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;
using Network.Api;
using Network.Api.DataModel;

/// <summary>
/// ヘルプビュー.
/// </summary>
public class HelpView : MonoBehaviour
{
  /// <summary>リストアイテムプレハブ.</summary>
  [SerializeField]
  private GameObject[] m_ListItemPrefab = null;

  /// <summary>スクロールビュー.</summary>
  [SerializeField]
  private UIScrollView m_ScrollView = null;

  /// <summary>グリッド.</summary>
  [SerializeField]
  private UIGrid m_Grid = null;

  /// <summary>
  /// Null until the first successful response, so RefreshView does nothing before then. A success
  /// whose response has no list leaves this as an empty list.
  /// </summary>
  public List<Helps> HelpList { get; private set; }

  /// <summary>
  /// True from the moment the request is queued until either result callback runs.
  /// </summary>
  public bool IsRequesting { get; private set; }

  /// <summary>
  /// ビュー情報を更新.
  /// </summary>
  public void RefreshView()
  {
    if (null != HelpList)
    {
      int currentItemListCount = m_Grid.transform.childCount;
      int newItemListCount = HelpList.Count;

      // Loops over the larger of the two counts, so existing children are reused or hidden and
      // only missing ones are created. For example, 5 children and 3 helps hide indices 3 and 4,
      // while 2 children and 4 helps create indices 2 and 3.
      int itemCount = (currentItemListCount < newItemListCount) ? newItemListCount : currentItemListCount;
      for (int i = 0; i < itemCount; ++i)
      {
        GameObject targetGameObject = null;

        // New children alternate between the first and second prefab by index parity, so the
        // prefab array needs two entries once more than one item is created. Reused children keep
        // whatever prefab they were built from.
        if (i < currentItemListCount)
        {
          targetGameObject = m_Grid.transform.GetChild(i).gameObject;
        }
        else if (i < newItemListCount)
        {
          //作成.
          targetGameObject = NGUITools.AddChild(m_Grid.gameObject, m_ListItemPrefab[i % 2]);
        }

        if (newItemListCount <= i)
        {
          //必要数以上は非表示.
          targetGameObject.SetActive(false);
        }
        else
        {
          targetGameObject.SetActive(true);
          //リストの更新.
          PartsRootHelpItem scrItem = targetGameObject.GetComponent<PartsRootHelpItem>();
          scrItem.help = HelpList[i];
          scrItem.Title = HelpList[i].title;
          scrItem.CallBack = OnTouchDetail;
        }
      }

      // Lays the grid out again after children were added or toggled, then resets the scroll view
      // to match the new content.
      m_Grid.Reposition();
      m_ScrollView.ResetPosition();
    }
  }

  /// <summary>
  /// ヘルプ取得開始.
  /// </summary>
  public void OnStartGetHelpList()
  {
    CommunicationPopupParam param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
    PopupManager.Instance.Show<CommunicationPopup>(param, false);
    ApiReqHelpList request = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqHelpList>();
    request.OnSuccessCallbak = OnGetHelpListSuccessResult;
    request.OnFailedCallbak = OnGetHelpListFailuerResult;
    SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(request, true);
    IsRequesting = true;
  }

  /// <summary>
  /// 詳細ボタン押下時.
  /// </summary>
  /// <param name="help"></param>
  public void OnTouchDetail(Network.Api.DataModel.Helps help)
  {
    WebViewPopupParam param = PopupManager.Instance.GetParam<WebViewPopupParam>();
    param.Type=WebViewPopupParam.AccessType.Help;
    param.ID = help.id;
    param.Title = help.title;
    PopupManager.Instance.Show<WebViewPopup>(param, false);
  }

  private int OnGetHelpListSuccessResult(ApiReqBase apiReq)
  {
    ApiReqHelpList request = apiReq as ApiReqHelpList;

    if (null != request)
    {
      if (null != HelpList)
      {
        HelpList.Clear();
        HelpList = null;
      }

      HelpList = new List<Helps>();
      if (null != request.HelpList)
      {
        foreach (Helps data in request.HelpList)
        {
          HelpList.Add(data);
        }
      }
    }
    PopupManager.Instance.Hide();
    IsRequesting = false;

    return 0;
  }

  private int OnGetHelpListFailuerResult(ApiReqBase apiReq)
  {
    PopupManager.Instance.Hide();
    IsRequesting = false;
    return 0;
  }

}
