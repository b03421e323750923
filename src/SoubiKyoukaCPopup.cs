/*
 * Confirmation popup for upgrading an equipment. It shows the item's icon and exposes, as strings,
 * the costs and success rate of reaching the next level. Setup copies the param into a private
 * Param created in OnStart. It then builds two Equipment snapshots of the same owned item at
 * PreLevel and NextLevel, and instantiates the icon under objSoubiNode showing the pre-level
 * snapshot. Refresh rebuilds both snapshots for new levels and broadcasts an immediate update so
 * child components re-read the properties. Only the close button hides the popup; the two upgrade
 * buttons just call their callbacks.
 */
using System;

using UnityEngine;

using Data;
using Network.Api.DataModel;

/// <summary>
/// ポップアップのパラメータです。
/// </summary>
public class SoubiKyoukaCPopupParam : PopupParamBase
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
    /// 閉じるボタンを押した時のコールバック
    /// </summary>
    public Action CallbackCloseBtn { get; set; }

    /// <summary>
    /// 強化ボタンを押した時のコールバック
    /// </summary>
    public Action CallbackKyoukaBtn { get; set; }

    /// <summary>
    /// 強化を確定ボタンを押した時のコールバック
    /// </summary>
    public Action CallbackSureKyoukaBtn { get; set; }


    /// <summary>
    /// 情報を初期化します。
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        this.SequenceID = int.MinValue;
        this.PreLevel = 0;
        this.NextLevel = 0;
        this.CallbackCloseBtn = null;
        this.CallbackKyoukaBtn = null;
        this.CallbackSureKyoukaBtn = null;
    }
}

/// <summary>
/// 装備強化確認ポップアップを管理するクラスです。
/// </summary>
public class SoubiKyoukaCPopup : PopupBase
{
    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField]
    UILabel m_uiTitle = null;

    /// <summary>
    /// メッセージラベル
    /// </summary>
    [SerializeField]
    UILabel m_uiMessage = null;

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
    /// 現在のパラメータを取得または設定します
    /// </summary>
    private SoubiKyoukaCPopupParam Param { get; set; }

    /// <summary>
    /// 現在の装備データを取得します。
    /// </summary>
    public Equipment PreEquipmentData { get; private set; }

    /// <summary>
    /// 次の装備データを取得します。
    /// </summary>
    public Equipment NextEquipmentData { get; private set; }

    /// <summary>
    /// 必ず成功時の必要素材数を取得します
    /// </summary>
    public string SureCostStr
    {
        // Reads reinforcement_cost_without_fail from the next-level snapshot's SkillLvData. It
        // returns an empty string until Setup has built that snapshot, or when the snapshot has no
        // SkillLvData.
        get
        {
            if (NextEquipmentData != null && NextEquipmentData.SkillLvData != null)
            {
                return NextEquipmentData.SkillLvData.reinforcement_cost_without_fail.ToString();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// 失敗時の必要素材数を取得します。
    /// </summary>
    public string UnsureCostStr
    {
        // Same guard as SureCostStr, but it reads reinforcement_cost.
        get
        {
            if (NextEquipmentData != null && NextEquipmentData.SkillLvData != null)
            {
                return NextEquipmentData.SkillLvData.reinforcement_cost.ToString();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// 失敗時の成功率を取得します。
    /// </summary>
    public string UnsureRateStr
    {
        // Appends "%" to success_rate, so a rate of 30 becomes "30%"; empty under the same
        // conditions as the cost strings.
        get
        {
            if (NextEquipmentData != null && NextEquipmentData.SkillLvData != null)
            {
                return NextEquipmentData.SkillLvData.success_rate + "%";
            }
            return string.Empty;
        }
    }

    protected override void OnStart()
    {
        this.Initialize();
        // Setup and Refresh write into this object, so OnStart must run before them.
        this.Param = new SoubiKyoukaCPopupParam();
    }

    public override void Setup(PopupParamBase param)
    {
        SoubiKyoukaCPopupParam popupParam = param as SoubiKyoukaCPopupParam;
        this.Param.SequenceID = popupParam.SequenceID;
        this.Param.PreLevel = popupParam.PreLevel;
        this.Param.NextLevel = popupParam.NextLevel;
        this.Param.CallbackCloseBtn = popupParam.CallbackCloseBtn;
        this.Param.CallbackKyoukaBtn = popupParam.CallbackKyoukaBtn;
        this.Param.CallbackSureKyoukaBtn = popupParam.CallbackSureKyoukaBtn;

        // メッセージ
        if (m_uiTitle != null)
        {
            m_uiTitle.text = SingletonBase<MasterData>.Instance.GetMessagText(32);
        }
        if (m_uiMessage != null)
        {
            m_uiMessage.text = SingletonBase<MasterData>.Instance.GetMessagText(33);
        }

        // インスタンスを生成して装備アイコンを表示
        Equipment ownEquipment = DataUtil.GetOwnEquipmentBySequenceID(this.Param.SequenceID);
        // Both snapshots share the owned item's equipment id, sequence id and creation time and
        // differ only in level. The owned equipment must be found, or reading equipment_id throws.
        this.PreEquipmentData = DataUtil.CreateEquipmentData(ownEquipment.equipment_id, this.Param.SequenceID, this.Param.PreLevel, 0, ownEquipment.created_at);
        this.NextEquipmentData = DataUtil.CreateEquipmentData(ownEquipment.equipment_id, this.Param.SequenceID, this.Param.NextLevel, 0, ownEquipment.created_at);
        m_objIcon = GameObject.Instantiate(this.prefabSoubiIcon) as GameObject;
        PartsRootSoubiIcon0 icon = m_objIcon.GetComponent<PartsRootSoubiIcon0>();
        // The instance is parented only when the prefab carries PartsRootSoubiIcon0; otherwise it
        // is destroyed and no icon is shown.
        if (icon != null)
        {
            m_objIcon.transform.parent = objSoubiNode.transform;
            // Setting transform.parent keeps the world transform, so the local scale and position
            // are reset to place the icon at the node's origin at unit scale.
            m_objIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objIcon.transform.localPosition = new Vector3(0f, 0f, 0f);
            icon.EquipmentData = this.PreEquipmentData;
            icon.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
            // Gives the icon this popup's layer.
            UIUtil.SetLayer(this.gameObject.layer, m_objIcon.transform);
        }
        else
        {
            Destroy(m_objIcon);
        }
    }

    /// <summary>
    /// Only the sequence id and the levels are updated; the callbacks and the existing icon are
    /// kept. The icon still holds the snapshot object assigned in Setup.
    /// </summary>
    public override void Refresh(PopupParamBase param)
    {
        SoubiKyoukaCPopupParam popupParam = param as SoubiKyoukaCPopupParam;
        this.Param.SequenceID = popupParam.SequenceID;
        this.Param.PreLevel = popupParam.PreLevel;
        this.Param.NextLevel = popupParam.NextLevel;

        Equipment ownEquipment = DataUtil.GetOwnEquipmentBySequenceID(this.Param.SequenceID);
        this.PreEquipmentData = DataUtil.CreateEquipmentData(ownEquipment.equipment_id, this.Param.SequenceID, this.Param.PreLevel, 0, ownEquipment.created_at);
        this.NextEquipmentData = DataUtil.CreateEquipmentData(ownEquipment.equipment_id, this.Param.SequenceID, this.Param.NextLevel, 0, ownEquipment.created_at);

        // Sends the immediate-update message to this GameObject and its children.
        // DontRequireReceiver means no error is raised when nothing handles it.
        this.BroadcastMessage(MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver);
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
    /// 強化ボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchKyouka()
    {
        // Neither upgrade button hides the popup; the callbacks decide what follows.
        if (this.Param.CallbackKyoukaBtn != null)
        {
            this.Param.CallbackKyoukaBtn();
        }
    }

    /// <summary>
    ///  強化を確定ボタンを押されたときの処理を定義します。
    /// </summary>
    public void OnTouchSureKyouka()
    {
        if (this.Param.CallbackSureKyoukaBtn != null)
        {
            this.Param.CallbackSureKyoukaBtn();
        }
    }
}
