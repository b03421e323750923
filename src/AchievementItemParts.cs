using Data;
using Icon;
using UnityEngine;

/// <summary>
/// One widget of a mission row, filled from its AchievementItemPartsRoot by partsId whenever the
/// root broadcasts MSG_ChildApply (ApplyParts).
/// </summary>
public class AchievementItemParts : MonoBehaviour
{
	public enum eParts
	{
		None,
		Description,	// 説明文.
		Progress,		// 達成度 / 達成目標.
		Gauge,			// 達成率.
		Level,			// 段階の星.
		Report,			// 報告ボタン.
		Clear,			// 達成マーク.
		RewardIcon,		// 報酬アイコン.
	}

	[SerializeField]
	private AchievementItemPartsRoot partsRoot = null;

	[SerializeField]
	private eParts partsId = eParts.None;

	/// <summary>
	/// The stage of a Level star, from 1 (the child main/hosi/hosiN of the row).
	/// </summary>
	[SerializeField]
	private int starNo = 0;

	/// <summary>
	/// 親からメッセージ.
	/// </summary>
	public void MSG_ChildApply()
	{
		// ルートが設定されていない場合はなにもしない.
		if (partsRoot == null) { return; }

		UILabel label = this.GetComponent<UILabel>();
		UISprite sprite = this.GetComponent<UISprite>();

		switch (partsId)
		{
		case eParts.Description:
			if (label != null) { label.text = partsRoot.Description; }
			break;

		case eParts.Progress:
			if (label != null) { label.text = partsRoot.UserAchievement + "/" + partsRoot.AchievementGoal; }
			break;

		case eParts.Gauge:
			{
				UIProgressBar gauge = this.GetComponent<UIProgressBar>();
				if (gauge != null) { gauge.value = partsRoot.AchievedDegree; }
			}
			break;

		case eParts.Level:
			if (sprite != null) {
				// A star for each stage of the mission; the stages below the current level are
				// cleared (the level-up fills the current one).
				sprite.enabled = (starNo <= partsRoot.AchievementMaxLevel);
				sprite.spriteName = (starNo < partsRoot.AchievementLevel) ? "hosi_full" : "hosi_empty";
			}
			break;

		case eParts.Report:
			{
				// Hidden, not deactivated, so that a later apply can show it again.
				Collider coll = this.GetComponent<Collider>();
				if (sprite != null) { sprite.enabled = partsRoot.IsAchieveReport; }
				if (coll != null) { coll.enabled = partsRoot.IsAchieveReport; }
			}
			break;

		case eParts.Clear:
			if (sprite != null) { sprite.enabled = (partsRoot.ClearFlag != Achievement.ClearFlg.NoClear); }
			break;

		case eParts.RewardIcon:
			{
				Icon.Icon icon = this.GetComponent<Icon.Icon>();
				MissionRewardsData rewardData = partsRoot.RewardExists ? SingletonBase<MasterData>.Instance.GetMissionRewardsData(partsRoot.RewardId) : null;
				// The placeholder sprite is hidden: the icon takes its place and depth, and a row
				// without a reward shows none.
				int depth = 10;
				if (sprite != null) {
					depth = sprite.depth;
					sprite.enabled = false;
				}
				if (icon == null || rewardData == null) { break; }
				switch ((RewardType)rewardData.reward_type)
				{
				case RewardType.Item:
					icon.Initialize(Category.Item, rewardData.reward_value_1, Size.S, depth, 0);
					break;
				case RewardType.Character:
					icon.Initialize(Category.Character, int.Parse(SingletonBase<MasterData>.Instance.GetNyankoDamaBaseData(rewardData.reward_value_1).series_id), Size.S, depth, 0);
					break;
				}
			}
			break;
		}
	}
}
