/*
 * Plays the popup shown after a tori is enhanced, comparing the tori before and after. OnStart
 * creates an empty Param and sets the title. Setup copies the caller's values into that Param and
 * builds PreToriData and NextToriData at the two levels. It then shows the icon with the old data
 * and the info part with the new, places one reward icon by reward type, and records the reward's
 * name in m_name. Setup also adds the success effect as a hidden child and plays a sound;
 * OnFinishedTranslateAppear switches the effect on, and OnTouchOk hides the popup and then runs
 * the OK callback.
 */
using UnityEngine;
using Network.Api.DataModel;

/// <summary>
/// とり強化演出ポップアップ.
/// </summary>
public class ToriKyoukaPopup : PopupBase
{
    [SerializeField]
    GameObject prefabToriIcon;
    [SerializeField]
    GameObject objIconNode;
    /// <summary>
    /// Success effect prefab; its instance is kept in m_objDirect, which stays null when the prefab
    /// is unassigned.
    /// </summary>
    [SerializeField]
    GameObject m_prefSuccessDirect;
    GameObject m_objDirect;
    [SerializeField]
    GameObject prefabItemIcon;
    [SerializeField]
    GameObject prefabSoubiIcon;
    [SerializeField]
    GameObject prefabRewardNekoIcon;
    [SerializeField]
    GameObject prefabRewardToriIcon;
    [SerializeField]
    GameObject objItemNode;
    public string m_name;
    [SerializeField]
    UILabel TitleMessage;

    /// <summary>
    /// 引数パラメータ.
    /// </summary>
    ToriKyoukaPopupParam Param { get; set; }

    /// <summary>
    /// Tori at PreLevel and at NextLevel, built in Setup and read by ToriKyoukaPopupParameter
    /// labels; both are null until Setup has run.
    /// </summary>
    public SupportCharacter PreToriData { get; private set; }
    public SupportCharacter NextToriData { get; private set; }
    /// <summary>
    /// 開始
    /// </summary>
    protected override void OnStart()
    {
        Initialize();
        // Setup writes into this Param instead of replacing it, so OnStart must have run first.
        Param = new ToriKyoukaPopupParam();

        TitleMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(17);
    }


    /// <summary>
    /// とり強化完了演出再生
    /// </summary>
    protected override void OnFinishedTranslateAppear()
    {
        // Shows the effect created hidden in Setup; when no effect was created, this does nothing.
        if (m_objDirect != null)
        {
            m_objDirect.SetActive(true);
        }
    }

    /// <summary>
    /// とり強化Icon
    /// </summary>
    public override void Setup(PopupParamBase param)
    {
        // param must be a ToriKyoukaPopupParam; a different type gives a null setParam, and the
        // next line throws.
        var setParam = param as ToriKyoukaPopupParam;
        Param.ToriID = setParam.ToriID;
        Param.PreLevel = setParam.PreLevel;
        Param.NextLevel = setParam.NextLevel;
        Param.CallbackOK = setParam.CallbackOK;
        
        // Both data objects share the tori ID and differ only in level, e.g. PreLevel 3 and
        // NextLevel 4; the remaining arguments are zero.
        PreToriData = DataUtil.CreateSupportCharacter(Param.ToriID, Param.PreLevel, 0, 0, 0);
        NextToriData = DataUtil.CreateSupportCharacter(Param.ToriID, Param.NextLevel, 0, 0, 0);
        
        if (prefabToriIcon != null)
        {
            var instance = GameObject.Instantiate(prefabToriIcon) as GameObject;
            var setCmpnt = instance.GetComponent<PartsRootToriIcon0>();
            // An icon instance without PartsRootToriIcon0 is destroyed at once instead of being
            // left unconfigured.
            if (setCmpnt != null)
            {
                // Assigning transform.parent keeps the world placement, so local scale and
                // position are reset afterwards to sit the icon at the node's origin.
                instance.transform.parent        = objIconNode.transform;
                instance.transform.localScale    = new Vector3(1f, 1f, 1f);
                instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                // The icon shows the tori before enhancement.
                setCmpnt.ToriData = PreToriData;
                setCmpnt.Mode = PartsRootToriIcon0.eMode.IconOnly;
            }
            else
            {
                GameObject.Destroy(instance);
            }
        }

        var objInfoPart = GetComponent<PartsRootToriInfo0>();
        if (objInfoPart != null)
        {
            // The info part, looked up on the popup's own GameObject, receives the data after
            // enhancement.
            objInfoPart.ToriData = NextToriData;
        }

        // Stays empty when no reward icon is configured: no objItemNode, type NONE, or a prefab
        // lacking the expected component.
        m_name = string.Empty;
        if (objItemNode != null)
        {
            var RewardData = setParam.RewardData;
            // Each branch takes its ID from reward_value_1; reward_type is matched against
            // eRewardItemType values cast to int.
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
                            // Equipment also uses reward_value_2, as sequence_id.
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

                // NONE places no icon and keeps m_name empty.
                case (int)eRewardItemType.NONE:
                    {

                    }
                    break;
                // Every other reward type is treated as an item, named by looking up
                // reward_value_1.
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
        

        //演出表示（ダイレクト生成＋非表示にしておく）
        if (m_prefSuccessDirect != null)
        {
            // The effect is added as a child of the popup and deactivated right away, so it
            // appears only when OnFinishedTranslateAppear activates it.
            m_objDirect = NGUITools.AddChild(gameObject, m_prefSuccessDirect);
            UIUtil.SetLayer(gameObject.layer, m_objDirect.transform);
            m_objDirect.SetActive(false);
        }

        // SE再生
        SoundManager.Instance.Play(304, SoundManager.Port.Effect, 0, 100);
    }
    
    /// <summary>
    /// タッチ：OK.
    /// </summary>
    public void OnTouchOk()
    {
        
        // ポップアップを閉じる
        PopupManager.Instance.Hide();
        
        // The popup is hidden before the optional OK callback runs.
        if (null != Param.CallbackOK)
        {
            Param.CallbackOK();
        }
    }

}
