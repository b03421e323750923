/*
 * Each instance fills one widget of the territory-complete popup from
 * objJoushuPopup.Param.TerritoryData, chosen by paramId. Start runs MSGCMD_ImmediateUpdate once.
 * The update does nothing while the popup or its Param is null. Effect and EffectLevel both read
 * the level from GetShiroKoukaLevel, so the skill text and the stars agree.
 */
using UnityEngine;

public class JoushuKanryoPopupParameter : UIParameterComponentBase
{
	//城主完了ポップアップオブジェクト.
	[SerializeField]public JoushuKanryoPopup objJoushuPopup;
	
	//ID.
	public enum eParamId{
		None	=	0,
		CastleName,
		Rank,
		Score,
		NyankoIcon,
		Effect,
		EffectLevel,
	}
	
	[SerializeField] private eParamId paramId;
	
	/// <summary>
	/// Star slot index for EffectLevel, compared with the character's level and max_evolve.
	/// </summary>
	[SerializeField] private int m_levelPatsNo;
	
	//--------------------------------.
    
    /// <summary>
	/// Raises the immediate update event.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		if( objJoushuPopup == null ){
			return;
		}
		
		if( objJoushuPopup.Param == null ){
			return;
		}
		
		switch( paramId ){
			
		case eParamId.CastleName:{
			UISprite	sprite = base.GetComponent<UISprite>();
			if( sprite != null ){
				UIUtil.SetCastleName(ref sprite,objJoushuPopup.Param.TerritoryData.territory_id,0);
			}
		}break;	
		case eParamId.Rank:{
			UILabel	label = base.GetComponent<UILabel>();
			if( label != null ){
				label.text = objJoushuPopup.Param.TerritoryData.ranking.ToString();
			}
		}break;
		case eParamId.Score:{
			UILabel	label = base.GetComponent<UILabel>();
			if( label != null ){
				// "{0:#,0}" adds group separators with no decimals, so 1234567 shows as
				// "1,234,567" with the current culture's separator.
				label.text = string.Format("{0:#,0}",objJoushuPopup.Param.TerritoryData.high_score);
			}
		}break;
		case eParamId.NyankoIcon:{
			
			Icon.Icon icon = base.GetComponent<Icon.Icon>();
			
			UISprite	sprite = base.GetComponent<UISprite>();
			
			// With no main character the icon is not initialized and the sprite keeps showing.
			if( icon != null && objJoushuPopup.Param.TerritoryData.main_character != null ){
				int depth = 10;
                if (sprite != null) {
                    depth = sprite.depth;
                    sprite.enabled = false;
                }
				// series_id is stored as text, and int.Parse throws if it is not a plain integer.
				icon.Initialize(Icon.Category.Character, int.Parse(objJoushuPopup.Param.TerritoryData.main_character.BaseData.series_id),
								Icon.Size.S, depth, 0);
			}
		}break;
		case eParamId.Effect:{
			
			UILabel	label = base.GetComponent<UILabel>();
			if( label != null ){
				int skillId = objJoushuPopup.Param.TerritoryData.BaseData.skill_id;
				int	shiroKoukaLv = GetShiroKoukaLevel();
				// Removes every "<br>" from the skill description before it is shown.
				label.text = DataUtil.GetSkillDescription(skillId,shiroKoukaLv).Replace("<br>",string.Empty);
			}
		}break;	
		case eParamId.EffectLevel:{
			UISprite	sprite = base.GetComponent<UISprite>();
			if( sprite != null ){
				int	shiroKoukaLv = GetShiroKoukaLevel();
				int	maxEvolve = objJoushuPopup.Param.TerritoryData.main_character.BaseData.max_evolve;
				int element = objJoushuPopup.Param.TerritoryData.main_character.BaseData.element;
				// Slots up to the level get the true variant, then up to maxEvolve the false one,
				// and later slots are hidden; level 3 with maxEvolve 5 gives true, true, true,
				// false, false.
				if(m_levelPatsNo <= shiroKoukaLv){
					UIUtil.SetRarityStar(ref sprite,element,true,0);
					sprite.enabled = true;
				}else if(m_levelPatsNo <= maxEvolve){
					UIUtil.SetRarityStar(ref sprite,element,false,0);
					sprite.enabled = true;
				}else{
					sprite.enabled = false;
				}
			}
		}break;	
		}
	}

	/// <summary>
	/// Finds the user's own copy of the territory's main character by its id and returns that
	/// copy's initial_evolve. It is not read from TerritoryData.
	/// </summary>
	private int GetShiroKoukaLevel()
	{
		Network.Api.DataModel.MainCharacter mainCharacter = SingletonBase<Data.UserData>.Instance.GetMainCharacter(objJoushuPopup.Param.TerritoryData.main_character.main_character_id);
	    int shiroKoukaLv = mainCharacter.BaseData.initial_evolve;
	    return shiroKoukaLv;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// イベント送出.
		MSGCMD_ImmediateUpdate();
	}
}
