/*
 * Popup shown before a rank match. OnStart looks up its labels and sprites by child path. Setup
 * then fills them from a RankStartPopupParam: grade and comment texts, effective period dates,
 * territory and grade sprites, and an up or down marker that compares the current grade with the
 * previous one. The OK handler runs the stored callback.
 */
using Network;
using UnityEngine;

/// <summary>
/// ランクマッチ開始前ポップアップのクラス
/// </summary>
public class RankStartPopup : PopupBase 
{
	/// <summary>
	/// 取得した領域を表示するラベル	
	/// </summary>
	private UILabel m_uiGradeText;

	/// <summary>
	/// 取得した領域に対するコメント文章を表示するラベル
	/// </summary>
	private UILabel m_uiCommentText;

	private UILabel m_EffectivePeriodFromText;
    private UILabel m_EffectivePeriodToText;
    private UISprite m_TerritorySprite;
    private UISprite m_GradeSprite;
    private UISprite m_GradeUpDownSprite;

	/// <summary>
	/// はいボタン用のコールバック
	/// </summary>
	private System.Action m_okBtnCallback;

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnStart()
	{
		base.OnStart();

		// These child paths must exist under the popup; FindChild returns null for a missing path
		// and the GetComponent call then throws.
		m_uiGradeText = this.transform.FindChild("grade/text_grade").GetComponent<UILabel>();
		m_uiCommentText = this.transform.FindChild("fukidasi/text_comment").GetComponent<UILabel>();
        m_EffectivePeriodFromText = this.transform.FindChild("date/text_date_from").GetComponent<UILabel>();
        m_EffectivePeriodToText = this.transform.FindChild("date/text_date_to").GetComponent<UILabel>();
        m_TerritorySprite = this.transform.FindChild("fukidasi/waku/img_shiro").GetComponent<UISprite>();
        m_GradeSprite = this.transform.FindChild("grade/img_grade").GetComponent<UISprite>();
        m_GradeUpDownSprite = this.transform.FindChild("grade/img_updown").GetComponent<UISprite>();
	}

	/// <summary>
	/// パラメータをセットアップ.
	/// </summary>
	/// <param name="param">パラメータ.</param>
	public override void Setup(PopupParamBase param)
	{
		RankStartPopupParam customParam = param as RankStartPopupParam;
		
		// The fields are null until OnStart has run, so if Setup comes first each of these checks
		// skips its widget.
		if(null != m_uiGradeText)
		{
			m_uiGradeText.text = customParam.GradeText;
		}

		if(null != m_uiCommentText)
		{
            m_uiCommentText.text = customParam.CommentText;
		}

        if (m_EffectivePeriodFromText != null)
        {
            System.DateTime date = Utils.MysqlDateTime2DateTime(customParam.EffectivePeriodFrom);
            // DateTime.MinValue from the conversion is treated as no date and clears the label;
            // otherwise the label shows month/day and 24-hour time.
            if (!date.Equals(System.DateTime.MinValue))
                m_EffectivePeriodFromText.text = date.ToString("MM/dd HH:mm");
            else
                m_EffectivePeriodFromText.text = string.Empty;
        }

        if (m_EffectivePeriodToText != null)
        {
            System.DateTime date = Utils.MysqlDateTime2DateTime(customParam.EffectivePeriodTo);
            if (!date.Equals(System.DateTime.MinValue))
                m_EffectivePeriodToText.text = date.ToString("MM/dd HH:mm");
            else
                m_EffectivePeriodToText.text = string.Empty;
        }

        if (m_TerritorySprite != null)
        {
            m_TerritorySprite.spriteName = UIDef.GetCastleSpriteName(customParam.TerritoryId, UIDef.CastleNameType.MF);
            m_TerritorySprite.MakePixelPerfect();
        }

        if (m_GradeSprite != null)
        {
            // Grade sprite names are built from the ID, e.g. GradeId 3 gives "rank3".
            m_GradeSprite.spriteName = "rank" + customParam.GradeId;
            m_GradeSprite.MakePixelPerfect();
        }

        if (m_GradeUpDownSprite != null)
        {
            // A higher GradeId than before, e.g. 4 after 3, shows "i_up" and a lower one "i_down";
            // equal IDs disable the marker and leave its previous sprite name.
            if (customParam.GradeId > customParam.PreviousGradeId)
                m_GradeUpDownSprite.spriteName = "i_up";
            else if (customParam.GradeId < customParam.PreviousGradeId)
                m_GradeUpDownSprite.spriteName = "i_down";
            else
                m_GradeUpDownSprite.enabled = false;
            m_GradeUpDownSprite.MakePixelPerfect();
        }

		m_okBtnCallback = customParam.OkBtnCallback;
	}

	/// <summary>
	/// はいボタン押下時
	/// </summary >
	public void OnTouchOK()
	{
        if (this.m_okBtnCallback != null)
		{
			this.m_okBtnCallback();
		}
	}
}
