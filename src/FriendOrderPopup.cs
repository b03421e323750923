/*
 * Runs a popup for picking the friend-list sort order. FriendOrderPopupParam carries a close
 * callback and an order callback that takes an int. Setup copies both into the popup's own Param,
 * which OnStart creates, so OnStart must already have run. Touching an item button reads the
 * FriendOrderPopupParts on that button and passes a number from 1 to 6 to the order callback.
 * Closing hides the popup through PopupManager and then fires the close callback.
 */
using UnityEngine;
using System;
using Data;
using Network.Api.DataModel;


public class FriendOrderPopupParam : PopupParamBase
{
	//==============================================================
	// プロパティ
	//==============================================================
	
	/// <summary>
	/// ソート指示のコールバック
	/// </summary>
	public Action<int> CallbackOrder { get; set; }
	
	/// <summary>
	/// 閉じるボタンのコールバック
	/// </summary>
	public Action CallbackClose { get; set; }

	
	//==============================================================
	// クラス（メソッドインターフェース）
	//==============================================================
	
	/// <summary>
	/// リセット物リセット関数
	/// </summary>
	public override void Clear()
	{
		base.Clear();

		// After Clear neither callback fires, because both touch handlers skip null callbacks.
		CallbackOrder = null;
		CallbackClose = null;
	}
}




public class FriendOrderPopup : PopupBase
{
	//==========================================================
	// 定数
	//==========================================================
	public enum SortType
	{
		None,
		Entry,
		Level,
		Power,
		Element,
		Rarity,
		Login,
	}


	//==========================================================
	// プロパティ
	//==========================================================

	/// <summary>
	/// フレンドポップアップパラメーター
	/// </summary>
	FriendOrderPopupParam Param { get; set; }
	
	
	/// <summary>
	/// タイトル
	/// </summary>
	public string Title
	{
		get {
			// The title is looked up in the master data message table on every read and is not
			// cached.
			return MasterData.Instance.GetMessagText(98);
		}
	}


	//==========================================================
	// 関数
	//==========================================================
	
	/// <summary>
	/// 初回アップデートの直前に呼ばれます。
	/// </summary>
	protected override void OnStart()
	{
		Initialize();
		
		// Param is created once here; each Setup only overwrites its two callbacks.
		Param = new FriendOrderPopupParam();
	}
	
	/// <summary>
	/// ポップアップ表示時にポップアップシステムから呼ばれる
	/// </summary>
	/// <param name="param">パラメータ</param>
	public override void Setup(PopupParamBase param)
	{
		// Setup expects a FriendOrderPopupParam and copies its callbacks into this popup's own
		// Param instead of keeping the caller's object.
		FriendOrderPopupParam friendParam = param as FriendOrderPopupParam;
		
		this.Param.CallbackClose = friendParam.CallbackClose;
		this.Param.CallbackOrder = friendParam.CallbackOrder;
	}
	
	/// <summary>
	/// [×]ボタンをタッチした時に呼ばれる
	/// </summary>
	public void OnTouchClose()
	{
		// ポップアップを閉じる
		PopupManager.Instance.Hide();
		
		// Hide runs before the callback, so the callback sees the popup already hidden.
		if(Param.CallbackClose != null)
		{
			Param.CallbackClose();
		}
	}
	
	/// <summary>
	/// 項目ボタンをタッチした時に呼ばれる
	/// </summary>
	public void OnTouchOrder(GameObject go)
	{
		// Touched objects that have no FriendOrderPopupParts are ignored.
		FriendOrderPopupParts parts = go.GetComponent<FriendOrderPopupParts>();
		if (null != parts) {
			if(Param.CallbackOrder != null)
			{
				// The number equals the underlying value of the parts' SortType, with Entry as 1
				// and Login as 6. Rarity gives 5. None matches no case and keeps the default 1,
				// the same as Entry.
				int index = 1;
				switch(parts.Sort)
				{
				case FriendOrderPopupParts.SortType.Entry:
					index = 1;
					break;
				case FriendOrderPopupParts.SortType.Level:
					index = 2;
					break;
				case FriendOrderPopupParts.SortType.Power:
					index = 3;
					break;
				case FriendOrderPopupParts.SortType.Element:
					index = 4;
					break;
				case FriendOrderPopupParts.SortType.Rarity:
					index = 5;
					break;
				case FriendOrderPopupParts.SortType.Login:
					index = 6;
					break;
				}
				// Reached only when an order callback is set. The popup stays open here.
				Param.CallbackOrder(index);
			}
		}
	}
}
