/*
 * Shows one piece of equipment in a popup whose buttons depend on WindowType. OnStart creates an
 * empty Param, and Setup then copies the caller's equipment, window type and callbacks into it, so
 * OnStart must run first. Setup also instantiates the icon prefab under objSoubiNode and looks up
 * the next level's cost. Refresh replaces only the equipment and cost, then broadcasts an
 * immediate-update message so child parts reread. The IsEnable* properties derive button states
 * from Param, and each touch handler forwards to its callback when set.
 */
using UnityEngine;
using System;
using Network;
using Data;


public class SoubiShosaiPopup : PopupBase {

    [SerializeField] private GameObject prefabSoubiIcon = null;
    [SerializeField] private GameObject objSoubiNode = null;
    private GameObject m_objIcon = null;
    public SoubiShosaiPopupParam Param { get; set; }

    /// <summary>
    /// Cost of the next level; -1 means no level data was found, and KyoukaCostStr then shows
    /// "----".
    /// </summary>
    private int m_kyoukaCost = -1;

    public enum WindowType {
        Simple = 0,
        Kyouka,
        Sell,
        Soubi,
        SellKyouka
    }

    public Network.Api.DataModel.Equipment EquipmentData {
        get{
            if (this.Param != null){
                return this.Param.EquipmentData;
            }else{
                return null;
            }
        }
    }
    public string KyoukaCostStr {
        get {
            if (m_kyoukaCost < 0){
                return "----";
            }else{
                return m_kyoukaCost.ToString();
            }
        }
    }

    /// <summary>
    /// Simple enables Ok, Kyouka enables Kyouka, Sell enables SellBtnC, and SellKyouka enables
    /// Kyouka plus SellBtnL. Soubi enables Shut, plus Equip and Remove only when their callbacks
    /// are set. Every flag is false while Param is null.
    /// </summary>
    public bool IsEnableKyoukaBtn {
        get {
            bool ret = false; 
            if (this.Param != null){
                if ((this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.Kyouka)
                    || (this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.SellKyouka)){
                    ret = true;
                }
            }
            return ret;
        }
    }
    public bool IsEnableEquipBtn {
        get{
            bool ret = false;
            if (this.Param != null){
                if (this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.Soubi){
                    if (this.Param.CallbackSoubiBtn != null){
                        ret = true;
                    }
                }
            }
            return ret;
        }
    }

    public bool IsEnableOkBtn {
        get {
            bool ret = false;
            if (this.Param != null){
                if (this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.Simple){
                    ret = true;
                }
            }
            return ret;
        }
    }
    public bool IsEnableSellBtnL {
        get {
            bool ret = false;
            if (this.Param != null){
                if (this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.SellKyouka) {
                    ret = true;
                }
            }
            return ret;
        }
    }
    public bool IsEnableSellBtnC {
        get {
            bool ret = false;
            if (this.Param != null){
                if (this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.Sell) {
                    ret = true;
                }
            }
            return ret;
        }
    }
    public bool IsEnableShutBtn {
        get {
            bool ret = false;
            if (this.Param != null){
                if (this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.Soubi) {
                    ret = true;
                }
            }
            return ret;
        }
    }
    public bool IsEnableRemoveBtn {
        get{
            bool ret = false;
            if (this.Param != null){
                if (this.Param.WindowType == (int)SoubiShosaiPopup.WindowType.Soubi){
                    if (this.Param.CallbackRemove != null){
                        ret = true;
                    }
                }
            }
            return ret;
        }
    }

    protected override void OnStart() {
        this.Initialize();

        // init.
        this.Param = new SoubiShosaiPopupParam();
    }

    /// <summary>
    /// 設定.
    /// </summary>
    /// <param name="param">Parameter.</param>
    public override void Setup(PopupParamBase param) {
        // param must be a SoubiShosaiPopupParam; its fields are copied into the Param made in
        // OnStart instead of keeping the caller's object.
        SoubiShosaiPopupParam dParam = param as SoubiShosaiPopupParam;

        this.Param.EquipmentData = dParam.EquipmentData;
        this.Param.WindowType = dParam.WindowType;
        this.Param.CallbackCloseBtn = dParam.CallbackCloseBtn;
        this.Param.CallbackKyoukaBtn = dParam.CallbackKyoukaBtn;
        this.Param.CallbackSellBtn = dParam.CallbackSellBtn;
        this.Param.CallbackSoubiBtn = dParam.CallbackSoubiBtn;
        this.Param.CallbackShutBtn = dParam.CallbackShutBtn;
        this.Param.CallbackRemove = dParam.CallbackRemove;

        // Looks up data for level + 1, so equipment at level 3 gives the cost of level 4. When no
        // data exists, the cost keeps its earlier value, which is -1 on a first Setup.
        Data.AccessorySkillLvData lvData = DataUtil.GetEquipmentLvData(this.Param.EquipmentData.equipment_id,
                                                                       this.Param.EquipmentData.level + 1);
        if (lvData != null){
            m_kyoukaCost = lvData.reinforcement_cost;
        }

        // A new icon is made on each Setup; if the prefab lacks PartsRootSoubiIcon0, the copy is
        // destroyed at once.
        this.m_objIcon = UnityEngine.Object.Instantiate(this.prefabSoubiIcon) as GameObject;
        PartsRootSoubiIcon0 prSoubi = this.m_objIcon.GetComponent<PartsRootSoubiIcon0>();
        if (prSoubi != null){
            this.m_objIcon.transform.parent     = this.objSoubiNode.transform;
            this.m_objIcon.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            this.m_objIcon.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);

            prSoubi.EquipmentData = this.Param.EquipmentData;
            prSoubi.Mode          = PartsRootSoubiIcon0.eMode.IconOnly;

            // Applies the popup's own layer to the icon through UIUtil.SetLayer.
            UIUtil.SetLayer(this.gameObject.layer, this.m_objIcon.transform);
        }else{
            UnityEngine.Object.Destroy(this.m_objIcon);
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public override void Refresh(PopupParamBase param) {
        SoubiShosaiPopupParam dParam = param as SoubiShosaiPopupParam;

        // Only the equipment and cost change here; window type, callbacks and the icon stay as
        // Setup left them.
        this.Param.EquipmentData = dParam.EquipmentData;

        Data.AccessorySkillLvData lvData = DataUtil.GetEquipmentLvData(this.Param.EquipmentData.equipment_id,
                                                                       this.Param.EquipmentData.level + 1);
        // Unlike Setup, a missing next level resets the cost to -1, so the label shows "----".
        m_kyoukaCost = (lvData != null) ? lvData.reinforcement_cost : -1;

        // メッセージ送信.
        this.BroadcastMessage(MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver);
    }


    /// <summary>
    /// 閉じるボタン押下時.
    /// </summary>
    public void OnTouchClose() {
        // The popup is hidden before the close callback runs.
        PopupManager.Instance.Hide();
        if (this.Param.CallbackCloseBtn != null){
            this.Param.CallbackCloseBtn();
        }
    }

    public void OnTouchKyouka() {
        if (this.Param.CallbackKyoukaBtn != null){
            this.Param.CallbackKyoukaBtn();
        }
    }

    public void OnTouchSell() {
        if (this.Param.CallbackSellBtn != null){
            this.Param.CallbackSellBtn();
        }
    }

    public void OnTouchSoubi() {
        if (this.Param.CallbackSoubiBtn != null){
            this.Param.CallbackSoubiBtn();
        }
    }

    public void OnTouchShut(){
        if (this.Param.CallbackShutBtn != null){
            this.Param.CallbackShutBtn();
        }
    }

    public void OnTouchHazusu() {
        if (this.Param.CallbackRemove != null){
            this.Param.CallbackRemove();
        }
    }

}
