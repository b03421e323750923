/*
 * Each instance drives one part of the nyanko detail popup, chosen by paramId. Some ids hand
 * objNekoShosaiPopup's nyanko and tori data to a PartsRoot component and call ApplyParts. Others
 * copy popup strings into a UILabel, or show, hide and place the partner-bonus windows. Start runs
 * the update once, and nothing happens while the popup or its Param is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class NekoShosaiPopupParameter : UIParameterComponentBase
{
	//ネコ詳細ポップアップオブジェクト.
	[SerializeField]public NekoShosaiPopup objNekoShosaiPopup;

	//ID.
	public enum eParamId{
		None	=	0,
		UserInfo,
		NekoInfo,
		BestPartnerInfo,
		ButtonInfo,
		BestPartnerOnWindow,
		BestPartnerOffWindow,
		BestPartnerCondition,
		EvolutionMessage,
		BestPartnerOnMessage,
	}		
	
	[SerializeField] private eParamId paramId;
    
    //--------------------------------.
    
    /// <summary>
	/// Raises the immediate update event.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		if( objNekoShosaiPopup == null ){
			return;
		}
		
		if( objNekoShosaiPopup.Param == null ){
			return;
		}
		
		switch( paramId ){
			
		//ユーザー情報.
		case eParamId.UserInfo:{
			PartsRootUserInfo0 pr = base.GetComponent<PartsRootUserInfo0>();
			if( pr != null ){
				// No data is passed here; the user info part is only asked to redraw.
				pr.ApplyParts();
			}
		}break;
		//ネコ情報.
		case eParamId.NekoInfo:{
			PartsRootNyankoInfo0 pr = base.GetComponent<PartsRootNyankoInfo0>();
			if( pr != null ){
				pr.NyankoData = objNekoShosaiPopup.NyankoData;
				pr.ApplyParts();
			}
		}break;
		//援助鳥情報.
		case eParamId.BestPartnerInfo:{
			PartsRootBestPartnerInfo0 pr = base.GetComponent<PartsRootBestPartnerInfo0>();
			if( pr != null ){
				pr.NyankoData = objNekoShosaiPopup.NyankoData;
				pr.ToriData = objNekoShosaiPopup.ToriData;
				pr.ApplyParts();
			}
		}break;
		//ボタン情報.
		case eParamId.ButtonInfo:{
			PartsRootNyankoButtonState0 pr = base.GetComponent<PartsRootNyankoButtonState0>();
			if( pr != null ){
				// Works on a clone so raising level and skill_level by one does not change the
				// popup's own data; level 5 gives the button part a copy at level 6.
				pr.NyankoData = objNekoShosaiPopup.NyankoData.Clone();
				pr.NyankoData.level = objNekoShosaiPopup.NyankoData.level+1;
				pr.NyankoData.skill_level = objNekoShosaiPopup.NyankoData.skill_level+1;
				pr.ApplyParts();
			}
		}break;
		//相性ボーナスウィンドウ.
		case eParamId.BestPartnerOnWindow:{
			bool	enable = objNekoShosaiPopup.IsInvokeBestPartnerBonus;
			// The On window is shown only while the bonus is active, and the Off window uses the
			// negation, so exactly one of the pair is visible.
			gameObject.SetActive(enable);
			
			if(enable){
				//２つ表示されると説明文を下に下げる.
				List<Data.BestPartnerBonusData> lisBestPartnerBonus = SingletonBase<Data.MasterData>.Instance.GetBestPartnerBonusData(objNekoShosaiPopup.NyankoData.SeriesId,objNekoShosaiPopup.ToriData.support_character_id);
				// One bonus places the window at y 160 and two at y 150; any other count keeps the
				// current position.
				if(lisBestPartnerBonus.Count == 1){
					gameObject.transform.localPosition = new Vector3(0,160,0);
				}else if(lisBestPartnerBonus.Count == 2){
					gameObject.transform.localPosition = new Vector3(0,150,0);
				}
			}
		}break;
		//相性ボーナスウィンドウ.
		case eParamId.BestPartnerOffWindow:{
			bool enable = !objNekoShosaiPopup.IsInvokeBestPartnerBonus;
			gameObject.SetActive(enable);
			
			if(enable){
				//２つ表示されると説明文を下に下げる.
				List<Data.BestPartnerBonusData> lisBestPartnerBonus = SingletonBase<Data.MasterData>.Instance.GetBestPartnerBonusData(objNekoShosaiPopup.NyankoData.SeriesId,objNekoShosaiPopup.ToriData.support_character_id);
				if(lisBestPartnerBonus.Count == 1){
					gameObject.transform.localPosition = new Vector3(0,160,0);
				}else if(lisBestPartnerBonus.Count == 2){
					gameObject.transform.localPosition = new Vector3(0,150,0);
				}
			}
		}break;
		case eParamId.BestPartnerCondition:{
			UILabel	label = base.GetComponent<UILabel>();
			if( label != null ){
				// The condition text is shown only while the bonus is inactive, and it is cleared
				// when the bonus is active.
				if( objNekoShosaiPopup.IsInvokeBestPartnerBonus == false ){
					label.text = objNekoShosaiPopup.BestPartnerCondition;
				}else{
					label.text = string.Empty;
				}
			}
		}break;
		case eParamId.EvolutionMessage:{
			UILabel	label = base.GetComponent<UILabel>();
			if( label != null ){
				label.text = objNekoShosaiPopup.EvolutionMessage;
			}
		}break;
		case eParamId.BestPartnerOnMessage:{
			UILabel	label = base.GetComponent<UILabel>();
			if( label != null ){
				label.text = objNekoShosaiPopup.BestPartnerInvoke;
			}
		}break;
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
