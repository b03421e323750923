/*
 * Popup for choosing one equipment from a list. The param supplies a box ID and close/equip
 * callbacks, which Setup copies into a private Param created in OnStart, so OnStart must run
 * first. The selection is held in m_currentSelect. A touched item or a list update clears the old
 * highlight and highlights the new item. The decide button passes the selected item's sequence id
 * to CallbackEquip.
 */
using System;

using Network.Api.DataModel;

/// <summary>
/// ポップアップのパラメータです。
/// </summary>
public class SoubiChangePopupParam : PopupParamBase
{
    /// <summary>
    /// 装備箱ID
    /// </summary>
    public int BoxID { get; set; }

    /// <summary>
    /// ポップアップが閉じた時のコールバック
    /// </summary>
    public Action CallbackClose { get; set; }

    /// <summary>
    /// 装備した時のコールバック
    /// </summary>
    public Action<int> CallbackEquip { get; set; }


    /// <summary>
    /// 情報を初期化します。
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        // int.MinValue marks the box ID as unset.
        this.BoxID = int.MinValue;
        this.CallbackClose = null;
        this.CallbackEquip = null;
    }
}

/// <summary>
/// 装備選択を管理するクラスです。
/// </summary>
public class SoubiChangePopup : PopupBase
{
    /// <summary>
    /// 現在のパラメータを取得または設定します
    /// </summary>
    private SoubiChangePopupParam Param { get; set; }

    /// <summary>
    /// 最後に選択された装備リストのアイテムを保持します。
    /// </summary>
    private SoubiChangeListItem m_currentSelect = null;

    protected override void OnStart()
    {
        this.Initialize();
        // Setup writes into this object, so it depends on OnStart having already run.
        this.Param = new SoubiChangePopupParam();
    }

    public override void Setup(PopupParamBase param)
    {
        SoubiChangePopupParam popupParam = param as SoubiChangePopupParam;
        this.Param.BoxID = popupParam.BoxID;
        this.Param.CallbackClose = popupParam.CallbackClose;
        this.Param.CallbackEquip = popupParam.CallbackEquip;
    }

    /// <summary>
    /// ×ボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchClose()
    {
        // The popup is hidden first, and only then is the close callback run.
        PopupManager.Instance.Hide();

        if (this.Param.CallbackClose != null)
        {
            this.Param.CallbackClose();
        }
    }

    /// <summary>
    /// 装備リストの装備アイテムを選択時の処理を定義します。
    /// </summary>
    /// <param name="listItem">装備リストのアイテム</param>
    public void OnTouchSoubiItem(EquipmentListItem listItem)
    {
        // Items that are not SoubiChangeListItem, and null, are ignored and leave the current
        // selection as it is.
        if (listItem as SoubiChangeListItem == null)
        {
            return;
        }

        // 選択状態解除
        if (m_currentSelect != null)
        {
            m_currentSelect.IsSelected = false;
        }

        // 新しい選択状態
        m_currentSelect = listItem as SoubiChangeListItem;
        if (m_currentSelect != null)
        {
            m_currentSelect.IsSelected = true;
        }

        if (m_currentSelect != null)
        {
            int boxID = 0;
            Equipment data = DataUtil.GetOwnEquipmentBySequenceID(m_currentSelect.EquipmentData.sequence_id, out boxID);
        }
    }

    /// <summary>
    /// 装備リスト受信後、常時監視されているのでその時の処理を行います。
    /// </summary>
    /// <param name="equipmentLIst">装備リスト</param>
    public void OnListUpdate(EquipmentList equipmentLIst)
    {
        // Treats the list's newest item as touched, so the highlight follows list updates; a null
        // item is ignored.
        this.OnTouchSoubiItem(equipmentLIst.LatestListItem);
    }

    /// <summary>
    /// 決定を押されたときの処理を定義します。
    /// </summary>
    public void OnTouchKettei()
    {
        // With nothing selected the button does nothing. Even with a selection it does not hide
        // the popup; the callback decides what follows.
        if (m_currentSelect == null)
        {
            return;
        }

        if (this.Param.CallbackEquip != null)
        {
            this.Param.CallbackEquip(m_currentSelect.EquipmentData.sequence_id);
        }
    }
}
