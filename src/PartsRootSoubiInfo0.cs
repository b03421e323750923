/*
 * Extends the equipment icon root with text for a detail view: current and max level, the skill's
 * first value, the full skill description at the current level, two reinforcement costs and the
 * description. It has no ApplyParts of its own; the inherited one broadcasts to children such as
 * PartsSoubiInfo0.
 */
using UnityEngine;

//------------------------------------------------------------------------
//	詳細
//------------------------------------------------------------------------
public class PartsRootSoubiInfo0 : PartsRootSoubiIcon0
{
	public string LevelNowMax
	{
		get
		{
			if( null != EquipmentData )
			{
				// Level 3 with a cap of 10 gives "3/10".
				return  EquipmentLv.ToString() + "/" + EquipmentLvMax.ToString();
			}
			
			return string.Empty;
		}
	}
	
	public string SoubiBonus
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.SkillData.Skill_value1.ToString();
			}
			
			return string.Empty;
		}
	}

	public string SoubiBonusFull
	{
		get
		{
			if( null != EquipmentData )
			{
				// The description is built for the equipment's current level, so it changes as the
				// level rises.
				return DataUtil.GetSkillDescription( EquipmentData.BaseData.skill_id, EquipmentData.level ); 
			}

			return string.Empty;
		}
	}

	public int KyoukaCostZeni
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.SkillLvData.reinforcement_cost;
			}
			
			return 0;
		}
	}

	public int KyoukaCostMagatama
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.SkillLvData.reinforcement_cost_without_fail;
			}
			
			return 0;
		}
	}
	
	public string Description
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.BaseData.description;
			}

			return string.Empty;
		}
	}
}
