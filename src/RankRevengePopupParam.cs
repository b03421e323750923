using UnityEngine;
using System;

/// <summary>
/// リベンジ確認(ランク機能)ポップアップのパラメータクラス
/// </summary>
public class RankRevengePopupParam : PopupParamBase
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
	/// 更新後の順位
	/// </summary>
	public int NextRank { get; set; }

	/// <summary>
	/// 獲得した点数
	/// </summary>
	public int AcquiredScore { get; set; }

	/// <summary>
	/// 残りの点数
	/// </summary>
	public int RestScore { get; set; }

	/// <summary>
	/// リベンジ可能時間的な時間
	/// </summary>
	public long RevengeRestTime { get; set; }

	/// <summary>
	/// 閉じるボタン用のコールバック
	/// </summary>
	public Action CallbackCloseBtn { get; set; }

	/// <summary>
	/// はいボタン用のコールバック
	/// </summary>
	public Action CallbackOKBtn { get; set; }

	/// <summary>
	/// キャンセルボタン用のコールバック
	/// </summary>
	public Action CallbackCancelBtn { get; set; }

    public override void Clear()
    {
		base.Clear();

        // Every number is set to its MinValue as an unset marker, and Effect to "Invalid".
        NekoID = int.MinValue;
        NekoRank = int.MinValue;
        NekoLevel = int.MinValue;
        Effect = "Invalid";
        AreaID = int.MinValue;
        CastleID = int.MinValue;
		PreRank = int.MinValue;
		NextRank = int.MinValue;
		AcquiredScore = int.MinValue;
		RestScore = int.MinValue;
		RevengeRestTime = long.MinValue;
        // All three callbacks are cleared so old handlers do not fire on a reused param.
        CallbackCloseBtn = null;
        CallbackOKBtn = null;
        CallbackCancelBtn = null;
    }
}
