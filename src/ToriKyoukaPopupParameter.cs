/*
 * Writes one value of the before-and-after enhancement comparison into the UILabel on its own
 * GameObject. The value is chosen by the serialized paramId and read from PreToriData and
 * NextToriData of the linked ToriKyoukaPopup. Start runs the update once, so the popup's Setup
 * must already have built both data objects. Stat values after enhancement are wrapped in the NGUI
 * color tag [ff0000]...[-] only when they differ from before, while the new level is always
 * wrapped. Several after-side labels and arrows are blanked when the levels or the compared values
 * match.
 */
using R2D;

/// <summary>
/// とり強化演出ポップアップのパラメータ表示.
/// </summary>
public class ToriKyoukaPopupParameter : UIParameterComponentBase
{
    /// <summary>
    /// Selects the label content: Pre entries show the old tori and Up entries the new one. None,
    /// and unlisted values, leave the label unchanged.
    /// </summary>
    public enum eParamId
    {
        None = 0,
        PreLevel,
        UpLevel,
        preParam,
        UpParam,
        LvArrowText,
        SkillArrowText,
        PreScore,
        UpScore,
        PreAtk,
        UpAtk,
        PreHP,
        UpHP,
        PreDef,
        UpDef,
        RewardName,
    }

    [UnityEngine.SerializeField]
    public ToriKyoukaPopup objToriKyoukaPopup;
    [UnityEngine.SerializeField]
    eParamId paramId;

    public override void MSGCMD_ImmediateUpdate() 
    {
        // Nothing is written when no popup is linked or this object has no UILabel.
        if (null == objToriKyoukaPopup)
        {
            return;
        }

        UILabel cmpLabel = GetComponent<UILabel>();

        switch(paramId)
        {
        case eParamId.PreLevel:
            if (cmpLabel != null)
            {
                cmpLabel.text = objToriKyoukaPopup.PreToriData.level.ToString();
            }
            break;
        case eParamId.UpLevel:
            if (cmpLabel != null)
            {
                // The new level is always shown in red, e.g. level 4 becomes "[ff0000]4[-]", even
                // when it equals the old level.
                cmpLabel.text = "[ff0000]"+objToriKyoukaPopup.NextToriData.level.ToString()+"[-]";
            }
            break;
        case eParamId.preParam:
            if (cmpLabel != null)
            {
                // Old skill description, using the old tori's skill ID and level.
                cmpLabel.text = DataUtil.GetSkillDescription(objToriKyoukaPopup.PreToriData.BaseData.skill_id, objToriKyoukaPopup.PreToriData.level);
            }
            break;
        case eParamId.UpParam:
            if (cmpLabel != null)
            {
                // Starts empty and gets the new skill description only if the skill's parameter
                // changes between the two levels.
                cmpLabel.text = string.Empty;

                // Both lookups use the new tori's skill ID, once at the old level and once at the
                // new.
                var intLevel1 = DataUtil.GetSkillIntParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.PreToriData.level);
                var intLevel2 = DataUtil.GetSkillIntParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.NextToriData.level);
                // When the integer parameter at the old level is nonzero, it decides alone: e.g.
                // 10 at level 3 and 12 at level 4 shows the level-4 description, while 10 and 10
                // leaves the label empty.
                if (intLevel1 != 0)
                {
                    if (intLevel1 != intLevel2)
                    {
                        cmpLabel.text = DataUtil.GetSkillDescription(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.NextToriData.level);
                    }
                }
                else
                {
                    // With a zero integer parameter, the float parameter is used instead; it must
                    // be nonzero at the old level and differ at the new one, so both zero leaves
                    // the label empty.
                    var floatLevel1 = DataUtil.GetSkillFloatParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.PreToriData.level);
                    var floatLevel2 = DataUtil.GetSkillFloatParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.NextToriData.level);
                    if (floatLevel1 != 0 && floatLevel1 != floatLevel2)
                    {
                        cmpLabel.text = DataUtil.GetSkillDescription(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.NextToriData.level);
                    }
                }
            }
            break;
        case eParamId.LvArrowText:
            if (cmpLabel != null)
            {
                // The level arrow is hidden when both levels are equal.
                if (objToriKyoukaPopup.PreToriData.level == objToriKyoukaPopup.NextToriData.level)
                {
                    cmpLabel.text = string.Empty;
                }
                else
                {
                    cmpLabel.text = UIDef.GetAllowText();
                }
            }
            break;
        case eParamId.SkillArrowText:
            if (cmpLabel != null)
            {
                // The arrow is shown by default and removed only when the compared parameter is
                // unchanged.
                cmpLabel.text = UIDef.GetAllowText();
                var intLevel1 = DataUtil.GetSkillIntParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.PreToriData.level);
                var intLevel2 = DataUtil.GetSkillIntParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.NextToriData.level);
                // Unlike UpParam, the zero test here is on the new level's integer parameter; when
                // it is nonzero, equal values at both levels clear the arrow.
                if (intLevel2 != 0)
                {
                    if (intLevel1 == intLevel2)
                    {
                        cmpLabel.text = string.Empty;
                    }
                }
                else
                {
                    // With a zero integer parameter the float values decide; if the new float
                    // value is also zero the arrow stays, e.g. 0 and 0 keeps it shown.
                    var floatLevel1 = DataUtil.GetSkillFloatParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.PreToriData.level);
                    var floatLevel2 = DataUtil.GetSkillFloatParam(objToriKyoukaPopup.NextToriData.BaseData.skill_id, objToriKyoukaPopup.NextToriData.level);
                    if (floatLevel2 != 0 && floatLevel1 == floatLevel2)
                    {
                        cmpLabel.text = string.Empty;
                    }
                }
            }
            break;
        case eParamId.PreAtk:
            if (cmpLabel != null)
            {
               cmpLabel.text = objToriKyoukaPopup.PreToriData.SkillLvData.attack.ToString();
            }
            break;
        case eParamId.UpAtk:
            if (cmpLabel != null)
            {
                // At equal levels the new-attack label is blank; otherwise the new value is shown,
                // red only if it differs, e.g. 120 to 135 gives "[ff0000]135[-]" and 120 to 120
                // gives "120".
                if (objToriKyoukaPopup.PreToriData.level == objToriKyoukaPopup.NextToriData.level)
                {
                    cmpLabel.text = string.Empty;
                }
                else
                {
                    var intLevel1 = objToriKyoukaPopup.PreToriData.SkillLvData.attack;
                    var intLevel2 = objToriKyoukaPopup.NextToriData.SkillLvData.attack;
                    if (intLevel2 != intLevel1)
                    {
                        cmpLabel.text = "[ff0000]"+intLevel2.ToString()+"[-]";
                    }
                    else
                    {
                        cmpLabel.text = intLevel2.ToString();
                    }
               }
            }
            break;
        case eParamId.PreScore:
            if (cmpLabel != null)
            {
               cmpLabel.text = objToriKyoukaPopup.PreToriData.SkillLvData.score_bonus.ToString() + "%";
            }
            break;
        case eParamId.UpScore:
            if (cmpLabel != null)
            {
                if (objToriKyoukaPopup.PreToriData.level == objToriKyoukaPopup.NextToriData.level)
                {
                    cmpLabel.text = string.Empty;
                }
                else
                {
                    var intLevel1 = objToriKyoukaPopup.PreToriData.SkillLvData.score_bonus;
                    var intLevel2 = objToriKyoukaPopup.NextToriData.SkillLvData.score_bonus;
                    if (intLevel2 != intLevel1)
                    {
                        // The percent sign sits outside the color tag, e.g. 15 to 20 gives
                        // "[ff0000]20[-]%".
                        cmpLabel.text = "[ff0000]"+intLevel2.ToString()+"[-]%";
                    }
                    else
                    {
                        cmpLabel.text = intLevel2.ToString() + "%";
                    }
               }
            }
            break;
        case eParamId.PreHP:
            if (cmpLabel != null)
            {
               cmpLabel.text = objToriKyoukaPopup.PreToriData.SkillLvData.hp.ToString();
            }
            break;
        case eParamId.UpHP:
            if (cmpLabel != null)
            {
                // Same rule as attack: blank at equal levels, and red only when the HP value
                // changes.
                if (objToriKyoukaPopup.PreToriData.level == objToriKyoukaPopup.NextToriData.level)
                {
                    cmpLabel.text = string.Empty;
                }
                else
                {
                    var intLevel1 = objToriKyoukaPopup.PreToriData.SkillLvData.hp;
                    var intLevel2 = objToriKyoukaPopup.NextToriData.SkillLvData.hp;
                    if (intLevel2 != intLevel1)
                    {
                        cmpLabel.text = "[ff0000]"+intLevel2.ToString()+"[-]";
                    }
                    else
                    {
                        cmpLabel.text = intLevel2.ToString();
                    }
               }
            }
            break;
        case eParamId.PreDef:
            if (cmpLabel != null)
            {
               cmpLabel.text = objToriKyoukaPopup.PreToriData.SkillLvData.defence.ToString();
            }
            break;
        case eParamId.UpDef:
            if (cmpLabel != null)
            {
                // Same rule for defence: blank at equal levels, and red only when the value
                // changes.
                if (objToriKyoukaPopup.PreToriData.level == objToriKyoukaPopup.NextToriData.level)
                {
                    cmpLabel.text = string.Empty;
                }
                else
                {
                    var intLevel1 = objToriKyoukaPopup.PreToriData.SkillLvData.defence;
                    var intLevel2 = objToriKyoukaPopup.NextToriData.SkillLvData.defence;
                    if (intLevel2 != intLevel1)
                    {
                        cmpLabel.text = "[ff0000]"+intLevel2.ToString()+"[-]";
                    }
                    else
                    {
                        cmpLabel.text = intLevel2.ToString();
                    }
               }
            }
            break;
        case eParamId.RewardName:
            if (cmpLabel != null)
            {
                // The reward heading is fixed master-data message text looked up by ID, not the
                // popup's m_name.
                cmpLabel.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(58);
            }
            break;
        }
    }

	public void Start()
	{
		MSGCMD_ImmediateUpdate();
	}
}
