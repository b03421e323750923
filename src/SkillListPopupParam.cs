/*
 * Parameter type for the skill list popup; it adds nothing beyond PopupParamBase's own Clear.
 */
using UnityEngine;
using Network.Api.DataModel;

public class SkillListPopupParam : PopupParamBase
{
    // ----------------------------------------
    // コンストラクタ
    public SkillListPopupParam()
    {
    }
    public override void Clear()
    {
        base.Clear();
    }
}
