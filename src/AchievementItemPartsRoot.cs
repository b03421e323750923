/*
 * Shows one mission entry in the achievement list and runs its report flow: star effect, reward
 * popup, level-up, save and a refresh of the child parts. Setup stores the mission tier and the
 * user's progress, creates a hidden level-up effect under the current star and only then reveals
 * the entry. OnTouchReport raises the mask and starts StartLevelup, which plays the effect, fills
 * the star, builds a fresh effect and opens AchievementRewardPopup. Pressing that popup's button
 * calls OnAchievementRewardPopupOK. It claims any reward, advances the user's level, saves, and
 * broadcasts MSG_ChildApply so child parts re-read the properties below.
 */
using Data;
using Network;
using Network.Api;
using System;
using System.Collections;
using UnityEngine;

public class AchievementItemPartsRoot : MonoBehaviour
{
    /// <summary>
    /// Prefab for the level-up effect. When it is null, no effect is created, and StartLevelup
    /// skips showing it and waiting for its animation.
    /// </summary>
    [SerializeField]
    private GameObject m_prefLevelupDirect;

    /// <summary>
    /// Hidden in Awake and shown only at the end of Setup, so the entry never appears before its
    /// data is assigned.
    /// </summary>
    [SerializeField]
    private GameObject m_partsMain;

    // ミッションデータ
    private MissionLevelsData achievementData;

    // ユーザーのミッションデータ
    private Data.Achievement.AchievementData userAchievementData;

    /// <summary>
    /// Current effect instance. StartLevelup replaces it with a new hidden instance after each
    /// play.
    /// </summary>
    private GameObject m_objDirect;

    /// <summary>
    /// Input blocker supplied by Setup. OnTouchReport shows it and StartLevelup hides it before the
    /// reward popup, so Setup must run before any report tap.
    /// </summary>
    private GameObject mask;

    private System.Action<Network.Api.DataModel.MainCharacter> ForcedShutsujin { get; set; }

    /// <summary>
    /// Sprite of the star for the current level. StartLevelup switches it to "hosi_full"; it keeps
    /// its old value when no star child matches.
    /// </summary>
    private UISprite nextStar;

    #region Monobehaviour method

    private void Awake() 
    {
        m_partsMain.SetActive(false);
    } 

    #endregion

    #region Public method

    /// <summary>
    /// 初期化
    /// </summary>
    public void Setup(MissionLevelsData missionData, Data.Achievement.AchievementData userData, GameObject obj, System.Action<Network.Api.DataModel.MainCharacter> CallbackForcedShutsujin) 
    {
        achievementData = missionData;
        userAchievementData = userData;
        mask = obj;
        ForcedShutsujin = CallbackForcedShutsujin;

        // Without a prefab the effect steps are skipped, but the main parts are still shown below.
        if (m_prefLevelupDirect != null) 
        {
            GameObject objRoot = null;
            // The child path comes from the user's level, e.g. level 2 looks for
            // "main/hosi/hosi2". When no such child exists, the effect is parented to this object
            // instead.
            if (gameObject.transform.FindChild("main/hosi/hosi" + AchievementLevel) != null)
            {
                objRoot = gameObject.transform.FindChild("main/hosi/hosi" + AchievementLevel).gameObject;
                nextStar = objRoot.GetComponent<UISprite>();            
            }
            else 
            {
                objRoot = gameObject;
            }
            m_objDirect = NGUITools.AddChild(objRoot, m_prefLevelupDirect);
            // Puts the new effect on this object's layer so it is drawn by the same camera as the
            // entry.
            UIUtil.SetLayer(gameObject.layer, m_objDirect.transform);
            m_objDirect.SetActive(false);
        }
        m_partsMain.SetActive(true);
    }

    /// <summary>
    /// パーツ適用
    /// </summary>
    public void ApplyParts()
    {
        // Reaches every component in this hierarchy that defines MSG_ChildApply.
        // DontRequireReceiver keeps objects without the handler from raising an error.
        this.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
    }

    private void OnAchievementRewardPopupOK() {
        // The main character id is captured before the reward and level-up are applied, so a
        // change made by them can be detected at the end.
        int preMainCharacterId = SingletonBase<UserData>.Instance.SelectedNyankoData.main_character_id;

        // 特別報酬があれば報酬受け取り
        if (RewardExists) 
        {
            ApiRequestManager.Instance.RequestPresent(PresentProtocol.give, null, 0, 0, RewardId);
        }

        // Advances the user's level, then looks up the next tier. When there is none,
        // achievementData stays on the last tier and nextStar is left as it was.
        SingletonBase<UserData>.Instance.AchievementData.LevelUp(userAchievementData.Type, userAchievementData.Term);
        MissionLevelsData data = SingletonBase<MasterData>.Instance.GetMissionLevelsDataByType(achievementData.mission_requirement, achievementData.term, achievementData.level+1);
        if (data != null) {
            achievementData = data;
            GameObject starRoot = null;
            if (gameObject.transform.FindChild("main/hosi/hosi" + AchievementLevel) != null)
            {
                starRoot = gameObject.transform.FindChild("main/hosi/hosi" + AchievementLevel).gameObject;
                nextStar = starRoot.GetComponent<UISprite>();
            }
        }
        // Progress is refreshed and saved before ApplyParts, so the broadcast children read the
        // updated level and values.
        SingletonBase<UserData>.Instance.AchievementData.UpdateAchievementData();
        Controller.getInstance().SaveDataManager.SaveUserData(null);

        ApplyParts();

        // If the main character changed, every popup is closed and the new character goes to
        // ForcedShutsujin. Otherwise only the top popup, the reward popup, is hidden.
        if (preMainCharacterId != SingletonBase<UserData>.Instance.SelectedNyankoData.main_character_id)
        {
            PopupManager.Instance.HideAll();
            ForcedShutsujin(SingletonBase<UserData>.Instance.SelectedNyankoData);            
        }else{
            PopupManager.Instance.Hide();
        }
    }

    /// <summary>
    /// Coroutine started by OnTouchReport. Its order is: show effect and fill star, wait for the
    /// animation, rebuild a hidden effect, drop the mask, open the reward popup.
    /// </summary>
    IEnumerator StartLevelup() {
        // 終わるまで送りを遅らせておく

        yield return null;
        if (m_objDirect != null) 
        {
            m_objDirect.SetActive(true);
        }

        if (nextStar != null) 
        {
            nextStar.spriteName = "hosi_full";
        }

        // 再生終了まで待つ
        Animation levelup = m_objDirect != null ? m_objDirect.GetComponent<Animation>() : null;
        // Runs until the effect's Animation stops. With no effect or no Animation component, the
        // loop ends at once.
        while(levelup != null && levelup.isPlaying)
        {
            yield return null;
        }

        if (m_objDirect != null) m_objDirect.SetActive(false);
        // Builds a new hidden effect under the star for the current AchievementLevel, ready for
        // the next report. It repeats the lookup that Setup does.
        if (m_prefLevelupDirect != null) 
        {
            GameObject objRoot = null;
            if (gameObject.transform.FindChild("main/hosi/hosi" + AchievementLevel) != null)
            {
                objRoot = gameObject.transform.FindChild("main/hosi/hosi" + AchievementLevel).gameObject;
                nextStar = objRoot.GetComponent<UISprite>();
            }
            else 
            {
                objRoot = gameObject;
            }
            m_objDirect = NGUITools.AddChild(objRoot, m_prefLevelupDirect);
            UIUtil.SetLayer(gameObject.layer, m_objDirect.transform);
            m_objDirect.SetActive(false);
        }

        mask.SetActive(false);
        // The reward popup opens only when mission data exists. Its button calls
        // OnAchievementRewardPopupOK.
        if (achievementData != null) {
            AchievementRewardPopupParam param = PopupManager.Instance.GetParam<AchievementRewardPopupParam>();
            param.AchievementData = achievementData;
            param.CallbackBtn = OnAchievementRewardPopupOK;
            PopupManager.Instance.ShowPut<AchievementRewardPopup>(param);
        }
    }

    /// <summary>
    /// Entry point for the report button. The mask stays up until StartLevelup reaches the reward
    /// popup.
    /// </summary>
    public void OnTouchReport() 
    {
        mask.SetActive(true);
        this.StartCoroutine(StartLevelup());
    }

    #endregion

    #region Public Property

    /// <summary>
    /// 報告アイテムID
    /// </summary>
    /// <value>The item I.</value>
    public int ItemID
    {
        get
        { 
            if (achievementData == null) 
            {
                return 0;
            }
            return achievementData.mission_id; 
        }
    }       

    /// <summary>
    /// 説明文
    /// </summary>
    /// <value>The description.</value>
    public string Description
    {
        get 
        {
            if (achievementData == null) 
            {
                return string.Empty;
            }
            // The master description is used as a format string, with the goal value as {0}.
            return string.Format(achievementData.description, achievementData.achievement_value_1);
        }
    }

    /// <summary>
    /// 達成度
    /// </summary>
    /// <value>The user achievement.</value>
    public int UserAchievement
    {
        // Progress is capped at the goal, e.g. value 150 with goal 100 returns 100. Without user
        // data it returns 0.
        get 
        {
            if (userAchievementData == null) 
            {
                return 0;
            }
            else if(userAchievementData.Value > achievementData.achievement_value_1)
            {                
                return achievementData.achievement_value_1;
            }
            return (int)(userAchievementData.Value);
        }
    }

    /// <summary>
    /// 達成目標
    /// </summary>
    /// <value>The achievement goal.</value>
    public int AchievementGoal
    {
        get 
        {
            if (achievementData == null) 
            {
                return 0;
            }
            return achievementData.achievement_value_1;
        }
    }

    /// <summary>
    /// 達成率
    /// </summary>
    /// <value>The achieved degree.</value>
    public float AchievedDegree
    {
        get 
        {
            if (achievementData == null || userAchievementData == null) 
            {
                return 0f;
            }
            // Fraction of the goal reached. Because UserAchievement is capped, the result is at
            // most 1, e.g. 40 of 100 gives 0.4.
            return (float)UserAchievement / (float)AchievementGoal;
        }
    }

    /// <summary>
    /// 達成度レベル
    /// </summary>
    /// <value>The achievement level.</value>
    public int AchievementLevel 
    {
        get 
        {
            if (achievementData == null) 
            {
                return 0;
            }
            // Returns 0 when no mission tier is set; otherwise it returns the user's stored level.
            return userAchievementData.Level;
        }
    }

    /// <summary>
    /// 最終段階のレベル
    /// </summary>
    /// <value>The achievement max level.</value>
    public int AchievementMaxLevel 
    {
        get 
        {
            if (achievementData == null) 
            {
                return 0;
            }
            // The top tier for this mission type and term, read from master data.
            return SingletonBase<MasterData>.Instance.GetMissionMaxLevel(achievementData.mission_requirement, achievementData.term);
        }
    }

    /// <value><c>true</c> if rewards exists; otherwise, <c>false</c>.</value>
    public bool RewardExists 
    {
        get 
        {
            if (achievementData == null) 
            {
                return false;
            }
            // Only a positive reward_id counts as a reward; zero or a negative value means none.
            return achievementData.reward_id > 0;
        }
    }

    /// <summary>
    /// 報告可能かどうか
    /// </summary>
    /// <value><c>true</c> if this instance is achieve report; otherwise, <c>false</c>.</value>
    public bool IsAchieveReport 
    {
        get 
        {
            if (achievementData == null) 
            {
                return false;
            }            
            // Reportable once the user's value reaches the goal, e.g. 100 against goal 100 is
            // true.
            return achievementData.achievement_value_1 <= userAchievementData.Value;
        }
    }

    /// <summary>
    /// 報酬受け取り状況
    /// </summary>
    /// <value><c>true</c> if this instance is clear flag; otherwise, <c>false</c>.</value>
    public Data.Achievement.ClearFlg ClearFlag 
    {
        get 
        {
            // Falls back to NoClear when no user progress is assigned.
            if (userAchievementData == null)
            {
                return Data.Achievement.ClearFlg.NoClear;
            }
            return userAchievementData.ClearFlg;
        }
    }

    public int RewardId {
        get {
            if (achievementData == null)
            {
                return 0;
            }
            return achievementData.reward_id;
        }
    }
    #endregion
}
