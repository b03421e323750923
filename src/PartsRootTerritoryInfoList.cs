/*
 * Backs one territory row. Setup stores the mode and the server territory, loads master data by
 * id, resolves the ruling character from local user data and builds a Skill whose level is that
 * character's initial_evolve or 1, then broadcasts MSG_ChildApply. IsSkillOn is true only when
 * that character has BaseData and the territory status is 0, and SkillText depends on it. The icon
 * object must be attached through SetNyankoIconObject before Setup runs on a territory with a
 * ruler, because Setup writes into nyankoIconParts. Tapping the lord button passes this instance
 * to OnTapSetupLord.
 */
using UnityEngine;

public class PartsRootTerritoryInfoList : MonoBehaviour
{
	//	パーツの種類
	public enum eMode
	{
		List = 0,
		LastList,
		Conquest,
	}


	public eMode Mode{ get; set; }

	public Network.Api.DataModel.Territory TerritoryData{ get; private set; }
	public Data.TerritoriesData BaseData{ get; private set; }
	public Network.Api.DataModel.Skill SkillData{ get; private set; }
	public Network.Api.DataModel.MainCharacter MainCharacterData{ get; private set; }

	//	見方/敵のみの参照せざるえない場合は
	[SerializeField] private GameObject nyankoIconNode;
	public PartsRootNyankoIcon0 nyankoIconParts;

	public void Setup( eMode mode, int territoryid, Network.Api.DataModel.Territory territory )
	{
		//	サーバーから渡された詳細を保持しておく
		Mode = mode;
		TerritoryData = territory;
		// Cleared up front so that IsLord reports no ruler unless this call finds one.
		MainCharacterData = null;

		BaseData = Data.MasterData.Instance.GetTerritoriesData( territoryid );
		if( null != territory )
		{
			if( null != territory.main_character )
			{
				// The ruler is taken from the player's own character list by id, not from the
				// server object; if it lacks BaseData it is treated as having no ruler.
				MainCharacterData = Data.UserData.Instance.GetMainCharacter(territory.main_character.main_character_id);
				if( null == MainCharacterData.BaseData)
				{
					MainCharacterData = null;
					SkillData = new Network.Api.DataModel.Skill(BaseData.skill_id, 1);
					IsSkillOn = false;
				}
				else
				{
					int evolve = MainCharacterData.BaseData.initial_evolve;
					SkillData = new Network.Api.DataModel.Skill(BaseData.skill_id, evolve);
					// The skill text at the evolve level is used only when the territory is
					// conquered (status 0); otherwise only the skill name is shown.
					IsSkillOn = IsConquest;
					//	アイコンを設定
					nyankoIconParts.NyankoData = territory.main_character;
				}
			}
			else
			{
				SkillData = new Network.Api.DataModel.Skill(BaseData.skill_id, 1);
				IsSkillOn = false;
			}
		}
		else
		{
			// IsSkillOn is cleared in this branch, so no value from an earlier Setup is kept.
			TerritoryData = null;
			SkillData = new Network.Api.DataModel.Skill(BaseData.skill_id, 1);
			IsSkillOn = false;
		}

		ApplyParts();
	}

	public void SetNyankoIconObject(GameObject icon_obj )
	{
		if( null != nyankoIconNode && null != icon_obj )
		{
			// Reparenting and then resetting local scale and position places the icon at the
			// node's origin at unit size, wherever it was created.
			icon_obj.transform.parent = nyankoIconNode.transform;
			icon_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			icon_obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			// Becomes null if the object has no PartsRootNyankoIcon0.
			nyankoIconParts = icon_obj.GetComponent<PartsRootNyankoIcon0>();
		}
	}

	//	自分の子供に向かって呼び出しを行う
	public void ApplyParts()
	{
		transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}
	
	//	国のマスタIDを返す
	public int AreaId
	{
		get
		{
			if( null != BaseData )
			{
				return BaseData.area_id;
			}
			return 0;
		}
	}

	//	国の名前
	public int NameId
	{
		get
		{
			if( null != BaseData)
			{
				return BaseData.id;
			}

			return 0;
		}
	}

	//	とった後の順位
	public string NowRank
	{
		get
		{
			return DataUtil.GetTerritoryRankingString( TerritoryData );
		}
	}

	//	詳細文字列
	public string SkillText
	{
		get
		{
			if( null != SkillData )
			{
				if( IsSkillOn )
				{
					// The level is reapplied on every read; this branch relies on IsSkillOn being
					// set only when MainCharacterData and its BaseData are present.
					SkillData.skill_level = MainCharacterData.BaseData.initial_evolve;
					return SkillData.Text;
				}
				else
				{
					return SkillData.SkillData.name;
				}
			}
			
			return string.Empty;
		}
	}

	public bool IsSkillOn
	{
		get;
		private set;
	}

	//	とるのに必要なスコア
	public string Score
	{
		get
		{
			return DataUtil.GetTerritoryHeighScoreString( TerritoryData );
		}
	}

	//	表示用のスコア文字列
	public string ConquerableScore
	{
		get
		{
			return DataUtil.GetTerritoryTargetScoreString( TerritoryData );
		}
	}

	//	征服したか
	public bool IsConquest
	{
		get
		{
			if( null != TerritoryData )
			{
				// Status 0 counts as conquered and 2 as lost; any other status counts as neither.
				return ( ( 0 == TerritoryData.status ) ? true : false   );
			}

			return false;
		}
	}
	//	没落したか
	public bool IsLost
	{
		get
		{
			if( null != TerritoryData )
			{
				return ( ( 2 == TerritoryData.status ) ? true : false   );
			}
			
			return false;
		}
	}

	//	リベンジ可能時間
	public int RevengeTime
	{
		get
		{
			if( null != TerritoryData )
			{
				return 0;
			}

			return 0;
		}
	}
	
	//	戦いに必要なリーダーキャラクターを選択
	public System.Action<PartsRootTerritoryInfoList>OnTapSetupLord{ get; set; }	
	/// <summary>
	/// Does nothing when no handler is assigned.
	/// </summary>
	public void OnTapSetupLordButton()
	{
		if( null != OnTapSetupLord )
		{
			OnTapSetupLord(this);
		}
	}

	//	国を支配しているニャンコの有無(リーダー判定とニャンコアイコン制作用)
	public bool IsLord
	{
		get
		{
			if( null != MainCharacterData )
			{
				// Because Setup nulls MainCharacterData when it lacks BaseData, after Setup this
				// is the same as MainCharacterData being non-null.
				return ( ( null != MainCharacterData && null != MainCharacterData.BaseData ) ? true : false );
			}

			return false;
		}
	}
}
