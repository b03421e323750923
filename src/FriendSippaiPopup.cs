/*
 * Runs a popup that shows a master-data message and a friend-count string. FriendSippaiPopupParam
 * carries two callbacks, one for going back to the friend list and one for OK. Setup copies them
 * into the popup's own Param, which OnStart creates. Each button only invokes its callback and
 * leaves hiding the popup to others. FriendSippaiPopupParameter labels read Message and
 * FriendNumAndMaxStr from here.
 */
using UnityEngine;
using System;
using Data;
using Network.Api.DataModel;


public class FriendSippaiPopupParam : PopupParamBase
{
	//==============================================================
	// プロパティ
	//==============================================================

	/// <summary>
	/// フレンドリストに戻るボタンのコールバック
	/// </summary>
	public Action CallbackFriendList { get; set; }

	/// <summary>
	/// OKボタンのコールバック
	/// </summary>
	public Action CallbackOK { get; set; }


	//==============================================================
	// クラス（メソッドインターフェース）
	//==============================================================

	/// <summary>
	/// リセット物リセット関数
	/// </summary>
	public override void Clear()
	{
		base.Clear();

		CallbackFriendList = null;
		CallbackOK = null;
	}
}




public class FriendSippaiPopup : PopupBase
{

	//==========================================================
	// プロパティ
	//==========================================================

	/// <summary>
	/// フレンドポップアップパラメーター
	/// </summary>
	public FriendSippaiPopupParam Param { get; set; }


	/// <summary>
	/// メッセージ
	/// </summary>
	public string Message
	{
		get {
			// The message is read from master data on every access.
			return MasterData.Instance.GetMessagText(96);
		}
	}


	/// <summary>
	/// フレンド数と最大値の文字列
	/// </summary>
	public string FriendNumAndMaxStr
	{
		get {
			// The friend limit is looked up in UserLvDatas using the user's level as the key. Both
			// sides of the string are that same limit, so a limit of 30 gives "30/30".
			int maxFriendNum = MasterData.Instance.UserLvDatas[UserData.Instance.UserParam.level].friends;

			return string.Format("{0}/{1}", maxFriendNum, maxFriendNum);
		}
	}


	//==============================================================
	// 関数
	//==============================================================
	

	/// <summary>
	/// 初回アップデートの直前に呼ばれます。
	/// </summary>
	protected override void OnStart()
	{
		Initialize();
		
		// Setup copies values into this object, so OnStart has to run first.
		Param = new FriendSippaiPopupParam();
	}
	
	/// <summary>
	/// ポップアップ表示時にポップアップシステムから呼ばれる
	/// </summary>
	/// <param name="param">パラメータ</param>
	public override void Setup(PopupParamBase param)
	{
		FriendSippaiPopupParam friendParam = param as FriendSippaiPopupParam;

		this.Param.CallbackFriendList = friendParam.CallbackFriendList;
		this.Param.CallbackOK = friendParam.CallbackOK;
	}

	/// <summary>
	/// フレンドリストに戻るボタンをタッチした時に呼ばれる
	/// </summary>
	public void OnTouchFriendList()
	{
		// Only the callback runs; the popup is not hidden here.
		if(Param.CallbackFriendList != null)
		{
			Param.CallbackFriendList();
		}
	}
	
	/// <summary>
	/// OKボタンをタッチした時に呼ばれる
	/// </summary>
	public void OnTouchOK()
	{
		// Only the callback runs; the popup is not hidden here.
		if(Param.CallbackOK != null)
		{
			Param.CallbackOK();
		}
	}
}
