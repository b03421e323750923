/*
 * Confirmation popup for selling one equipment. Setup copies the equipment and three callbacks
 * into Param, which is created in OnStart, sets the title and instantiates the icon. The
 * EquipmentData, Value and SellMessage properties are read by SoubiSellCPopupParameter components
 * to fill in the rest of the view. Close and cancel hide the popup before calling back; sell only
 * calls back.
 */
using System;

using UnityEngine;

using Data;
using Network.Api.DataModel;

/// <summary>
/// ポップアップのパラメータです。
/// </summary>
public class SoubiSellCPopupParam : PopupParamBase
{
    /// <summary>
    /// 装備データを取得または設定します
    /// </summary>
    public Equipment EquipmentData { get; set; }
    
    /// <summary>
    /// レアリティを取得または設定します
    /// </summary>
    public int Rank { get; set; }

    /// <summary>
    /// 売却額を取得または設定します
    /// </summary>
    public int Price { get; set; }

    /// <summary>
    /// 閉じるボタンを押した時のコールバック
    /// </summary>
    public Action CallbackCloseBtn { get; set; }

    /// <summary>
    /// キャンセルボタンを押した時のコールバック
    /// </summary>
    public Action CallbackCancelBtn { get; set; }

    /// <summary>
    /// 売却ボタンを押した時のコールバック
    /// </summary>
    public Action CallbackSellBtn { get; set; }


    /// <summary>
    /// 情報を初期化します。
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        this.EquipmentData = null;
        // int.MinValue marks rank and price as unset.
        this.Rank = int.MinValue;
        this.Price = int.MinValue;
        this.CallbackCloseBtn = null;
        this.CallbackCancelBtn = null;
        this.CallbackSellBtn = null;
    }
}

/// <summary>
/// 装備売却確認ポップアップを管理するクラスです。
/// </summary>
public class SoubiSellCPopup : PopupBase
{
    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField]
    UILabel m_uiTitle = null;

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
    /// 装備アイコンインスタンス
    /// </summary>
    private GameObject m_objIcon = null;


    /// <summary>
    /// 現在のパラメータを取得します
    /// </summary>
    public SoubiSellCPopupParam Param { get; private set; }

    /// <summary>
    /// 装備データを取得します
    /// </summary>
    public Equipment EquipmentData
    {
        get
        {
            // Returns null before OnStart has created Param.
            if (this.Param != null)
            {
                return this.Param.EquipmentData;
            }
            return null;
        }
    }

    /// <summary>
    /// 売却額を取得します
    /// </summary>
    public int Value
    {
        get 
        {
            // Taken from the equipment's BaseData.price, not from the param's Price. A price of
            // 500 gives 500, and no equipment gives 0.
            if (EquipmentData != null)
            {
                return EquipmentData.BaseData.price;
            }
            return 0;
        }
    }

    /// <summary>
    /// 売却メッセージをを取得します
    /// </summary>
    public string SellMessage
    {
        get
        {
            // Returns fixed message 35 whenever equipment is set, and empty otherwise.
            if (EquipmentData != null)
            {
                return SingletonBase<MasterData>.Instance.GetMessagText(35);
            }
            return string.Empty;
        }
    }

    protected override void OnStart()
    {
        this.Initialize();
        this.Param = new SoubiSellCPopupParam();
    }

    public override void Setup(PopupParamBase param)
    {
        SoubiSellCPopupParam popupParam = param as SoubiSellCPopupParam;
        // Only the equipment and the three callbacks are copied; Rank and Price from the param are
        // not.
        this.Param.EquipmentData = popupParam.EquipmentData;
        this.Param.CallbackCloseBtn = popupParam.CallbackCloseBtn;
        this.Param.CallbackCancelBtn = popupParam.CallbackCancelBtn;
        this.Param.CallbackSellBtn = popupParam.CallbackSellBtn;

        // メッセージ
        if (m_uiTitle != null)
        {
            m_uiTitle.text = SingletonBase<MasterData>.Instance.GetMessagText(34);
        }

        // インスタンスを生成して装備アイコンを表示
        m_objIcon = GameObject.Instantiate(this.prefabSoubiIcon) as GameObject;
        PartsRootSoubiIcon0 icon = m_objIcon.GetComponent<PartsRootSoubiIcon0>();
        // The icon is parented only if the prefab has PartsRootSoubiIcon0; otherwise the instance
        // is destroyed.
        if (icon != null)
        {
            m_objIcon.transform.parent = objSoubiNode.transform;
            m_objIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objIcon.transform.localPosition = new Vector3(0f, 0f, 0f);
            // The icon shows the passed equipment object itself; no level snapshot is built here.
            icon.EquipmentData = this.Param.EquipmentData;
            icon.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
            UIUtil.SetLayer(this.gameObject.layer, m_objIcon.transform);
        }
        else
        {
            Destroy(m_objIcon);
        }

    }

    /// <summary>
    /// ×ボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchClose()
    {
        PopupManager.Instance.Hide();
        if (this.Param.CallbackCloseBtn != null)
        {
            this.Param.CallbackCloseBtn();
        }
    }

    /// <summary>
    ///  キャンセルボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchCancel()
    {
        PopupManager.Instance.Hide();
        if (this.Param.CallbackCancelBtn != null)
        {
            this.Param.CallbackCancelBtn();
        }
    }

    /// <summary>
    ///  売却ボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchSell()
    {
        // Selling does not hide the popup; the callback decides what follows.
        if (this.Param.CallbackSellBtn != null)
        {
            this.Param.CallbackSellBtn();
        }
    }
}
