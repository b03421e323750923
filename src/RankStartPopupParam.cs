/*
 * Values read by RankStartPopup.Setup.
 */
using UnityEngine;
using System;

/// <summary>
/// ランクマッチ開始前ポップアップのパラメータクラス
/// </summary>
public class RankStartPopupParam : PopupParamBase
{
	//! 領域
	public string GradeText { get; set; }

	//! コメント
	public string CommentText { get; set; }

    public string EffectivePeriodFrom { get; set; }
    public string EffectivePeriodTo { get; set; }

    public int TerritoryId { get; set; }
    public int GradeId { get; set; }
    public int PreviousGradeId { get; set; }

	//! OKボタン用のコールバック
	public Action OkBtnCallback { get; set; }

    /// <summary>
    /// Clear resets only the two texts and the callback; the period strings and the territory and
    /// grade IDs keep their earlier values.
    /// </summary>
    public override void Clear()
    {
		base.Clear();
        GradeText = "Invalid" ;
        CommentText = "Invalid" ;
		OkBtnCallback = null;
	}
}
