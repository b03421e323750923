/*
 * Fills one UI element of an enemy entry from the enemy data on its linked root, choosing name,
 * level, boss icon or weak element by partsId. It runs on Start and again whenever the root
 * broadcasts MSG_ChildApply, and does nothing while the root or its data is unset.
 */
using UnityEngine;

public class PartsStageEnemyInfoItem : MonoBehaviour
{
	public void MSG_ChildApply()
	{
		if (this.partsRoot == null)
		{
			return;
		}
		Data.StageEnemyData enemyData = this.partsRoot.EnemyData;
		if (enemyData == null)
		{
			return;
		}
		UILabel component = base.GetComponent<UILabel>();
		UISprite component2 = base.GetComponent<UISprite>();
		// The boss lookup runs before the switch, so even the None part performs it.
		Data.BossData bossData = SingletonBase<Data.MasterData>.Instance.GetBossData(enemyData.enemy_id);
		switch (this.partsId)
		{
		case PartsStageEnemyInfoItem.eParts.Name:
			if (component != null)
			{
				component.text = bossData.name;
			}
			break;
		case PartsStageEnemyInfoItem.eParts.Level:
			if (component != null)
			{
				// Example: level 12 shows as "Lv12".
				component.text = "Lv" + enemyData.level.ToString();
			}
			break;
		case PartsStageEnemyInfoItem.eParts.Icon:
		{
			Icon.Icon component3 = base.GetComponent<Icon.Icon>();
			if (component3 != null)
			{
				int iconDepth = 10;
				// The icon takes over the sprite's depth and hides the sprite; without a sprite,
				// depth 10 is used.
				if (component2 != null)
				{
					iconDepth = component2.depth;
					component2.enabled = false;
				}
				Data.BossData bossData2 = SingletonBase<Data.MasterData>.Instance.GetBossData(enemyData.enemy_id);
				component3.Initialize(Icon.Category.Boss, bossData2.series_id, Icon.Size.L, iconDepth, 0);
			}
			break;
		}
		case PartsStageEnemyInfoItem.eParts.Weak:
			UIUtil.SetWeakElement(ref component2, bossData.weak_element);
			break;
		}
	}

	protected virtual void Start()
	{
		this.MSG_ChildApply();
	}

	[SerializeField]
	private PartsRootStageEnemyInfoItem partsRoot;

	[SerializeField]
	private PartsStageEnemyInfoItem.eParts partsId;

	public enum eParts
	{
		None,
		Name,
		Level,
		Icon,
		Weak
	}
}
