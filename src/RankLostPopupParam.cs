using UnityEngine;
using System;

/// <summary>
/// 城奪還(ランク機能)ポップアップのパラメータクラス
/// </summary>
public class RankLostPopupParam : PopupParamBase
{
	/// <summary>
	/// 城主にゃんこのユーザにゃんこID
	/// </summary>
	public int NekoID { get; set; }

	/// <summary>
	/// 城主にゃんこのランク
	/// </summary>
	public int NekoRank { get; set; }

	/// <summary>
	/// 城主にゃんこのレベル
	/// </summary>
	public int NekoLevel { get; set; }

	/// <summary>
	/// 有効スキル情報
	/// </summary>
	public string Effect { get; set; }

	/// <summary>
	/// エリアID
	/// </summary>
	public int AreaID { get; set; }

	/// <summary>
	/// 城ID
	/// </summary>
	public int CastleID { get; set; }

	/// <summary>
	/// 更新前の順位
	/// </summary>
	public int PreRank { get; set; }

	/// <summary>
	/// 更新後の順位表示文字列
	/// </summary>
	public string NextRankText { get; set; }

	/// <summary>
	/// 獲得した点数表示文字列
	/// </summary>
	public string AcquiredScoreText { get; set; }

	/// <summary>
	/// 残りの点数表示文字列
	/// </summary>
	public string RestScoreText { get; set; }

	/// <summary>
	/// リベンジ可能時間的な時間
	/// </summary>
	public long RevengeRestTime { get; set; }

	/// <summary>
	/// 閉じるボタン用のコールバック
	/// </summary>
	public Action CallbackCloseBtn { get; set; }

	/// <summary>
	/// リベンジボタン用のコールバック
	/// </summary>
	public Action CallbackRevengeBtn { get; set; }


    public override void Clear()
    {
		base.Clear();

        // int.MinValue is the "no lord" marker; ShowCastleLoadIcon checks NekoID for it.
        NekoID = int.MinValue ;
        NekoRank = int.MinValue ;
        NekoLevel = int.MinValue ;
        // Effect defaults to the literal "Invalid", which would be shown as the skill text if
        // never set.
        Effect = "Invalid";
        AreaID = int.MinValue;
        CastleID = int.MinValue;
		PreRank = int.MinValue;
		// The rank and score strings are not reset here, so a reused param keeps the last values
		// unless they are set again.
		RevengeRestTime = long.MinValue;
        CallbackCloseBtn = null;
        CallbackRevengeBtn = null;
    }
}
