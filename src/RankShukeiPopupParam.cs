using UnityEngine;
using System;

/// <summary>
/// 今期ランク成績ポップアップのパラメータクラス
/// </summary>
public class RankShukeiPopupParam : PopupParamBase
{
	/// <summary>
	/// 表示するにゃんこの持ちユーザーにゃんたちID.Noneだと前が表示される
	/// </summary>
	public int NekoID { get; set; }

	/// <summary>
	/// 前期グレード
	/// </summary>
	public int PreGrade { get; set; }

	/// <summary>
	/// 前期取得城数
	/// </summary>
	public int PreCastleNum { get; set; }

	/// <summary>
	/// 前期ランク順位最高の城のID
	/// </summary>
	public int HighestRankCastleID { get; set; }

	/// <summary>
	/// 前期ランク順位
	/// </summary>
	public int HighestRank { get; set; }

	/// <summary>
	/// 前期ランク順位の時の点数
	/// </summary>
	public int HighestScore { get; set; }

	/// <summary>
	/// 次へボタン押下時のコールバック
	/// </summary>
	public Action CallbackOKBtn { get; set; }

	/// <summary>
	/// 確認ボタン押下時のコールバック
	/// </summary>
	public Action CallbackConfirmBtn { get; set; }

    public override void Clear()
    {
		base.Clear();
        // Every number is set to int.MinValue when cleared, and the popup prints it as is if it is
        // not set again.
        NekoID = int.MinValue;
		PreGrade = int.MinValue;
		PreCastleNum = int.MinValue;
		HighestRankCastleID = int.MinValue;
		HighestRank = int.MinValue;
		HighestScore = int.MinValue;
        CallbackOKBtn = null;
		CallbackConfirmBtn = null;
    }
}
