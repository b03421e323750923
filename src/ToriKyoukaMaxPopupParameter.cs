/*
 * Fills the UILabel on its own GameObject with one value of ToriKyoukaMaxPopup's tori, chosen by
 * the serialized paramId; Start runs the update once.
 */
using R2D;

/// <summary>
/// とり強化上限ポップアップのパラメータ表示.
/// </summary>
public class ToriKyoukaMaxPopupParameter : UIParameterComponentBase
{
    /// <summary>
    /// Selects the label content; None, and any value without a case, leave the label unchanged.
    /// </summary>
    public enum eParamId
    {
        None = 0,
        UpLevel,
        LvArrowText,
        UpScore,
        UpAtk,
        UpHP,
        UpDef,
        RewardName,
    }

    [UnityEngine.SerializeField]
    public ToriKyoukaMaxPopup objToriKyoukaPopup;
    [UnityEngine.SerializeField]
    eParamId paramId;

    public override void MSGCMD_ImmediateUpdate() 
    {
        // Nothing is written when no popup is linked or this object has no UILabel; the popup's
        // ToriData must already be set by Setup, since the cases read it directly.
        if (null == objToriKyoukaPopup)
        {
            return;
        }

        UILabel cmpLabel = GetComponent<UILabel>();

        switch(paramId)
        {
        case eParamId.UpLevel:
            if (cmpLabel != null)
            {
                cmpLabel.text = objToriKyoukaPopup.ToriData.level.ToString();
            }
            break;
        case eParamId.LvArrowText:
            if (cmpLabel != null)
            {
                cmpLabel.text = UIDef.GetAllowText();
            }
            break;
        case eParamId.UpAtk:
            if (cmpLabel != null)
            {
               cmpLabel.text = objToriKyoukaPopup.ToriData.SkillLvData.attack.ToString();
            }
            break;
        case eParamId.UpScore:
            if (cmpLabel != null)
            {
               // The score bonus gets a percent sign, e.g. 15 becomes "15%".
               cmpLabel.text = objToriKyoukaPopup.ToriData.SkillLvData.score_bonus.ToString() + "%";
            }
            break;
        case eParamId.UpHP:
            if (cmpLabel != null)
            {
               cmpLabel.text = objToriKyoukaPopup.ToriData.SkillLvData.hp.ToString();
            }
            break;
        case eParamId.UpDef:
            if (cmpLabel != null)
            {
               cmpLabel.text = objToriKyoukaPopup.ToriData.SkillLvData.defence.ToString();
            }
            break;
        case eParamId.RewardName:
            if (cmpLabel != null)
            {
                // The reward heading is fixed master-data message text, not the popup's m_name.
                cmpLabel.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(60);
            }
            break;
        }
    }

	public void Start()
	{
		MSGCMD_ImmediateUpdate();
	}
}
