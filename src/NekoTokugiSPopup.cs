/*
 * Shows the popup that reports a character's skill change and the reward that comes with it.
 * OnStart creates an empty Param, and Setup copies the caller's before and after character data
 * and close callback into it, so Setup relies on OnStart having run first. Setup places an icon of
 * the character's earlier state under one node and a reward icon under another, with the icon
 * chosen by reward_type and the reward's display name kept in m_name. It also sets the gauge to
 * its starting value and creates a hidden effect object. Once the appear transition ends,
 * OnFinishedTranslateAppear either animates the gauge or reveals that effect, and the OK button
 * hides the popup and then runs the close callback.
 */
using UnityEngine;
using Icon;
using Network.Api.DataModel;
using Network.Api;

/// <summary>
/// ねこ特技Sへの変化通知
/// </summary>
public class NekoTokugiSPopup : PopupBase {

    /// <summary>
    /// Optional title label; Setup writes the title only when this is assigned.
    /// </summary>
    [SerializeField]
    protected UILabel m_uiTitle;

    /// <summary> プレ―ハブ ねこアイコン </summary>
    [SerializeField]
    private GameObject prefabNyankoIcon;

    /// <summary> ねこアイコン表示先 </summary>
    [SerializeField]
    private GameObject objNyankoNode;

    /// <summary> 演出 </summary>
    [SerializeField]
    private GameObject m_prefSuccessDirect;

    /// <summary> 強化ゲージ </summary>
    [SerializeField]
    protected ProgressGauge objExpBar;

    /// <summary> 演出オブジェクト </summary>
    protected GameObject m_objDirect;

    /// <summary> プレ―ハブ アイテムアイコン </summary>
    [SerializeField]
    private GameObject prefabItemIcon;
    /// <summary> プレ―ハブ 装備アイコン </summary>
    [SerializeField]
    private GameObject prefabSoubiIcon;
    /// <summary> プレ―ハブ ねこアイコン </summary>
    [SerializeField]
    private GameObject prefabRewardNekoIcon;
    /// <summary> プレ―ハブ とりアイコン </summary>
    [SerializeField]
    private GameObject prefabRewardToriIcon;
    /// <summary> アイテムアイコン表示先 </summary>
    [SerializeField]
    private GameObject objItemNode;

    /// <summary> 報酬の名前 </summary>
    public string m_name;

    /// <summary> パラメーター </summary>
    protected NekoTokugiSPopupParam Param {
        // Created in OnStart, filled by Setup and read by OnTouchOk for the close callback.
        get; set;
    }

    /// <summary> 元のねこデータ </summary>
    public MainCharacter PreNyankoData { get; private set; }
    /// <summary> 後のねこデータ </summary>
    public MainCharacter NextNyankoData { get; private set; }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void OnStart() {
        this.Initialize();

        // Setup writes into this object instead of replacing it, so this line must run before
        // Setup.
        Param = new NekoTokugiSPopupParam();
    }

    /// <summary>
    /// Reads PreNyankoData, NextNyankoData and m_objDirect, so Setup must have run before the
    /// appear transition finishes.
    /// </summary>
    protected override void OnFinishedTranslateAppear() {
        // 経験値バーのアニメーション
        if (this.objExpBar) {
            // If the skill level did not change, only the progress within the level moved, so the
            // gauge slides from the old fraction to the new one. If the level changed, the gauge
            // is left as it is and the effect created in Setup is shown instead.
            if( PreNyankoData.skill_level == NextNyankoData.skill_level ) {
                // 前進
                float bfr = DataUtil.CalcNyankoSkillExpProgress(PreNyankoData);
                float aft = DataUtil.CalcNyankoSkillExpProgress(NextNyankoData);
// Logs both fractions in the form "before>>after", for example "0.25>>0.6".
Debug.LogWarning(string.Format("{0}>>{1}", bfr, aft));
                this.objExpBar.Play(bfr, aft);
            } else if( m_objDirect != null ) {
                m_objDirect.SetActive( true );
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Setup(PopupParamBase param) {
        // This is an "as" cast, so a parameter of any other type gives null and the next line
        // throws.
        NekoTokugiSPopupParam nyankoUpParam = param as NekoTokugiSPopupParam;

        Param.BeforeData = nyankoUpParam.BeforeData;
        Param.AfterData = nyankoUpParam.AfterData;
        Param.CallbackClose = nyankoUpParam.CallbackClose;

        // タイトル
        if (m_uiTitle != null) {
            // The title text comes from the master data message lookup, using a fixed message id.
            this.m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText( 20 );
        }
        // These two properties are read later in Setup and again by OnFinishedTranslateAppear.
        PreNyankoData = nyankoUpParam.BeforeData;
        NextNyankoData = nyankoUpParam.AfterData;

        // アイコン作成
        if (this.objNyankoNode != null) {

            // The icon shows the character as it was before the change. If the prefab lacks
            // PartsRootNyankoIcon0, the instance is destroyed and the node stays empty.
            GameObject nyankoIconObj = Instantiate(prefabNyankoIcon) as GameObject;
            PartsRootNyankoIcon0 nyankoScript = nyankoIconObj.GetComponent<PartsRootNyankoIcon0>();
            if( nyankoScript != null ) {
                nyankoIconObj.transform.parent = this.objNyankoNode.transform;
                // Scale and position are reset after parenting, so the icon sits at the node's
                // origin at unit scale whatever transform the prefab was saved with.
                nyankoIconObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                nyankoIconObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                nyankoScript.NyankoData = PreNyankoData;
                nyankoScript.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
                // Moves the icon and its children onto the popup's own layer so they render
                // together with the popup.
                UIUtil.SetLayer(base.gameObject.layer, nyankoIconObj.transform);
            } else {
                Destroy( nyankoIconObj );
            }
        }

        // アイテム表示
        m_name = string.Empty;
        // m_name was cleared just above, so a missing item node or reward type -1 leaves the name
        // empty.
        if (this.objItemNode != null) {
            // Type 2 builds a character icon, type 3 a tori icon and type 4 an equipment icon.
            // Type -1 shows nothing, and every other value is shown as an item.
            switch (nyankoUpParam.RewardData.reward_type) {
            case 2: {
                GameObject nyankoIconObj = Instantiate(prefabRewardNekoIcon) as GameObject;
                PartsRootNyankoIcon0 nyankoScript = nyankoIconObj.GetComponent<PartsRootNyankoIcon0>();
                if( nyankoScript != null ) {
                    nyankoIconObj.transform.parent = this.objItemNode.transform;
                    nyankoIconObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    nyankoIconObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    // A fresh MainCharacter gets only its id from reward_value_1, and the
                    // displayed name is then read from that object's BaseData.
                    nyankoScript.NyankoData = new MainCharacter();
                    nyankoScript.NyankoData.main_character_id = nyankoUpParam.RewardData.reward_value_1;
                    m_name = nyankoScript.NyankoData.BaseData.name;
                    nyankoScript.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
                    UIUtil.SetLayer(base.gameObject.layer, nyankoIconObj.transform);
                } else {
                    Destroy( nyankoIconObj );
                }
                break;
            }
            case 3: {
                GameObject toriIconObj = Instantiate(prefabRewardToriIcon) as GameObject;
                PartsRootToriIcon0 toriScript = toriIconObj.GetComponent<PartsRootToriIcon0>();
                if( toriScript != null ) {
                    toriIconObj.transform.parent = this.objItemNode.transform;
                    toriIconObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    toriIconObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    toriScript.ToriData = new SupportCharacter();
                    // The same pattern applies here: the SupportCharacter gets its id from
                    // reward_value_1, and the name comes from its BaseData.
                    toriScript.ToriData.support_character_id = nyankoUpParam.RewardData.reward_value_1;
                    m_name = toriScript.ToriData.BaseData.name;
                    toriScript.Mode = PartsRootToriIcon0.eMode.IconOnly;
                    UIUtil.SetLayer(base.gameObject.layer, toriIconObj.transform);
                } else {
                    Destroy( toriIconObj );
                }
                break;
            }
            case 4: {
                GameObject soubiIconObj = Instantiate(prefabSoubiIcon) as GameObject;
                PartsRootSoubiIcon0 soubiScript = soubiIconObj.GetComponent<PartsRootSoubiIcon0>();
                if( soubiScript != null ) {
                    soubiIconObj.transform.parent = this.objItemNode.transform;
                    soubiIconObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    soubiIconObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    soubiScript.EquipmentData = new Equipment();
                    // Equipment is the only case that uses both values, with reward_value_2 as the
                    // sequence id and reward_value_1 as the equipment id.
                    soubiScript.EquipmentData.sequence_id = nyankoUpParam.RewardData.reward_value_2;
                    soubiScript.EquipmentData.equipment_id = nyankoUpParam.RewardData.reward_value_1;
                    m_name = soubiScript.EquipmentData.BaseData.name;
                    soubiScript.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
                    UIUtil.SetLayer(base.gameObject.layer, soubiIconObj.transform);
                } else {
                    Destroy( soubiIconObj );
                }
                break;
            }
            // No reward icon is created, and m_name stays empty.
            case -1:
                break;
            // Any unlisted type is treated as an item whose id is reward_value_1, with its name
            // looked up through DataUtil.
            default: {
                GameObject itemIconObj = Instantiate(prefabItemIcon) as GameObject;
                PartsRootItemIcon0 itemScript = itemIconObj.GetComponent<PartsRootItemIcon0>();
                if( itemScript != null ) {
                    itemIconObj.transform.parent = this.objItemNode.transform;
                    itemIconObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    itemIconObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    itemScript.ItemID = nyankoUpParam.RewardData.reward_value_1;
                    m_name = DataUtil.GetItemNameByID(nyankoUpParam.RewardData.reward_value_1);
                    itemScript.Mode = PartsRootItemIcon0.eMode.IconOnly;
                    UIUtil.SetLayer(base.gameObject.layer, itemIconObj.transform);
                } else {
                    Destroy( itemIconObj );
                }
                break;
            }
            }
        }

        // When the levels match, the gauge is placed at the old fraction with no movement, since
        // Play gets the same start and end. For example, at 0.4 it stays still until the appear
        // transition ends, then animates from 0.4 to the new fraction.
        if (this.PreNyankoData.SkillLv == NextNyankoData.skill_level && this.objExpBar != null) {
            // 強化ゲージを経験値ゲージに差し替える
            float skillPt = DataUtil.CalcNyankoSkillExpProgress(PreNyankoData);
            this.objExpBar.Play(skillPt, skillPt);
        }

        // The effect is created now but kept inactive; only a level change reveals it later.
        // Without the prefab, m_objDirect stays null and a level change shows nothing.
        if( m_prefSuccessDirect != null ) {
            // 演出作成
            m_objDirect = NGUITools.AddChild(base.gameObject, m_prefSuccessDirect); 
            UIUtil.SetLayer(base.gameObject.layer, m_objDirect.transform);
            m_objDirect.SetActive(false);
        }

        //合成SE再生
        SingletonMonoBehaviour<SoundManager>.Instance.Play(304, SoundManager.Port.Effect);
    }

    /// <summary>
    /// OKボタン処理
    /// </summary>
    public void OnTouchOk() {
        // The popup is hidden first, so the optional close callback runs after the hide request.
        PopupManager.Instance.Hide();

		if (Param.CallbackClose != null) {
			Param.CallbackClose();
		}
    }

}
