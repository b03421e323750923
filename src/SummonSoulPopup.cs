using UnityEngine;

/// <summary>
/// 召喚ポップアップパラメータ
/// </summary>
public class SummonSoulPopupParam : PopupParamBase {
	/// <summary>
	/// 魂数
	/// </summary>
	public int SoulNum { get; set; }
	
	#region コールバック

	/// <summary>
	/// 閉じるボタンをクリック
	/// </summary>
	/// <value>The callback close button.</value>
	public System.Action CallbackCloseButton { get; set; }

	#endregion
}

/// <summary>
/// 召喚ポップアップ
/// </summary>
public class SummonSoulPopup : PopupBase {


	[SerializeField] private UILabel soulNumText;


	/// <summary>
	/// 親側よりパースしたパラメータ
	/// </summary>
	private SummonSoulPopupParam Param;


	public override void Setup(PopupParamBase param) {
		base.Setup(param);
		this.Param = param as SummonSoulPopupParam;

		if ( soulNumText!=null ) {
			// Without the soulNumText label the count is not shown, but Param is still stored for
			// the close button.
			soulNumText.text = string.Format("獲得した魂：{0}個", this.Param.SoulNum);
		}
	}

	#region UI Event

	/// <summary>
	/// Raises the touch close button event.
	/// </summary>
	public void OnTouchCloseBtn() {
		if ( Param.CallbackCloseButton!=null ) {
			Param.CallbackCloseButton();
		}
	}

	#endregion
}
