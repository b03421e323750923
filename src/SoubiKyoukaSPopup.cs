/*
 * Result popup shown after an equipment upgrade attempt. Setup copies the param into Param and
 * builds the pre-level snapshot. On success it also builds a next-level snapshot, adds the success
 * effect and plays a sound. On failure it takes the next data from the pre-level snapshot, adds
 * the failure effect and plays a different sound. The effect is created inactive and switched on
 * only in OnFinishedTranslateAppear, once the appear transition ends. The icon shows the pre-level
 * snapshot, and OK calls CallbackOKBtn.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Network.Api.DataModel;

/// <summary>
/// ポップアップのパラメータです。
/// </summary>
public class SoubiKyoukaSPopupParam : PopupParamBase
{
    /// <summary>
    /// シーケンスIDを取得または設定します。
    /// </summary>
    public int SequenceID { get; set; }

    /// <summary>
    /// 強化前のレベルを取得または設定します。
    /// </summary>
    public int PreLevel { get; set; }

    /// <summary>
    /// 強化後のレベルを取得または設定します。
    /// </summary>
    public int NextLevel { get; set; }

    /// <summary>
    /// 成功しているか
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// OKボタンを押した時のコールバック
    /// </summary>
    public Action CallbackOKBtn { get; set; }


    /// <summary>
    /// 情報を初期化します。
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        this.SequenceID = int.MinValue;
        // int.MinValue marks the id and both levels as unset.
        this.PreLevel = int.MinValue;
        this.NextLevel = int.MinValue;
        this.IsSuccess = false;
        this.CallbackOKBtn = null;
    }
}

/// <summary>
/// 装備強化結果ポップアップを管理するクラスです。
/// </summary>
public class SoubiKyoukaSPopup : PopupBase
{
    /// <summary>
    /// 装備アイコンプリハブ
    /// </summary>
    [SerializeField]
    GameObject prefabSoubiIcon = null;

    /// <summary>
    /// 装備アイコン生成位置
    /// </summary>
    [SerializeField]
    GameObject objSoubiNode = null;

    /// <summary>
    /// 強化結果演出成功時プリハブ
    /// </summary>
    [SerializeField]
    GameObject m_prefSuccessDirect = null;

    /// <summary>
    /// 強化結果演出失敗時プリハブ
    /// </summary>
    [SerializeField]
    GameObject m_prefFailedDirect = null;

    /// <summary>
    /// 装備アイコンインスタンス
    /// </summary>
    private GameObject m_objIcon = null;

    /// <summary>
    /// 演出インスタンス
    /// </summary>
    private GameObject m_objDirect = null;


    /// <summary>
    /// 現在のパラメータを取得または設定します
    /// </summary>
    private SoubiKyoukaSPopupParam Param { get; set; }
    
    /// <summary>
    /// 現在の装備データを取得します。
    /// </summary>
    public Equipment PreEquipmentData { get; private set; }

    /// <summary>
    /// 次の装備データを取得します。
    /// </summary>
    public Equipment NextEquipmentData { get; private set; }

    /// <summary>
    /// 成功しているかを取得します
    /// </summary>
    public bool IsSuccess
    {
        get
        {
            // Returns false before OnStart has created Param.
            return (Param != null && Param.IsSuccess);
        }
    }

    protected override void OnStart()
    {
        this.Initialize();
        this.Param = new SoubiKyoukaSPopupParam();
    }

    /// <summary>
    /// Activates the effect that Setup left inactive; if Setup created no effect, nothing happens.
    /// </summary>
    protected override void OnFinishedTranslateAppear()
    {
        if (m_objDirect != null)
        {
            m_objDirect.SetActive(true);
        }
    }

    public override void Setup(PopupParamBase param)
    {
        SoubiKyoukaSPopupParam popupParam = param as SoubiKyoukaSPopupParam;
        this.Param.SequenceID = popupParam.SequenceID;
        this.Param.PreLevel = popupParam.PreLevel;
        this.Param.NextLevel = popupParam.NextLevel;
        this.Param.IsSuccess = popupParam.IsSuccess;
        this.Param.CallbackOKBtn = popupParam.CallbackOKBtn;

        // インスタンスを生成して装備アイコンを表示
        Equipment ownEquipment = DataUtil.GetOwnEquipmentBySequenceID(this.Param.SequenceID);
        this.PreEquipmentData = DataUtil.CreateEquipmentData(ownEquipment.equipment_id, this.Param.SequenceID, this.Param.PreLevel, 0, ownEquipment.created_at);
        if (this.Param.IsSuccess)
        {
            this.NextEquipmentData = DataUtil.CreateEquipmentData(ownEquipment.equipment_id, this.Param.SequenceID, this.Param.NextLevel, 0, ownEquipment.created_at);
            
            if (m_prefSuccessDirect != null)
            {
                // NGUITools.AddChild instantiates the prefab as a child of this popup's
                // GameObject.
                m_objDirect = NGUITools.AddChild(this.gameObject, m_prefSuccessDirect);
            }

            // SE
            SingletonMonoBehaviour<SoundManager>.Instance.Play(304, SoundManager.Port.Effect, 0, 100);
        }
        else
        {
            // On failure NextLevel is not used. NextEquipmentData starts as a new Equipment and is
            // passed to DataUtil.CopyTo together with the pre-level snapshot.
            this.NextEquipmentData = new Equipment();
            DataUtil.CopyTo(this.NextEquipmentData, this.PreEquipmentData);
            
            if (m_prefFailedDirect != null)
            {
                m_objDirect = NGUITools.AddChild(this.gameObject, m_prefFailedDirect);
            }

            // SE
            SingletonMonoBehaviour<SoundManager>.Instance.Play(305, SoundManager.Port.Effect, 0, 100);
        }
        m_objIcon = GameObject.Instantiate(this.prefabSoubiIcon) as GameObject;
        PartsRootSoubiIcon0 icon = m_objIcon.GetComponent<PartsRootSoubiIcon0>();
        // As in the confirmation popup, the icon is kept only if the prefab has
        // PartsRootSoubiIcon0; otherwise the instance is destroyed.
        if (icon != null)
        {
            m_objIcon.transform.parent = objSoubiNode.transform;
            m_objIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objIcon.transform.localPosition = new Vector3(0f, 0f, 0f);
            icon.EquipmentData = this.PreEquipmentData;
            icon.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
            UIUtil.SetLayer(this.gameObject.layer, m_objIcon.transform);
        }
        else
        {
            Destroy(m_objIcon);
        }

        // 演出
        if (m_objDirect != null)
        {
            UIUtil.SetLayer(this.gameObject.layer, m_objDirect.transform);
            // The effect stays hidden until the appear transition finishes.
            m_objDirect.SetActive(false);
        }
    }

    /// <summary>
    ///  OKボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchOk()
    {
        // OK does not hide the popup; the callback decides what follows.
        if (this.Param.CallbackOKBtn != null)
        {
            this.Param.CallbackOKBtn();
        }
    }
}
