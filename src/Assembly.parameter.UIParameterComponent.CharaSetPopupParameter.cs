/*
 * Each instance of this component sits on one widget of the character-set popup and writes one
 * value from objCharaSetPopup.Param into it, chosen by paramId. Start runs MSGCMD_ImmediateUpdate
 * once, and calling it again redraws the widget from the popup's current Param. If the object has
 * a UILabel, only the text ids are handled. Otherwise the icon, element and rarity ids drive the
 * UISprite or Icon.Icon on the same object. An id with no case, None included, leaves the widget
 * untouched.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharaSetPopupParameter : UIParameterComponentBase
{
	//チャラセットポップアップオブジェクト.
	[SerializeField]public CharaSetPopup objCharaSetPopup;
	
	//ID.
	public enum eParamId{
		None	=	0,
		CastleName,
		MyNyanko,
		MyNekoName,
		MyNekoLevel,
		MyNekoLife,
		MyNekoAtk,
		MyNekoDef,
		MyNekoLifeRev,
		MyNekoAtkRev,
		MyNekoDefRev,
		Tori,
		ToriName,
		ToriLevel,
		HelpNyanko,
		HelpNyankoName,
		HelpNyankoLevel,
		HelpNyankoLife,
		HelpNyankoAtk,
		HelpNyankoDef,
		HelpNyankoLifeRev,
		HelpNyankoAtkRev,
		HelpNyankoDefRev,
		HelpNyankoRare,
		MyNekoLuck,
		ToriLife,
		ToriAtk,
		ToriDef,
		MyNekoElement,
		HelpNekoElement,
		SyukuBonus,
		HelpNyankoB,//ヘルパーにゃんこの画像が使われるもの
	}
	
	/// <summary>
	/// Chosen per object in the inspector; it picks which single value this widget shows.
	/// </summary>
	[SerializeField] private eParamId paramId;
	/// <summary>
	/// Star slot index for HelpNyankoRare, checked against the helper's initial_evolve and
	/// max_evolve to pick how this star is drawn.
	/// </summary>
	[SerializeField] private int	RarePatsNo;
    
    //--------------------------------.
    
    /// <summary>
	/// Raises the immediate update event.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		// Without the popup there is no Param to read, so the widget keeps whatever it already
		// shows.
		if( objCharaSetPopup == null ){
			return;
		}
		
		CharaSetPopupParam	param = objCharaSetPopup.Param;
		
		// The label branch takes priority: an object carrying both a UILabel and a UISprite gets
		// only the text cases, so ids such as Tori or MyNyanko do nothing there.
		UILabel				label = base.GetComponent<UILabel>();
		UISprite			sprite = base.GetComponent<UISprite>();
		if( label != null ){
			switch( paramId ){
			case eParamId.CastleName:{
				Data.MasterData	masterData = SingletonBase<Data.MasterData>.Instance;
				// SetStagetName fills label.text first, and for stage_type 1 that text is then
				// inserted into message 64's format string, so these two steps must stay in this
				// order.
				UIUtil.SetStagetName(ref label,param.StageId);
				
				if(masterData.StagesDatas[param.StageId].stage_type == 1){
					label.text = String.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(64), label.text);
				}
			}break;
			case eParamId.MyNekoName:{
				UIUtil.SetNyankotName(ref label, param.MyNyanko.BaseData);
			}break;
			case eParamId.MyNekoLevel:{
				label.text = (param.MyNyanko.level).ToString();
			}break;
			case eParamId.MyNekoLife:{
				label.text = (param.MyNyanko.LvData.hp).ToString();
			}break;
			case eParamId.MyNekoAtk:{
				label.text = (param.MyNyanko.LvData.attack).ToString();
			}break;
			case eParamId.MyNekoDef:{
				label.text = (param.MyNyanko.LvData.defence).ToString();
			}break;
			case eParamId.MyNekoLifeRev:{
				// The Rev values add the popup's bonus to the level stat; hp 100 with
				// MyNekoLifeRev 20 shows "120".
				label.text = (param.MyNyanko.LvData.hp+param.MyNekoLifeRev).ToString();
			}break;
			case eParamId.MyNekoAtkRev:{
				label.text = (param.MyNyanko.LvData.attack+param.MyNekoAtkRev).ToString();
			}break;
			case eParamId.MyNekoDefRev:{
				label.text = (param.MyNyanko.LvData.defence+param.MyNekoDefRev).ToString();
			}break;
			case eParamId.ToriName:{
				label.text = param.Tori.BaseData.name.ToString();
			}break;
			case eParamId.ToriLevel:{
				label.text = (param.Tori.level).ToString();
			}break;
			case eParamId.HelpNyankoName:{
				// The helper may be absent, and then the helper labels keep their previous text
				// instead of being cleared.
				if( param.HelpNyanko != null && param.HelpNyanko.BaseData != null ){
					label.text = param.HelpNyanko.BaseData.name;
				}
			}break;
			case eParamId.HelpNyankoLevel:{
				if( param.HelpNyanko != null ){
					label.text = (param.HelpNyanko.level).ToString();
				}
			}break;
			case eParamId.HelpNyankoLife:{
				if( param.HelpNyanko != null && param.HelpNyanko.LvData != null ){
					label.text = (param.HelpNyanko.LvData.hp).ToString();
				}
			}break;
			case eParamId.HelpNyankoAtk:{
				if( param.HelpNyanko != null && param.HelpNyanko.LvData != null ){
					label.text = (param.HelpNyanko.LvData.attack).ToString();
				}
			}break;
			case eParamId.HelpNyankoDef:{
				if( param.HelpNyanko != null && param.HelpNyanko.LvData != null ){
					label.text = (param.HelpNyanko.LvData.defence).ToString();
				}
			}break;
			case eParamId.HelpNyankoLifeRev:{
				label.text = ("todo");
			}break;
			case eParamId.HelpNyankoAtkRev:{
				label.text = ("todo");
			}break;
			case eParamId.HelpNyankoDefRev:{
				label.text = ("todo");
			}break;
			case eParamId.MyNekoLuck:{
				label.text = (param.MyNyanko.luck).ToString();
			}break;
			case eParamId.ToriLife:{
				// Tori stats come from SkillLvData, not LvData as the nyanko stats do.
				label.text = (param.Tori.SkillLvData.hp).ToString();
			}break;
			case eParamId.ToriAtk:{
				label.text = (param.Tori.SkillLvData.attack).ToString();
			}break;
			case eParamId.ToriDef:{
				label.text = (param.Tori.SkillLvData.defence).ToString();
			}break;
			case eParamId.SyukuBonus:{
				Data.MasterData	masterData = SingletonBase<Data.MasterData>.Instance;
				// Bonuses are looked up by the series of the main character paired with the
				// support character id, not by the character id itself.
				int	seriesId = DataUtil.GetSeriesIdFromNyankoId(param.MyMainCharacterId);
				List<Data.BestPartnerBonusData> listBestPartnerBonus = masterData.GetBestPartnerBonusData(seriesId,param.MySupportCharacterId);
				// With no matching bonus the whole SyukumeiObject is hidden and this label's text
				// is left as it was.
				if(listBestPartnerBonus.Count == 0){
					objCharaSetPopup.SyukumeiObject.SetActive(false);
				}else{
					objCharaSetPopup.SyukumeiObject.SetActive(true);
					// Sorts ascending by id (a.id - b.id), so entry 0 is the bonus with the lowest
					// id.
					listBestPartnerBonus.Sort((a,b)=>a.id-b.id);
					
					if(listBestPartnerBonus.Count == 1){
						// The skill description is always taken at level 1 here.
						label.text = DataUtil.GetSkillDescription(listBestPartnerBonus[0].skill_id, 1);
					}else if(listBestPartnerBonus.Count > 1){
						// With two or more bonuses the first entry by id is shown and a suffix
						// marks that there are more.
						label.text = DataUtil.GetSkillDescription(listBestPartnerBonus[0].skill_id, 1);
						label.text += " 他";
					}
				}
			}break;
			}
		}else{
		    // No UILabel on this object: handle the ids that draw sprites or icons.
		    switch( paramId ) {
		    case eParamId.Tori: {
                    Icon.Icon icon = base.GetComponent<Icon.Icon>();
					// A support id of 0 means no support character, so the icon is not initialized
					// and the sprite stays as it is.
					if (icon != null && param.MySupportCharacterId != 0) {
                        // The icon takes the sprite's depth so it draws in the same layer, and the
                        // sprite is then disabled so only the icon shows; 10 is used when there is
                        // no sprite.
                        int depth = 10;
                        if (sprite != null) {
                            depth = sprite.depth;
                            sprite.enabled = false;
                        }
                        icon.Initialize(Icon.Category.Pet, param.MySupportCharacterId,
                                        Icon.Size.L, depth, 0);
                    }
                    break;
                }
			case eParamId.HelpNyanko: {
                    Icon.Icon icon = base.GetComponent<Icon.Icon>();
					// Presence is judged by HelperMainCharacterId, but the icon is drawn from
					// HelperIconId.
					if (icon != null && param.HelperMainCharacterId != 0) {
                        int depth = 10;
                        if (sprite != null) {
                            depth = sprite.depth;
                            sprite.enabled = false;
                        }
                        icon.Initialize(Icon.Category.Character, param.HelperIconId,
                                        Icon.Size.S, depth, 0);
                    }
                    break;
                }
			// Same as HelpNyanko but with the large icon size.
			case eParamId.HelpNyankoB: {
                    Icon.Icon icon = base.GetComponent<Icon.Icon>();
					if (icon != null && param.HelperMainCharacterId != 0) {
                        int depth = 10;
                        if (sprite != null) {
                            depth = sprite.depth;
                            sprite.enabled = false;
                        }
                        icon.Initialize(Icon.Category.Character, param.HelperIconId,
                                        Icon.Size.L, depth, 0);
                    }
                    break;
                }
			case eParamId.MyNekoElement:{
				// Shows the element of the player's character; HelpNekoElement below does the same
				// with the helper's element.
				UIUtil.SetElement(ref sprite,(int)param.Element);
			}break;
			case eParamId.HelpNekoElement:{
				UIUtil.SetElement(ref sprite,(int)param.HelpElement);
			}break;
			case eParamId.MyNyanko:{
				Icon.Icon icon = base.GetComponent<Icon.Icon>();
				if ( icon != null && param.MyMainCharacterId != 0 ) {
					int depth = 10;
					if ( sprite != null ) {
						depth = sprite.depth;
						sprite.enabled = false;
					}
                    icon.Initialize(Icon.Category.Character, param.MyIconId, Icon.Size.L, depth, 0);
                }
			}break;
			case eParamId.HelpNyankoRare:{
				// The helper or its BaseData may be null, and then the star sprite is left
				// unchanged.
				Data.NyankoDamaBaseData baseData = param.HelpNyanko != null ? param.HelpNyanko.BaseData : null;
				if(baseData == null){ break; }
				// Slots up to initial_evolve get the true variant, slots up to max_evolve the
				// false one, later slots are hidden; with initial_evolve 2 and max_evolve 4, slots
				// 1–2 are true, 3–4 false, 5 hidden.
				if(RarePatsNo <= baseData.initial_evolve){
					sprite.enabled = true;
					UIUtil.SetRarityStar(ref sprite,baseData.element,true,0);
				}else if(RarePatsNo <= baseData.max_evolve){
					UIUtil.SetRarityStar(ref sprite,baseData.element,false,0);
					sprite.enabled = true;
				}else{
					sprite.enabled = false;
				}
			}break;
			}
		}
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
