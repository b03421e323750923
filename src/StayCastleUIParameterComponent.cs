/*
 * Fills one element of the castle stay screen, chosen by paramId, from the stage's master data and
 * the user's record for its territory. MSGCMD_ImmediateUpdate runs at Start and can be run again
 * after SetStageId; the stage id otherwise starts as the user's current stage. Each run resolves
 * the stage and the user's territory record, then sets a sprite name, label text, visibility or
 * icon for the chosen element. When the stage is not found, nothing changes.
 */
using UnityEngine;
using Data;
using Network.Api.DataModel;

public class StayCastleUIParameterComponent : UIParameterComponentBase
{
	public enum ParamId
	{
		None = 0,
		CastleNameL,
		Rank,
		Score,
		TargetScore,
		RankingDate,
		DifficultyStar,
		RemainingControl,
		Popularity,
		FromCastle,
		ToCastle,
		CastleSkill,
		FromPopularity,
		ToPopularity,
		RemainingDistance,
		ControlState,
		CastleLevel,
		Icon,
		Available_rank0,
	}

	[SerializeField]
	private ParamId paramId = ParamId.None;
	
	/// <summary>
	/// The Popularity icon shows when the territory's popularity is greater than this value; for
	/// example 2 shows it at popularity 3 and hides it at 2.
	/// </summary>
	[SerializeField]
	private int popularityFlagNo = 0; // 採用人気度のフラグ

	/// <summary>
	/// CastleLevel passes true to UIUtil.SetRarityStar when the main character's initial_evolve is
	/// at least this value, and false otherwise.
	/// </summary>
	[SerializeField]
	private int castleLvStarNo = 0; // 城レベルの表示条件
	/// <summary>
	/// 現在のステージID
	/// </summary>
	private int stageId = SingletonBase<UserData>.Instance.CurrentStageId;
	/// <summary>
	/// 開始時実行
	/// </summary>
	void Start()
	{
		MSGCMD_ImmediateUpdate();
	}
	/// <summary>
	///  ステージID設定
	/// </summary>
	/// <param name="stageId">Stage identifier.</param>
	public void SetStageId(int stageId)
	{
		// Does not refresh the element; call MSGCMD_ImmediateUpdate afterwards to show the new
		// stage.
		this.stageId = stageId;
	}
	/// <summary>
	/// 受け取ったパラーメーターを元に変更を行う 
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		// 現在のステージ情報を取得する
		StageData stageData = SingletonBase<MasterData>.Instance.GetStageData( stageId );

		if( stageData != null )
		{
			// インスタンス情報の取得
			TerritoriesData startTerritoryData = stageData.StartTerritoryData;
			TerritoriesData goalTerritoryData = null;
			Territory territory = null;
			// 開始地点のデータが設定されていたらゴールデータを取得
			goalTerritoryData = startTerritoryData;
			// The user's record is looked up by the start territory's id; with no start territory
			// it stays null, and the branches below see a null record.
			if( goalTerritoryData != null )
			{
				territory = SingletonBase<UserData>.Instance.Territory.GetData( goalTerritoryData.id );
			}

			// 城名系
			if( this.paramId == ParamId.CastleNameL )
			{
				UISprite uiSprite = GetComponent<UISprite>();

				if( uiSprite != null )
				{
					int typeId = stageData.start_territory_id;
					// The castle name and FromCastle both show the stage's start territory, while
					// ToCastle uses goal_territory_id.
					uiSprite.spriteName = UIDef.GetCastleSpriteName( typeId, UIDef.CastleNameType.MF );
					uiSprite.MakePixelPerfect();
				}
			}
			// ランキング
			else if( this.paramId == ParamId.Rank )
			{
				UILabel uiLabel = GetComponent<UILabel>();
				
				if( uiLabel != null )
				{
					uiLabel.text = DataUtil.GetTerritoryRankingString( territory );
				}
			}
			// ランキング期限
			else if( this.paramId == ParamId.RankingDate )
			{
				UILabel uiLabel = GetComponent<UILabel>();
				
				if( uiLabel != null )
				{
					// An empty ranking limit string falls back to a message text from master data.
					uiLabel.text = DataUtil.GetRankingLimitDateString() != "" ? DataUtil.GetRankingLimitDateString() : SingletonBase<MasterData>.Instance.GetMessagText(263);
				}
			}
			// ハイスコア
			else if( this.paramId == ParamId.Score )
			{
				UILabel uiLabel = GetComponent<UILabel>();
				
				if( uiLabel != null )
				{
					uiLabel.text = DataUtil.GetTerritoryHeighScoreString( territory );
				}
			}
			// 目標スコア
			else if( this.paramId == ParamId.TargetScore )
			{
				UILabel uiLabel = GetComponent<UILabel>();
				
				if( uiLabel != null )
				{
					uiLabel.text = DataUtil.GetTerritoryTargetScoreString( territory );
				}
			}
			else if( this.paramId == ParamId.RemainingControl )
			{
				UISprite uiSprite = GetComponent<UISprite>();

				if( uiSprite != null )
				{
					// Status 0 shows font_koka; any other status, or no record, shows font_sihai.
					if( territory != null && territory.status == 0 )
					{
						uiSprite.spriteName = "font_koka";
					}
					else
					{
						uiSprite.spriteName = "font_sihai";
					}
					uiSprite.MakePixelPerfect();
				}
			}
			else if( this.paramId == ParamId.Popularity )
			{
				UISprite uiSprite = GetComponent<UISprite>();

				if(uiSprite != null)
				{
					if(territory != null && popularityFlagNo < territory.popularity)
					{
						uiSprite.enabled = true;
						uiSprite.spriteName = "i_ninki";
					}
					else
					{
						uiSprite.enabled = false;
					}
				}
			}
			else if( this.paramId == ParamId.FromCastle )
			{
				UISprite uiSprite = GetComponent<UISprite>();
				
				if( uiSprite != null )
				{
					int typeId = stageData.start_territory_id;
					uiSprite.spriteName = UIDef.GetCastleSpriteName( typeId, UIDef.CastleNameType.MF );
					uiSprite.MakePixelPerfect();
				}
			}
			else if( this.paramId == ParamId.ToCastle )
			{
				UISprite uiSprite = GetComponent<UISprite>();
				
				if( uiSprite != null )
				{
					int typeId = stageData.goal_territory_id;
					uiSprite.spriteName = UIDef.GetCastleSpriteName( typeId, UIDef.CastleNameType.MF );
					uiSprite.MakePixelPerfect();
				}
			}
			// 城のスキル
			else if( this.paramId == ParamId.CastleSkill )
			{
				UILabel uiLabel = GetComponent<UILabel>();
				
				if( uiLabel != null )
				{
					// Cleared first so that returning for missing territory data leaves an empty
					// label.
					uiLabel.text = string.Empty;
					
					if( goalTerritoryData == null ) return;

					if( territory != null )
					{
						// With status 0 and a main character, the skill text is shown with the
						// character's initial_evolve as its level; otherwise only the skill name
						// is shown.
						if( territory.status == 0 && territory.main_character != null )
						{
							Network.Api.DataModel.Skill tmpSkill = new Network.Api.DataModel.Skill(goalTerritoryData.skill_id, 1);

							tmpSkill.skill_level = territory.main_character.BaseData.initial_evolve;
							uiLabel.text = tmpSkill.Text;
						}
						else
						{
							Network.Api.DataModel.Skill tmpSkill = new Network.Api.DataModel.Skill(goalTerritoryData.skill_id, 1);

							uiLabel.text = tmpSkill.SkillData.name;
						}
					}
					else
					{
						Network.Api.DataModel.Skill tmpSkill = new Network.Api.DataModel.Skill(goalTerritoryData.skill_id, 1);

						uiLabel.text = tmpSkill.SkillData.name;
					}

					// Turns <br> markup in the skill text into line breaks for the label.
					uiLabel.text = uiLabel.text.Replace("<br>", System.Environment.NewLine);
				}
			}
			else if( this.paramId == ParamId.FromPopularity )
			{
				// FromPopularity and ToPopularity leave the element unchanged.
				return;
			}
			else if( this.paramId == ParamId.ToPopularity )
			{
				return;
			}
			else if( this.paramId == ParamId.RemainingDistance )
			{
				UILabel uiLabel = GetComponent<UILabel>();
				
				if( uiLabel != null )
				{
					// Remaining distance is the stage distance minus the user's progress; for
					// example 1200 - 450 shows "750". The value is not clamped, so progress past
					// the distance shows a negative number.
					int remainDist = stageData.distance - SingletonBase<UserData>.Instance.CurrentStageDistance;
					uiLabel.text = remainDist.ToString();
				}
			}
			else if( this.paramId == ParamId.ControlState )
			{
				UISprite uiSprite = GetComponent<UISprite>();

				if(territory != null)
				{
					// Status 0 selects font_sihaichu; other statuses and a missing record select
					// font_sihai. setPosition then places the sprite by that name.
					if(territory.status == 0)
					{
						uiSprite.spriteName = "font_sihaichu";
						setPosition(uiSprite);
					}
					else
					{
						uiSprite.spriteName = "font_sihai";
						setPosition(uiSprite);
					}
				}
				else
				{
					uiSprite.spriteName = "font_sihai";
					setPosition(uiSprite);
				}
			}
			else if( this.paramId == ParamId.CastleLevel )
			{
				UISprite uiSprite = GetComponent<UISprite>();

				if(uiSprite != null && goalTerritoryData != null && territory != null)
				{
					if( uiSprite != null )
					{
						// evolve stays 0 without a main character, so with castleLvStarNo 0 the
						// true branch is still taken.
						int evolve = 0;
						if (territory.main_character != null && territory.main_character.BaseData != null) {
							evolve = territory.main_character.BaseData.initial_evolve;
						}

						if(evolve >= castleLvStarNo)
						{
							uiSprite.enabled = true;
							UIUtil.SetRarityStar( ref uiSprite, 2, true, 0);
						}
						else
						{
							UIUtil.SetRarityStar( ref uiSprite, 2, false, 0);
							uiSprite.enabled = true;
						}
					}
				}
			}
			else if( this.paramId == ParamId.Icon )
			{
				UISprite uiSprite = GetComponent<UISprite>(); 
					
				// The sprite is a placeholder: it is hidden, and its depth is handed to the
				// character icon, or 10 when there is no sprite.
				if( uiSprite != null ) uiSprite.enabled = false;


				Icon.Icon tmpIcon = GetComponent<Icon.Icon>();
				if(tmpIcon == null) return;

				if(territory == null) return;
				if (territory.main_character != null && territory.main_character.BaseData != null) {
					int depth = 10;
					if ( uiSprite != null ) {
						depth = uiSprite.depth;
					}
					tmpIcon.Initialize( Icon.Category.Character, int.Parse( territory.main_character.BaseData.series_id ), Icon.Size.S, depth );
				}
			}
			else if( this.paramId == ParamId.Available_rank0 )
			{
				UILabel uiLabel = GetComponent<UILabel>();
				if( uiLabel != null && goalTerritoryData != null )
				{
					// The skill control row is looked up by the start territory's id, and its
					// available_rank text is shown unchanged.
					int skillId = goalTerritoryData.id;
					SkillControlData skiilCtrlData = SingletonBase<MasterData>.Instance.GetSkillControlDatas( skillId );
					if( skiilCtrlData != null )
					{
						uiLabel.text = skiilCtrlData.available_rank;
					}
				}
			}
		}
	}
	/// <summary>
	/// Resizes the sprite, then places it by its parent's sprite height. A height of 30 or more
	/// puts font_sihai at (39, -8) and other names at (100, -20); shorter parents use (10, -2) and
	/// (110, -3). The parent must carry a UISprite.
	/// </summary>
	private void setPosition(UISprite sprite){
		sprite.MakePixelPerfect();
		
		if(transform.parent.GetComponent<UISprite>().height >= 30)																	
		{
			if(sprite.spriteName == "font_sihai")
			{
				transform.localPosition = new Vector3(39, -8, 0);
			}else{
				transform.localPosition = new Vector3(100, -20, 0);
			}
		}
		else
		{
			if(sprite.spriteName == "font_sihai")
				transform.localPosition = new Vector3(10, -2, 0);
			else
				transform.localPosition = new Vector3(110, -3, 0);
		}
	}
}
