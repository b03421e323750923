using UnityEngine;
using System;

/// <summary>
/// 『他人にこの城・領地を奪われてしまって大変だにゃ・・・』的なメッセージを表示するポップアップのパラメータクラス
/// </summary>
public class RankShogoPopupParam : PopupParamBase
{
	/// <summary>
	/// 新規取得にせよ奪取にせよID
	/// </summary>
	public int ID { get; set; }

	/// <summary>
	/// 新規取得にせよ奪取にせよメッセージ
	/// </summary>
	public string Text { get; set; }

	/// <summary>
	/// 確認後の移行時のコールバック
	/// </summary>
	public Action CallbackOKBtn { get; set; }

    public override void Clear()
    {
		base.Clear();
        // int.MinValue and "Invalid" mark an unset id and text.
        ID = int.MinValue;
        Text = "Invalid";
        CallbackOKBtn = null;
    }
}
