/*
 * Shows the popup that appears on arriving at a castle: Setup fills the castle-name sprite and the
 * title text from its parameter and from master data, and tapping OK runs the callback the
 * parameter supplied, if there is one.
 */
using UnityEngine;

/// <summary>
/// 城にたどり着いたときに流れるポップアップ
/// </summary>
public class ArriveCastlePopup : PopupBase
{
	[SerializeField] UILabel title;
	[SerializeField] UISprite catsleNameIcon;
	
	private System.Action onTapOkButton;	//閉じるボタンをタップされたとき

	protected override void OnStart()
	{
		soundId = PopupSoundId.DB_80;
		Initialize();
	}
	public override void Setup( PopupParamBase param )
	{
		// Setup expects an ArriveCastlePopupParam here, because the cast result is used without a
		// null check.
		ArriveCastlePopupParam arriveCastlePopupParam = param as ArriveCastlePopupParam;
		catsleNameIcon.spriteName = UIDef.GetCastleSpriteName( arriveCastlePopupParam.CastleId , UIDef.CastleNameType.MF );
		title.text = Data.MasterData.Instance.GetMessagText( 136 );
		onTapOkButton = arriveCastlePopupParam.CallbackOKButton;
	}
	public void OnTapOkButton()
	{
		if( onTapOkButton!=null )
		{
			onTapOkButton();
		}
	}
}
