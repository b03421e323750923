/*
 * Exposes a support character's id, level, cached level cap, skill description, placement and
 * rarity, plus stats from its SkillLvData, for child parts. ApplyParts recaches the level cap from
 * BaseData.max_level and then broadcasts MSG_ChildApply, so after ToriData is assigned it must be
 * called before ToriLvMax is correct. The stat getters fall back to 0, and AtkDef to " / ", when
 * ToriData or SkillLvData is null.
 */
using UnityEngine;

public class PartsRootToriIcon0 : MonoBehaviour
{
	//	パーツの種類
	public enum eMode
	{
		Normal = 0,
		IconOnly,
	}
	
	
	/// <summary>
	/// Written only by SetupData, so it stays stale if ToriData changes without a call to
	/// ApplyParts.
	/// </summary>
	int	m_toriLvMax;

	//	上位側からセットされてくるデータ
	public Network.Api.DataModel.SupportCharacter ToriData{ get; set; }

	public eMode Mode{ get; set; }
	
	public int ToriID
	{ 
		get
		{
			if( null != ToriData )
			{
				return ToriData.support_character_id;
			}

			return 0;
		}
	}

	public int ToriLv
	{ 
		get 
		{
			if( null != ToriData )
			{
				return ToriData.level;
			}

			return 0;
		}
	}

	public int ToriLvMax
	{
		get
		{
			if( null != ToriData )
			{
				// Returns the cached cap rather than reading BaseData, so the null check only
				// forces 0 when no character is set.
				return m_toriLvMax;
			}
			
			return 0;
		}
	}

	public string ToriBonus
	{
		get
		{
			if( null != ToriData )
			{
				return DataUtil.GetSkillDescription(ToriData.BaseData.skill_id, ToriData.level);
			}
			
			return string.Empty;
		}
	}

	public Data.SetUpType Setup
	{
		get
		{
			if( null != ToriData )
			{
				// position is cast directly to SetUpType, so a number with no named member passes
				// through unchanged.
				return (Data.SetUpType)ToriData.position;
			}

			return Data.SetUpType.None;
		}
	}

	public int Rarity
	{
		get
		{
			if( null != ToriData && null != ToriData.BaseData )
			{
				return ToriData.BaseData.rarity;
			}
			
			return 0;
		}
	}

	//	自分の子供に向かって呼び出しを行う
	public void ApplyParts()
	{
		SetupData();
		transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}
	
	//	計算済みのデータ抽出する
	private void SetupData()
	{
		m_toriLvMax = 0;
		
		if( null != ToriData )
		{
			m_toriLvMax = ToriData.BaseData.max_level;
		}
	}

	public string AtkDef
	{
		get
		{
			if( null != ToriData && null != ToriData.SkillLvData )
			{
				// Attack 120 and defence 80 give "120 / 80".
				return ToriData.SkillLvData.attack.ToString() + " / " + ToriData.SkillLvData.defence.ToString();
			}
			
			return " / ";
		}
	}

	public int HP
	{
		get
		{
			if( null != ToriData && null != ToriData.SkillLvData )
			{
				return ToriData.SkillLvData.hp;
			}
			
			return 0;
		}
	}

	public int Attack
	{
		get
		{
			if( null != ToriData && null != ToriData.SkillLvData )
			{
				return ToriData.SkillLvData.attack;
			}
			
			return 0;
		}
	}

	public int Defence
	{
		get
		{
			if( null != ToriData && null != ToriData.SkillLvData )
			{
				return ToriData.SkillLvData.defence;
			}
			
			return 0;
		}
	}

	public int ScoreBonus
	{
		get
		{
			if( null != ToriData && null != ToriData.SkillLvData )
			{
				return ToriData.SkillLvData.score_bonus;
			}
			
			return 0;
		}
	}
}
