using UnityEngine;
using System;

/// <summary>
/// 城入手(ランク機能)ポップアップのパラメータクラス
/// </summary>
public class RankGetPopupParam : PopupParamBase
{
    public Network.Api.DataModel.Territory territory;

	/// <summary>
	/// Close Btn用のコールバック
	/// </summary>
    public Action CallbackCloseBtn { get; set; }

	/// <summary>
	/// Lord Btn用のコールバック
	/// </summary>
    public Action CallbackLordBtn { get; set; }

    /// <summary>
    /// Clears the territory and both callbacks so a reused param does not carry over the last
    /// popup's values.
    /// </summary>
    public override void Clear()
    {
		base.Clear();
        territory = null;
        CallbackCloseBtn = null;
		CallbackLordBtn = null;
    }
}
