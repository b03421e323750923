/*
 * Each instance fills one part of the NekoTokugiS result popup by comparing objNekoTokugiSPopup's
 * PreNyankoData with its NextNyankoData. PreLevelInfo hands the before data to a
 * PartsRootNyankoInfo0. The label ids show the after values, and most of them go blank when the
 * compared field did not change, so only changed lines appear. Start runs the update once.
 */
using UnityEngine;

public class NekoTokugiSPopupParameter : UIParameterComponentBase
{
	//ネコ特技Sポップアップオブジェクト.
	[SerializeField]public NekoTokugiSPopup objNekoTokugiSPopup;
	
	//ID.
	public enum eParamId{
		None	=	0,
		PreLevelInfo,
		AfterLevel,
		AfterAllow,
		AfterSkill,
		AfterExp,
		AfterMaxLuck,
		AfterLuckSlash,
		RewardName,
		AfterLuck,
		AfterLuckAllow,
	}	
	
	[SerializeField] private eParamId paramId;
    
    //--------------------------------.
    
    /// <summary>
	/// Raises the immediate update event.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		if( objNekoTokugiSPopup == null ){
			return;
		}
		
		// Fetched once for all label ids; each of them skips its work when there is no UILabel.
		UILabel	label = base.GetComponent<UILabel>();

		switch( paramId ){
			
		//遷移前のレベルアップ情報.
		case eParamId.PreLevelInfo:{
			PartsRootNyankoInfo0	pr = base.GetComponent<PartsRootNyankoInfo0>();
			if( pr != null ){
				pr.NyankoData = objNekoTokugiSPopup.PreNyankoData;
				pr.ApplyParts();
			}
		}break;
		//レベルアップ後の”レベル”.
		case eParamId.AfterLevel:{
			if( label != null ){
				// Shows the new skill level only when it changed; 3 to 4 shows "4", and an
				// unchanged 3 shows nothing.
				if((objNekoTokugiSPopup.PreNyankoData.skill_level != objNekoTokugiSPopup.NextNyankoData.skill_level)){
					label.text = objNekoTokugiSPopup.NextNyankoData.skill_level.ToString();
				}else{
					label.text = string.Empty;
				}
			}
		}break;
		//レベルアップ後の”可”.
		case eParamId.AfterAllow:{
			if( label != null ){
				if((objNekoTokugiSPopup.PreNyankoData.skill_level != objNekoTokugiSPopup.NextNyankoData.skill_level)){
					label.text = UIDef.GetAllowText();
				}else{
					label.text = string.Empty;
				}
			}
		}break;
		//運強化後の”可”.
		case eParamId.AfterLuckAllow:{
			if( label != null ){
				// The luck ids compare luck, not skill_level, to decide whether to show.
				if((objNekoTokugiSPopup.PreNyankoData.luck != objNekoTokugiSPopup.NextNyankoData.luck)){
					label.text = UIDef.GetAllowText();
				}else{
					label.text = string.Empty;
				}
			}
		}break;
		//レベルアップ後の”スキル効果”.
		case eParamId.AfterSkill:{
			if( label != null ){
				if((objNekoTokugiSPopup.PreNyankoData.skill_level != objNekoTokugiSPopup.NextNyankoData.skill_level)){
					label.text = objNekoTokugiSPopup.NextNyankoData.SkillData.Text;
				}else{
					label.text = string.Empty;
				}
			}
		}break;
		//強化レベルアップ後の”強化成功確率”.
		case eParamId.AfterMaxLuck:{
			if( label != null ){
				// Always written, with no check on whether the value changed; AfterLuck below
				// behaves the same.
				label.text = objNekoTokugiSPopup.NextNyankoData.max_luck.ToString();
			}
		}break;
		//特技報酬名.
		case eParamId.RewardName:{
			if( label != null ){
				label.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(57);
			}
		}break;
		case eParamId.AfterLuckSlash:{
			if( label != null ){
				if((objNekoTokugiSPopup.PreNyankoData.luck != objNekoTokugiSPopup.NextNyankoData.luck)){
					// The slash separator appears only when luck changed, in step with
					// AfterLuckAllow.
					label.text = "/";
				}else{
					label.text = string.Empty;
				}
			}
		}break;
		case eParamId.AfterLuck:{
			if( label != null ){
				label.text = objNekoTokugiSPopup.NextNyankoData.luck.ToString();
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
