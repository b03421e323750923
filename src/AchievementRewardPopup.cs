/*
 * Shows the reward and next-goal window after a mission is reported. Setup takes the reported
 * tier, looks up the next tier and activates one of four windows depending on whether a next tier
 * exists and whether the tier has a reward. It then broadcasts MSG_ReportChildApply so
 * ReportBodyParts children fill their labels and icon from the properties below. OnTouch runs the
 * caller's button callback.
 */
using Data;
using Icon;
using System;
using UnityEngine;

public class AchievementRewardPopupParam : PopupParamBase
{
    /// <summary>
    /// The tier just reported. Setup reads its requirement, term, level and reward.
    /// </summary>
    public Data.MissionLevelsData AchievementData { get; set; }

    public Action CallbackBtn { get; set; }

    /// <summary>
    /// クリア
    /// </summary>
    public override void Clear()
    {
        base.Clear();
    }
}

public class AchievementRewardPopup : PopupBase {

    /// <summary>
    /// Four alternative windows. Setup leaves exactly one of them active.
    /// </summary>
    [SerializeField]
    private GameObject m_window_nextphase_noreward;

    [SerializeField]
    private GameObject m_window_nextphase_reward;

    [SerializeField]
    private GameObject window_nophase_noreward;

    [SerializeField]
    private GameObject m_window_nophase_reward;

    // 達成内容
    private MissionLevelsData currentAchievementData;

    // 達成内容
    private MissionLevelsData nextAchievementData;
    // ボタンのコールバック
    private Action m_callbackBtn;

    #region Monobehaviour method
    #endregion

    #region override

    protected override void OnStart()
    {
        Initialize();
    }   

    public override void Setup(PopupParamBase param)
    {
        AchievementRewardPopupParam p = param as AchievementRewardPopupParam;

        currentAchievementData = p.AchievementData;
        // The next tier is the current level + 1 for the same requirement and term. It is null
        // when the current tier is the last one.
        nextAchievementData = SingletonBase<MasterData>.Instance.GetMissionLevelsDataByType(currentAchievementData.mission_requirement, currentAchievementData.term, currentAchievementData.level + 1);
        // Window choice: next tier with reward_id > 0 gives nextphase_reward; next tier without a
        // reward gives nextphase_noreward; no next tier with a reward gives nophase_reward; no
        // next tier and no reward gives nophase_noreward.
        if (nextAchievementData != null) 
        {
            if (currentAchievementData.reward_id > 0) 
            {
                m_window_nextphase_noreward.SetActive(false);
                m_window_nextphase_reward.SetActive(true);
                window_nophase_noreward.SetActive(false);
                m_window_nophase_reward.SetActive(false);
            }else{
                m_window_nextphase_noreward.SetActive(true);
                m_window_nextphase_reward.SetActive(false);
                window_nophase_noreward.SetActive(false);
                m_window_nophase_reward.SetActive(false);
            }
        }else if (currentAchievementData.reward_id > 0) 
        {
            m_window_nextphase_noreward.SetActive(false);
            m_window_nextphase_reward.SetActive(false);
            window_nophase_noreward.SetActive(false);
            m_window_nophase_reward.SetActive(true);                        
        }else{
            m_window_nextphase_noreward.SetActive(false);
            m_window_nextphase_reward.SetActive(false);
            window_nophase_noreward.SetActive(true);
            m_window_nophase_reward.SetActive(false);
        }

        // Broadcast after both tiers are assigned, because the children read CurrentDescription,
        // NextDescription and RewardId during this call.
        this.transform.BroadcastMessage("MSG_ReportChildApply", SendMessageOptions.DontRequireReceiver);

        // Stored after the broadcast. OnTouch does nothing while it is null.
        m_callbackBtn = p.CallbackBtn;
    }
    #endregion

    #region Public method

    /// <summary>
    /// 各種ボタン 
    /// </summary>
    public void OnTouch()
    {
        if(m_callbackBtn != null)
        {
            m_callbackBtn();
        }
    }

    /// <summary>
    /// 達成内容
    /// </summary>
    /// <value>The current description.</value>
    public string CurrentDescription
    {
        get 
        {
            if (currentAchievementData == null) 
            {
                return string.Empty;
            }
            // The goal is formatted with N0 group separators, e.g. 12345 becomes "12,345" in a
            // culture that uses commas, and is inserted as {0}.
            return string.Format(currentAchievementData.description, currentAchievementData.achievement_value_1.ToString("N0"));
        }
    }

    /// <summary>
    /// 次の達成内容
    /// </summary>
    /// <value>The next description.</value>
    public string NextDescription
    {
        get 
        {
            // Empty on the last tier, so the next-goal label is blank.
            if (nextAchievementData == null) 
            {
                return string.Empty;
            }
            return string.Format(nextAchievementData.description, nextAchievementData.achievement_value_1.ToString("N0"));
        }
    }

    /// <summary>
    /// 報酬アイコンID
    /// </summary>
    public int RewardId {
        get {
            if (currentAchievementData == null)
            {
                return 0;
            }
            return currentAchievementData.reward_id;
        }
    }

    #endregion
}
