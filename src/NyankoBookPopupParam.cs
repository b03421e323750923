using UnityEngine;
using System;
using Data;
using Data.MasterDataTable;

/// <summary>
/// ねこ図鑑のパラメータ
/// </summary>
public class NyankoBookPopupParam : PopupParamBase
{
    
    /// <summary> 閉じるボタンのコールバック </summary>
    public Action CallbackCloseBtn { get; set; }

    /// <summary> OKボタンのコールバック </summary>
    public Action CallbackOKBtn { get; set; }
            
    /// <summary> 幕フェードアウトのコールバック </summary>
    public Action CallbackFadeout { get; set; }

	/// <summary>
	/// Clear
	/// </summary>
	public override void Clear()
    {
        // Drops all three callbacks so a reused parameter does not call old handlers.
        base.Clear();
        CallbackCloseBtn = null;
        CallbackOKBtn = null;
        CallbackFadeout = null;
    }

    /// <summary>
    /// Param make
    /// </summary>
    public void MakeParam()
    {
    }
}
