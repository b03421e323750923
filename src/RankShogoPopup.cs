/*
 * Message popup whose Setup shows the param's Text in m_uiText and keeps the OK callback, which
 * OnTouchOK runs if set.
 */
using UnityEngine;

/// <summary>
/// 『他人にこの城・領地を奪われてしまって大変だにゃ・・・』的なメッセージを表示するポップアップのクラス
/// </summary>
public class RankShogoPopup : PopupBase 
{
	[SerializeField] private UILabel m_uiText;
	private System.Action m_callbackOKBtn;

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
		RankShogoPopupParam customParam = param as RankShogoPopupParam;
        // After Clear without a later assignment, Text is "Invalid" and that string is shown as
        // is.
        m_uiText.text = customParam.Text;
		m_callbackOKBtn = customParam.CallbackOKBtn;
	}

	/// <summary>
	/// 確認ボタン押下時
	/// </summary>
    public void OnTouchOK()
    {
		if (this.m_callbackOKBtn != null)
		{
			this.m_callbackOKBtn();
		}
    }
}
