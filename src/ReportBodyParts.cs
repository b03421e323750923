/*
 * Fills one part of the reward popup when AchievementRewardPopup.Setup broadcasts
 * MSG_ReportChildApply. The inspector-set partsId chooses between the current or next goal text
 * and the reward's icon, name or count. The popup's properties supply the text and RewardId, which
 * is looked up in master mission reward data. Item and character rewards are handled; for other
 * reward types the part is left as it was.
 */
using Icon;
using Data;
using UnityEngine;

public class ReportBodyParts : MonoBehaviour {
    private enum ePartsId 
    {
        None,
        NextAchievement,
        CurrentAchievement,
        RewardIcon,
        RewardName,
        RewardNum
    }

    // ルート
    [SerializeField]
    private AchievementRewardPopup partsRoot;

    //パーツID
    [SerializeField]
    private ePartsId partsId = ePartsId.None;

    #region Unity method
    #endregion

    #region Public method

    /// <summary>
    /// 報酬レポートに接続して適用
    /// </summary>
    public void MSG_ReportChildApply()
    {               
        // Both components are optional. Text parts need a UILabel, and the icon part uses a
        // UISprite only for its depth.
        UISprite spr = this.GetComponent<UISprite>();
        UILabel label = this.GetComponent<UILabel>();
        switch (partsId)
        {
        case ePartsId.NextAchievement://次の達成概要
            if (label != null)
            {
                label.text = partsRoot.NextDescription;
            }
            break;
        case ePartsId.CurrentAchievement://達成済の概要
            if (label != null)
            {
                label.text = partsRoot.CurrentDescription;
            }
            break;
        case ePartsId.RewardIcon://報酬アイコン
            Icon.Icon icon = this.GetComponent<Icon.Icon>();
            // The icon is set up only when an Icon component exists and the tier has a reward id.
            if (icon != null && partsRoot.RewardId != 0)
            {
                // The icon takes the placeholder sprite's depth, or 10 without one, and the sprite
                // is hidden so only the icon is drawn there.
                int depth = 10;
                if (spr != null)
                {
                    depth = spr.depth;
                    spr.enabled = false;
                }
                MissionRewardsData rewardData = SingletonBase<MasterData>.Instance.GetMissionRewardsData(partsRoot.RewardId);
                if (rewardData != null)
                {
                    switch ((RewardType)rewardData.reward_type)
                    {
                    case RewardType.Item:
                        icon.Initialize(Category.Item, rewardData.reward_value_1, Icon.Size.S, depth, 0);
                        break;
                    case RewardType.Character:
                        // For characters the icon uses the series id, stored as a string on the
                        // character master entry and parsed to int. A non-numeric value makes
                        // int.Parse throw.
                        icon.Initialize(Category.Character, 
                            int.Parse(SingletonBase<MasterData>.Instance.GetNyankoDamaBaseData(rewardData.reward_value_1).series_id),
                            Size.S, depth, 0);
                        break;
                    }
                }
            }
            break;
        case ePartsId.RewardName://報酬名前
            if (label != null)
            {
                // Item names come from GetItemData with reward_value_1 as the item id; character
                // names come from the character entry for the same value.
                MissionRewardsData rewardData = SingletonBase<MasterData>.Instance.GetMissionRewardsData(partsRoot.RewardId);
                if (rewardData != null)
                {
                    switch ((RewardType)rewardData.reward_type)
                    {
                    case RewardType.Item:                                                
                        label.text = SingletonBase<MasterData>.Instance.GetItemData(rewardData.reward_value_1, 1).name;
                        break;
                    case RewardType.Character:                        
                        label.text = SingletonBase<MasterData>.Instance.GetNyankoDamaBaseData(rewardData.reward_value_1).name;
                        break;
                    }
                }
            }                        
            break;
        case ePartsId.RewardNum://報酬数
            if (label != null)
            {
                // reward_value_2 is used as the count for both item and character rewards.
                MissionRewardsData rewardData = SingletonBase<MasterData>.Instance.GetMissionRewardsData(partsRoot.RewardId);
                if (rewardData != null)
                {
                    switch ((RewardType)rewardData.reward_type)
                    {
                    case RewardType.Item:
                        label.text = rewardData.reward_value_2.ToString();                        
                        break;
                    case RewardType.Character:
                        label.text = rewardData.reward_value_2.ToString();
                        break;
                    }
                }
            }
            break;
        default:
            break;
        }
    }
    #endregion
}
