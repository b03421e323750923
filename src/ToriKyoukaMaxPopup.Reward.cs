/*
 * Shows the popup for a tori at its enhancement limit along with the reward tied to it. OnStart
 * creates an empty Param and sets the title. Setup then copies the caller's values into that
 * Param, builds ToriData from the tori ID and level, and places the tori icon. It also
 * instantiates at most one reward icon, chosen by reward type, and records the reward's name in
 * m_name for objTextLabel. OnTouchOk hides the popup and then runs the OK callback that Setup
 * stored.
 */
using UnityEngine;
using Network.Api.DataModel;

/// <summary>
/// とり強化上限ポップアップ.
/// </summary>
public partial class ToriKyoukaMaxPopup : PopupBase
{
    [SerializeField]
    GameObject prefabToriIcon;
    [SerializeField]
    GameObject objIconNode;
    [SerializeField]
    UILabel objTextLabel;
    /// <summary>
    /// Reward icon prefabs: prefabRewardNekoIcon is used for MAIN_CHARACTER, prefabRewardToriIcon
    /// for SUPPORT_CHARACTER, prefabSoubiIcon for EQUIPMENT, and prefabItemIcon for every other
    /// type except NONE.
    /// </summary>
    [SerializeField]
    GameObject prefabItemIcon;
    [SerializeField]
    GameObject prefabSoubiIcon;
    [SerializeField]
    GameObject prefabRewardNekoIcon;
    [SerializeField]
    GameObject prefabRewardToriIcon;
    /// <summary>
    /// Parent node for the reward icon; when it is unassigned, the whole reward section is skipped
    /// and m_name stays empty.
    /// </summary>
    [SerializeField]
    GameObject objItemNode;
    /// <summary>
    /// Display name of the reward, reset to empty at the start of Setup and copied into
    /// objTextLabel at its end.
    /// </summary>
    public string m_name;
    [SerializeField]
    UILabel TitleMessage;

    /// <summary>
    /// 引数パラメータ.
    /// </summary>
    ToriKyoukaMaxPopupParam Param { get; set; }

    /// <summary>
    /// Tori at the given level, built in Setup and read by ToriKyoukaMaxPopupParameter labels; it
    /// is null until Setup has run.
    /// </summary>
    public SupportCharacter ToriData { get; private set; }
    /// <summary>
    /// 開始
    /// </summary>
    protected override void OnStart()
    {
        Initialize();
        // Setup writes into this Param instead of replacing it, so OnStart must have run before
        // Setup is called.
        Param = new ToriKyoukaMaxPopupParam();

        // The title comes from master-data message text looked up by a fixed ID.
        TitleMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(17);
    }

    /// <summary>
    /// 上限報酬Icon
    /// </summary>
    public override void Setup(PopupParamBase param)
    {
        // param must be a ToriKyoukaMaxPopupParam; any other type leaves setParam null, and the
        // next line throws.
        var setParam = param as ToriKyoukaMaxPopupParam;
        // Fields are copied one by one into the popup's own Param, so OnTouchOk later uses the
        // callback captured here.
        Param.ToriID = setParam.ToriID;
        Param.Level = setParam.Level;
        Param.Soul = setParam.Soul;
        Param.CallbackOK = setParam.CallbackOK;
        
        // ToriData is built from the tori ID and level alone; the remaining arguments are passed
        // as zero.
        ToriData = DataUtil.CreateSupportCharacter(Param.ToriID, Param.Level, 0, 0, 0);
        
        if (prefabToriIcon != null)
        {
            var instance = GameObject.Instantiate(prefabToriIcon) as GameObject;
            var setCmpnt = instance.GetComponent<PartsRootToriIcon0>();
            // An instance lacking PartsRootToriIcon0 is destroyed at once, so no unconfigured icon
            // remains in the scene.
            if (setCmpnt != null)
            {
                // Assigning transform.parent keeps the world placement, so local scale 1 and
                // position 0 are set afterwards to sit the icon at the node's origin.
                instance.transform.parent        = objIconNode.transform;
                instance.transform.localScale    = new Vector3(1f, 1f, 1f);
                instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                setCmpnt.ToriData = ToriData;
                setCmpnt.Mode = PartsRootToriIcon0.eMode.IconOnly;
            }
            else
            {
                GameObject.Destroy(instance);
            }
        }

        // The info part is looked up on the popup's own GameObject and receives the same ToriData
        // as the icon when present.
        var objInfoPart = GetComponent<PartsRootToriInfo0>();
        if (objInfoPart != null)
        {
            objInfoPart.ToriData = ToriData;
        }

        // Reset so the label shows empty text when no reward icon gets configured: no objItemNode,
        // type NONE, or a prefab without the expected component.
        m_name = string.Empty;
        if (objItemNode != null)
        {
            var RewardData = setParam.RewardData;
            // reward_type is matched against eRewardItemType values cast to int; every branch
            // takes its ID from reward_value_1.
            switch (RewardData.reward_type)
            {
                case (int)eRewardItemType.MAIN_CHARACTER:
                    {
                        var instance = GameObject.Instantiate(prefabRewardNekoIcon) as GameObject;
                        var setCmpnt = instance.GetComponent<PartsRootNyankoIcon0>();
                        if (setCmpnt != null)
                        {
                            instance.transform.parent = objItemNode.transform;
                            instance.transform.localScale = new Vector3(1f, 1f, 1f);
                            instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                            // A fresh MainCharacter carries only the reward ID, and the name read
                            // through its BaseData becomes the reward name.
                            setCmpnt.NyankoData = new Network.Api.DataModel.MainCharacter();
                            setCmpnt.NyankoData.main_character_id = RewardData.reward_value_1;
                            m_name = setCmpnt.NyankoData.BaseData.name;
                            setCmpnt.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
                            UIUtil.SetLayer(gameObject.layer, instance.transform);
                        }
                        else
                        {
                            GameObject.Destroy(instance);
                        }
                    }
                    break;
                case (int)eRewardItemType.SUPPORT_CHARACTER:
                    {
                        var instance = GameObject.Instantiate(prefabRewardToriIcon) as GameObject;
                        var setCmpnt = instance.GetComponent<PartsRootToriIcon0>();
                        if (setCmpnt != null)
                        {
                            instance.transform.parent = objItemNode.transform;
                            instance.transform.localScale = new Vector3(1f, 1f, 1f);
                            instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                            setCmpnt.ToriData = new Network.Api.DataModel.SupportCharacter();
                            setCmpnt.ToriData.support_character_id = RewardData.reward_value_1;
                            m_name = setCmpnt.ToriData.BaseData.name;
                            setCmpnt.Mode = PartsRootToriIcon0.eMode.IconOnly;
                            UIUtil.SetLayer(gameObject.layer, instance.transform);
                        }
                        else
                        {
                            GameObject.Destroy(instance);
                        }
                    }
                    break;
                case (int)eRewardItemType.EQUIPMENT:
                    {
                        var instance = GameObject.Instantiate(prefabSoubiIcon) as GameObject;
                        var setCmpnt = instance.GetComponent<PartsRootSoubiIcon0>();
                        if (setCmpnt != null)
                        {
                            instance.transform.parent        = objItemNode.transform;
                            instance.transform.localScale    = new Vector3(1f, 1f, 1f);
                            instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                            setCmpnt.EquipmentData = new Equipment();
                            // For equipment, reward_value_2 also goes into sequence_id.
                            setCmpnt.EquipmentData.sequence_id = RewardData.reward_value_2;
                            setCmpnt.EquipmentData.equipment_id = RewardData.reward_value_1;
                            m_name = setCmpnt.EquipmentData.BaseData.name;
                            setCmpnt.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
                            UIUtil.SetLayer(gameObject.layer, instance.transform);
                        }
                        else
                        {
                            GameObject.Destroy(instance);
                        }
                    }
                    break;

                // NONE creates no icon and leaves m_name empty.
                case (int)eRewardItemType.NONE:
                    {

                    }
                    break;
                // Any other reward type is shown as an item whose ID is reward_value_1, with its
                // name looked up by that ID.
                default:
                    {
                        var instance = GameObject.Instantiate(prefabItemIcon) as GameObject;
                        var setCmpnt = instance.GetComponent<PartsRootItemIcon0>();
                        if (setCmpnt != null)
                        {
                            instance.transform.parent        = objItemNode.transform;
                            instance.transform.localScale    = new Vector3(1f, 1f, 1f);
                            instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                            setCmpnt.ItemID = RewardData.reward_value_1;
                            m_name = DataUtil.GetItemNameByID(RewardData.reward_value_1);
                            setCmpnt.Mode = PartsRootItemIcon0.eMode.IconOnly;
                            UIUtil.SetLayer(gameObject.layer, instance.transform);
                        }
                        else
                        {
                            GameObject.Destroy(instance);
                        }
                    }
                    break;
            }
        }
        if (objTextLabel != null)
        {
            objTextLabel.text = m_name;
        }
    }
    
    /// <summary>
    /// タッチ：OK.
    /// </summary>
    public void OnTouchOk()
    {
        
        // ポップアップを閉じる
        PopupManager.Instance.Hide();
        
        // Hide is requested before the callback runs, and the callback is optional.
        if (null != Param.CallbackOK)
        {
            Param.CallbackOK();
        }
    }

}
