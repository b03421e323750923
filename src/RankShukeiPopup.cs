/*
 * Period-summary popup: Setup writes the previous grade, castle count, highest rank and its score
 * from a RankShukeiPopupParam as plain integers into four labels, and keeps the next and confirm
 * callbacks for the button handlers.
 */
using UnityEngine;

/// <summary>
/// 期間集計ポップアップのクラス
/// </summary>
public class RankShukeiPopup : PopupBase 
{
	[SerializeField] private UILabel m_uiPreGrade;
	[SerializeField] private UILabel m_uiPreCastleNum;
	[SerializeField] private UILabel m_uiHighestRank;
	[SerializeField] private UILabel m_uiHighestScore;

	private System.Action m_callbackOKBtn;
	private System.Action m_callbackConfirmBtn;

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
		RankShukeiPopupParam customParam = param as RankShukeiPopupParam;
		
		// 前期記録
		m_uiPreGrade.text = customParam.PreGrade.ToString();
		// Values left at the int.MinValue set by Clear are shown literally as "-2147483648";
		// NekoID and HighestRankCastleID are never displayed.
		m_uiPreCastleNum.text = customParam.PreCastleNum.ToString();
        m_uiHighestRank.text = customParam.HighestRank.ToString();
        m_uiHighestScore.text = customParam.HighestScore.ToString();

		m_callbackOKBtn = customParam.CallbackOKBtn;
		m_callbackConfirmBtn = customParam.CallbackConfirmBtn;
	}

	/// <summary>
	/// 次へボタン押下時
	/// </summary>
	public void OnTouchOK()
	{
		// Null callbacks make either button a no-op.
		if (this.m_callbackOKBtn != null)
		{
			this.m_callbackOKBtn();
		}
	}

	/// <summary>
	/// 確認ボタン押下時
	/// </summary>
	public void OnTouchConfirm()
	{
		if (this.m_callbackConfirmBtn != null)
		{
			this.m_callbackConfirmBtn();
		}
	}
}
