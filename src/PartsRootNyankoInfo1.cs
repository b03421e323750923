/*
 * Exposes display values for one main character before and after a change. The Pre* properties
 * read PreNyankoData, while each *NextStr and *ArrowStr property returns text only when both
 * snapshots exist and the next value is strictly greater, so a child shows either an increase or
 * nothing. Callers assign PreNyankoData and NextNyankoData and then call ApplyParts. ApplyParts
 * first recomputes the cached experience ratio from NextNyankoData and master level data, then
 * broadcasts MSG_ChildApply so child parts read these properties. Every getter falls back to 0,
 * None or an empty string when the data it needs is null.
 */
using UnityEngine;

public class PartsRootNyankoInfo1 : MonoBehaviour
{
	//	プロパティ
	//	前ネコ図鑑データ
	public Network.Api.DataModel.MainCharacter PreNyankoData{ get; set; }

	/// <summary>
	/// Compared against PreNyankoData by the Next and Arrow getters, and used alone by
	/// CalcNyankoExpProgress, so it feeds only the increased values and the gauge.
	/// </summary>
	public Network.Api.DataModel.MainCharacter NextNyankoData { get; set; }

	public int SeriesId
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.BaseData )
			{
				// series_id is held as a string and int.Parse throws if it is not a plain integer;
				// only the null checks above are guarded.
				return int.Parse(PreNyankoData.BaseData.series_id);
			}

			return 0;
		}
	}

	public int NyankoId
	{
		get
		{
			if( null != PreNyankoData )
			{
				return PreNyankoData.main_character_id;
			}

			return 0;
		}
	}

	public NKBDefine.ElementType Element
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.BaseData )
			{
				// element is cast straight to the enum, so a number with no named member passes
				// through unchanged.
				return (NKBDefine.ElementType)PreNyankoData.BaseData.element;
			}

			return NKBDefine.ElementType.None;
		}
	}

	public int Rarity
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.BaseData )
			{
				return PreNyankoData.BaseData.initial_evolve;
			}

			return 0;
		}
	}

	public int RarityMax
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.BaseData )
			{
				return PreNyankoData.BaseData.max_evolve;
			}

			return 0;
		}
	}

	/// <summary>
	/// Written only by CalcNyankoExpProgress during ApplyParts; before the first ApplyParts
	/// ExpProgress reads 0, and after new data is assigned it stays stale until ApplyParts runs
	/// again.
	/// </summary>
	private float m_lvProgress;
	public float ExpProgress { get{ return m_lvProgress; } }

	public string LevelPreStr
	{
		get
		{
			if( null != PreNyankoData )
			{
				return PreNyankoData.level.ToString();
			}

			return string.Empty;
		}
	}

	public string LevelNextStr
	{
		get
		{
			// With Pre level 5 and Next level 7 this returns "7"; with both at 5 it returns an
			// empty string, and LevelArrowStr is empty too.
			if( null != PreNyankoData && null != NextNyankoData && PreNyankoData.level < NextNyankoData.level)
			{
				return NextNyankoData.level.ToString();
			}

			return string.Empty;
		}
	}

	public string LevelArrowStr
	{
		get
		{
			if( null != PreNyankoData && null != NextNyankoData && PreNyankoData.level < NextNyankoData.level )
			{
				// Uses exactly the condition of LevelNextStr, so the arrow appears only together
				// with the new value.
				return UIDef.GetAllowText();
			}

			return string.Empty;
		}
	}

	public string ScoreBonusPreStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData )
			{
				// A score bonus of 15 becomes "+15%".
				return "+" + PreNyankoData.LvData.score_bonus + "%";
			}

			return string.Empty;
		}
	}

	public string ScoreBonusNextStr
	{
		get
		{
			// Same strictly-greater rule as the level pair; the attack, defence and hp triples
			// below repeat it field by field.
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.score_bonus < NextNyankoData.LvData.score_bonus
			  )
			{
				return "+" + NextNyankoData.LvData.score_bonus + "%";
			}
			
			return string.Empty;
		}
	}

	public string ScoreBonusArrowStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.score_bonus < NextNyankoData.LvData.score_bonus
			  )
			{
				return UIDef.GetAllowText();
			}
			
			return string.Empty;
		}
	}

	public string AttackPreStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData )
			{
				return PreNyankoData.LvData.attack.ToString();
			}
			
			return string.Empty;
		}
	}

	public string AttackNextStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.attack < NextNyankoData.LvData.attack
			  )
			{
				return NextNyankoData.LvData.attack.ToString();
			}
			
			return string.Empty;
		}
	}

	public string AttackArrowStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.attack < NextNyankoData.LvData.attack
			  )
			{
				return UIDef.GetAllowText();
			}
			
			return string.Empty;
		}
	}

	public string DefencePreStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData )
			{
				return PreNyankoData.LvData.defence.ToString();
			}
			
			return string.Empty;
		}
	}

	public string DefenceNextStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.defence < NextNyankoData.LvData.defence
			  )
			{
				return NextNyankoData.LvData.defence.ToString();
			}
			
			return string.Empty;
		}
	}

	public string DefenceArrowStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.defence < NextNyankoData.LvData.defence
			  )
			{
				return UIDef.GetAllowText();
			}
			
			return string.Empty;
		}
	}

	public string LifePreStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData )
			{
				return PreNyankoData.LvData.hp.ToString();
			}
			
			return string.Empty;
		}
	}

	public string LifeNextStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.hp < NextNyankoData.LvData.hp
			  )
			{
				return NextNyankoData.LvData.hp.ToString();
			}
			
			return string.Empty;
		}
	}

	public string LifeArrowStr
	{
		get
		{
			if( null != PreNyankoData && null != PreNyankoData.LvData && 
				null != NextNyankoData && null != NextNyankoData.LvData &&
				PreNyankoData.LvData.hp < NextNyankoData.LvData.hp
			  )
			{
				return UIDef.GetAllowText();
			}
			
			return string.Empty;
		}
	}

	public int Luck
	{
		get
		{
			if( null != PreNyankoData )
			{
				return PreNyankoData.luck;
			}
			
			return 0;
		}
	}

	public int LuckMax
	{
		get
		{
			return 0;
		}
	}

	//	関数

	//	自分の子供に向かって呼び出しを行う
	public void ApplyParts()
	{
		// SetupData must run before the broadcast so children that read ExpProgress in
		// MSG_ChildApply see the ratio for the current NextNyankoData.
		SetupData();
		// Calls MSG_ChildApply on components of this object and its descendants;
		// DontRequireReceiver keeps it from raising an error when none defines that method.
		transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}

	//	計算済みのデータ抽出する
	private void SetupData()
	{
		CalcNyankoExpProgress();
	}

	//	ネコの経験値ゲージ	
	private void CalcNyankoExpProgress()
	{
		// Reset first so that a missing NextNyankoData or BaseData leaves the gauge at 0 instead
		// of at the previous value.
		m_lvProgress = 0f;

		if( null != NextNyankoData && null != NextNyankoData.BaseData )
		{
			//	対象となるレベルの経験値情報を取得
			Data.NyankoDamaLvData nextLvMasterData = DataUtil.GetNyankoLvData(NextNyankoData.main_character_id, NextNyankoData.level);
			Data.NyankoDamaLvData nextLv2MasterData = DataUtil.GetNyankoLvData(NextNyankoData.main_character_id, NextNyankoData.level + 1);
			
			// Experience gained inside the current level is the total exp minus that level's
			// master threshold. Example: threshold 100 at level 4, 250 at level 5 and exp 175 give
			// 75 of 150, so the ratio is 0.5.
			int nextExpCount = NextNyankoData.exp - nextLvMasterData.exp;
			int nextMaxExpCount = nextExpCount;
			
			//	レベル2のマスターデータが検索出来なければレベル最大値
			if( null != nextLv2MasterData )
			{
				nextMaxExpCount = nextLv2MasterData.exp - nextLvMasterData.exp;
			}

			// With no next level the span equals the gained amount, so the ratio is 1; when that
			// amount is 0 the explicit 1f avoids 0 divided by 0, so a character without a next
			// level shows a full gauge.
			m_lvProgress = ( null == nextLv2MasterData && 0 == nextMaxExpCount ) ? 1f : (float)nextExpCount / (float)nextMaxExpCount; 
		}
	}
}
