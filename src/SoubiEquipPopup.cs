/*
 * Shows the details of one owned equipment and offers equip and close buttons. Setup looks the
 * equipment up by sequence id, gives it to the info parts and applies them, then stores the
 * param's callbacks in public fields that the buttons call.
 */
using System;
using UnityEngine;

using Network.Api.DataModel;

/// <summary>
/// ポップアップのパラメータです。
/// </summary>
public class SoubiEquipPopupParam : PopupParamBase
{
    /// <summary>
    /// シーケンスIDを取得または設定します。
    /// </summary>
    public int SequenceID { get; set; }

    /// <summary>
    /// ポップアップが閉じた時のコールバック
    /// </summary>
    public Action CallbackClose { get; set; }

    /// <summary>
    /// 成功時のコールバック
    /// </summary>
    public Action CallbackSuccess { get; set; }

    /// <summary>
    /// 失敗時のコールバック
    /// </summary>
    public Action CallbackFailure { get; set; }


    /// <summary>
    /// 情報を初期化します。
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        // int.MinValue marks the sequence id as unset.
        this.SequenceID = int.MinValue;
        this.CallbackClose = null;
        this.CallbackSuccess = null;
        this.CallbackFailure = null;
    }
}

/// <summary>
/// 装備装着ポップアップを管理するクラスです。
/// </summary>
public class SoubiEquipPopup : PopupBase
{
    [SerializeField]
    private PartsRootSoubiInfo0 m_partsRootSoubiInfo = null;

    /// <summary>
    /// ポップアップが閉じた時のコールバック
    /// </summary>
    public Action m_callbackClose = null;

    /// <summary>
    /// 成功時のコールバック
    /// </summary>
    public Action m_callbackSuccess = null;

    /// <summary>
    /// 失敗時のコールバック
    /// </summary>
    public Action m_callbackFailure = null;

    public override void Setup(PopupParamBase param)
    {
        SoubiEquipPopupParam popupParam = param as SoubiEquipPopupParam;

        Equipment ownEquipment = DataUtil.GetOwnEquipmentBySequenceID(popupParam.SequenceID);
        // If the lookup fails, a warning is logged and ApplyParts still runs with whatever
        // EquipmentData the parts already held.
        if (ownEquipment != null)
        {
            m_partsRootSoubiInfo.EquipmentData = ownEquipment;
        }
        else
        {
            Debug.LogWarning("not exist equipment data. sequence ID = " + popupParam.SequenceID);
        }
        m_partsRootSoubiInfo.ApplyParts();

        m_callbackClose = popupParam.CallbackClose;
        m_callbackSuccess = popupParam.CallbackSuccess;
        m_callbackFailure = popupParam.CallbackFailure;
    }

    /// <summary>
    /// ×ボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchClose()
    {
        // The popup is hidden before the close callback runs.
        PopupManager.Instance.Hide();

        if (m_callbackClose != null)
        {
            m_callbackClose();
        }
    }

    /// <summary>
    /// 装備ボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchSoubi()
    {
        // Equipping does not hide the popup; the success callback decides what follows.
        if (m_callbackSuccess != null)
        {
            m_callbackSuccess();
        }
    }
}
