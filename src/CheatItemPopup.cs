/*
 * Extends the character-set popup with a cheat-item preparation step: Setup restyles the window
 * for castle stages, and the sortie button first compares the preparation's total cost with the
 * user's money, offering a jewel shop popup instead of sortie when money is short.
 */
using UnityEngine;
using Data;

public class CheatItemPopup : CharaSetPopup
{
	[SerializeField]
	private BodyPrepare prepare;

	public CheatItemPopup()
	{
	}

	public override void Setup(PopupParamBase param)
	{
		// Runs first so that Param.StageId is filled before the stage lookup.
		base.Setup (param);
		StageData data = MasterData.Instance.GetStageData (Param.StageId);
		string suffix = string.Empty;
		// Names the button child to show: move for ordinary stages, attack for castles, where the
		// window sprite names also get the suffix 2.
		string btn = "move";
		// 城ステージならば背景を切り替える
		if( data.StageType == StageData.Type.Castle )
		{
			suffix = "2";
			btn = "attack";
		}
		transform.FindChild ("window_root/mainWindow").GetComponent<UISprite> ().spriteName = "WindowBase" + suffix;
		transform.FindChild ("window_root/mainWindow/windowcover").GetComponent<UISprite> ().spriteName = "WindowBaseCover" + suffix;
		transform.FindChild ("window_root/mainWindow/cheatWindow/itemWindow/cheat_list/waku_white/"+btn).gameObject.SetActive(true);

	}

	public override void OnTouchSyutsuzin()
	{
		int cost = prepare.GetTotalCost ();
		if (UserData.Instance.Money < cost) {
			// 銭が足りない
			CheatItemJewelShort();
			return;
		}
		base.OnTouchSyutsuzin ();
	}

	// 銭が足りない
	private void CheatItemJewelShort(){
		Common2ButtonPopupParam param = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
		param.CallbackLeftBtn = () =>{
			PopupManager.Instance.Hide();
		};
		param.CallbackRightBtn = () =>{
			ShopMainPopupParam shopParam = PopupManager.Instance.GetParam<ShopMainPopupParam>(); 
			shopParam.ShopId = ShopMainPopup.eShopId.Jewel;
			PopupManager.Instance.Show<ShopMainPopup>(shopParam, true);
			// Set on the same shop param object right after Show; when it runs, it asks the
			// preparation to update immediately.
			shopParam.OnEndAction = () => {
				// 銭購入後
				this.prepare.MSGCMD_ImmediateUpdate();
			};
		};
		param.Title = "銭不足";
		param.Text = "銭が足りません。\nショップで銭を購入しますか？";
		param.RightImg = Common2ButtonPopupParam.eButtonImg.Shope;
		param.LeftImg = Common2ButtonPopupParam.eButtonImg.Cancel;
		PopupManager.Instance.Show<Common2ButtonPopup>(param, false);
	}
}
