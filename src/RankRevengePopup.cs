/*
 * Revenge confirmation popup: Setup keeps only the close, OK and cancel callbacks from a
 * RankRevengePopupParam, and each button handler runs its callback when one was set.
 */
using UnityEngine;

/// <summary>
/// リベンジ確認(ランク機能)ポップアップのクラス
/// </summary>
public class RankRevengePopup : PopupBase 
{
	private System.Action m_callbackCloseBtn;
	private System.Action m_callbackOKBtn;
	private System.Action m_callbackCancelBtn;

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnStart()
	{
		Initialize();
	}

	/// <summary>
	/// パラメータをセットアップ.
	/// </summary>
	/// <param name="param">パラメータ.</param>
	public override void Setup(PopupParamBase param)
	{
		// The param's nyanko, area, rank and score fields are not read here; only its three
		// callbacks are used.
		RankRevengePopupParam customParam = param as RankRevengePopupParam;

		m_callbackCloseBtn = customParam.CallbackCloseBtn;
		m_callbackOKBtn = customParam.CallbackOKBtn;
		m_callbackCancelBtn  = customParam.CallbackCancelBtn;
	}

	/// <summary>
	/// 閉じるボタン押下時
	/// </summary>
	public void OnTouchClose()
	{
		// A null callback makes the touch do nothing; the popup is not hidden here.
		if (this.m_callbackCloseBtn !=  null)
		{
			this.m_callbackCloseBtn();
		}
	}

	/// <summary>
	/// はいボタン押下時
	/// </summary>
	public void OnTouchOK()
	{
		if (this.m_callbackOKBtn !=  null)
		{
			this.m_callbackOKBtn();
		}
	}

	/// <summary>
	/// いいえボタン押下時
	/// </summary>
	public void OnTouchCancel()
	{
		if (this.m_callbackCancelBtn !=  null)
		{
			this.m_callbackCancelBtn();
		}
	}
}
