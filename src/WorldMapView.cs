/*
 * Builds the castle markers on the world map and animates scrolling to a castle. Initialize adds
 * one CastleInfoItem per territory id under m_objSiroList, sets its id and runs its setup, then
 * places it at the castle's map position. Touches on markers are routed through OnTouchCastle to
 * the external callback. TargetScrollFromTo turns map coordinates into 0–1 drag amounts and tweens
 * them with an iTween named "TargetScroll", which OnDestroy stops.
 */
using System;
using UnityEngine;
using Data;
using Network.Api.DataModel;

public class WorldMapView : MonoBehaviour
{
    public Action<int> CallbackOnTouchCastle
    {
        set { m_callbackOnTouchCastle = value; }
    }

    [SerializeField]
    private GameObject m_prefSiroInfo = null;		//!< 城情報
    [SerializeField]
    private UIScrollView m_uiScrollView = null;		//!< スクロールビュー
    [SerializeField]
    private GameObject m_objSiroList = null;		//!< 城アイテムリスト

    private Action<int> m_callbackOnTouchCastle = null;

    private void OnDestroy()
    {
        iTween.StopByName(gameObject, "TargetScroll");
    }

    public void Initialize()
    {
        ExpandSiroInfo();
    }

    public void Destroy()
    {
        m_callbackOnTouchCastle = null;
    }

    /// <summary>
    /// 指定した城へスクロール
    /// </summary>
    /// <param name="castleId"> 城ID </param>
    /// <param name="time">     スクロールにかかる時間 </param>
    public void TargetScrollFromTo(int castleId, float time)
    {
        WorldMapCastleData data = WorldMapCastleDataList.Instance.GetCastleById(castleId);
        // The start point is the map centre: 1024/2048 and 812/1624 are both 0.5, so the tween
        // always starts from a drag amount of (0.5, 0.5).
        TargetScrollFromTo(new Vector3(1024f, 812f), data.Pos, time);
    }

    /// <summary>
    /// 指定位置にスクロール
    /// </summary>
    /// <param name="from"> 現在位置 </param>
    /// <param name="to">   目標位置 </param>
    /// <param name="time"> スクロールにかかる時間 </param>
    public void TargetScrollFromTo(Vector3 from, Vector3 to, float time)
    {
        // from is scaled by the full map size, made absolute, clamped to 0–1 and inverted, so 0 on
        // the map becomes a drag amount of 1.
        from.x = from.x / (float)(2048);
        from.y = from.y / (float)(1624);
        from.x = Mathf.Abs(from.x);
        from.y = Mathf.Abs(from.y);

        from.x = 1.0f - Mathf.Clamp(from.x, 0.0f, 1.0f);
        from.y = 1.0f - Mathf.Clamp(from.y, 0.0f, 1.0f);

        // ビューの半分を余計に引いておく
        const float OffsetX = 784f;
        const float OffsetY = -385f;

        // to has the offsets removed and is divided by the scrollable span. For example, x=784
        // gives 0, which inverts to 1, and x=2352 gives 1, which inverts to 0. Values outside the
        // span clamp to the nearest edge.
        to.x = (to.x - OffsetX) / 1568f;
        to.y = (to.y - OffsetY) / 770f;

        to.x = Mathf.Abs(to.x);
        to.y = Mathf.Abs(to.y);

        to.x = 1.0f - Mathf.Clamp(to.x, 0.0f, 1.0f);
        to.y = 1.0f - Mathf.Clamp(to.y, 0.0f, 1.0f);

        // Stopping any running tween first keeps only one scroll active. Each step passes the
        // interpolated Vector3 to UpdateTargetScroll.
        iTween.StopByName(gameObject, "TargetScroll");
        iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", time,
            "onupdate", "UpdateTargetScroll", "oncomplete", "FinishedTargetScroll", "name", "TargetScroll"));
    }

    /// <summary>
    /// 城情報生成
    /// </summary>
    private void ExpandSiroInfo()
    {
        foreach (int castleId in MasterData.Instance.TerritoriesDatas.Keys)
        {
            // Creates one marker for each key in the territory master table, in the dictionary's
            // enumeration order.
            RefreshCastleInfo(NGUITools.AddChild(m_objSiroList, m_prefSiroInfo), WorldMapCastleDataList.Instance.GetCastleById(castleId));
        }
    }

    private void RefreshCastleInfo(GameObject item, WorldMapCastleData data)
    {
        CastleInfoItem castleItem = item.GetComponent<CastleInfoItem>();

        // Id is set before OnSetupInfo because the setup reads m_id.
        castleItem.Id = data.ID;
        castleItem.OnSetupInfo();
        item.transform.localPosition = new Vector3(data.Pos.x, data.Pos.y);

        castleItem.callback = OnTouchCastle;
    }

    private void OnTouchCastle(int id)
    {
        if (m_callbackOnTouchCastle != null)
        {
            m_callbackOnTouchCastle(id);
        }
    }

    private void UpdateTargetScroll(Vector3 value)
    {
        // Passing false means the scroll bars are not updated on each step.
        m_uiScrollView.SetDragAmount(value.x, value.y, false);
    }

    private void FinishedTargetScroll()
    {
    }
}
