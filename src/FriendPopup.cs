/*
 * Runs the confirm and complete popups for approving, refusing and releasing a friend.
 * FriendPopupParam carries the friend data, a window type and the OK and close callbacks. Setup
 * copies these into the popup's own Param, fills the friend banner item that OnStart created, and
 * attaches a new nyanko icon to it. It then broadcasts IMMEDIATEUPDATE so that
 * FriendPopupParameter children re-read Title, Message and WindowType. The window type alone
 * decides the title, the message and which button group is shown.
 */
using UnityEngine;
using System;
using Data;
using Network.Api.DataModel;


public class FriendPopupParam : PopupParamBase
{
	//==============================================================
	// プロパティ
	//==============================================================

	/// <summary>
	/// フレンドデータ
	/// </summary>
	public FriendBase FriendData { get; set; }

	/// <summary>
	/// ウィンドウタイプ
	/// </summary>
	public FriendPopup.eWindowType WindowType { get; set; }

	/// <summary>
	/// 閉じるボタンのコールバック
	/// </summary>
	public Action CallbackClose { get; set; }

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

		FriendData = null;
		// Illegal is the reset state; for it, Title and Message return empty strings and no button
		// group is shown.
		WindowType = FriendPopup.eWindowType.Illegal;
		CallbackClose = null;
		CallbackOK = null;
	}
}

public class FriendPopup : PopupBase
{
	//==========================================================
	// 定数
	//==========================================================
	public enum eWindowType
	{
		/// <summary>
		/// Illegal is 0 and is the value WindowType reports whenever Param is missing.
		/// </summary>
		Illegal = 0,
		ApproveConfirm = 1,
		ApproveComplete = 2,
		RefuseConfirm = 3,
		ReleaseConfirm = 4,
		ReleaseComplete = 5,
	}


	//==========================================================
	// プロパティ
	//==========================================================

	/// <summary>
	/// ニャンコアイコンのリソース
	/// </summary>
	[SerializeField]
	GameObject objNyankoIconPrefab;


	/// <summary>
	/// 所持者のアイコンをセットする親
	/// </summary>
	[SerializeField]
	GameObject friendItemNode;


	/// <summary>
	/// フレンドアイテムアイコンのリソース
	/// </summary>
	[SerializeField]
	GameObject prefFriendItem;


	/// <summary>
	/// フレンドアイテムのゲームオブジェクト
	/// </summary>
	GameObject m_objFriendItem;


	/// <summary>
	/// フレンドポップアップパラメーター
	/// </summary>
	public FriendPopupParam Param { get; set; }


	/// <summary>
	/// フレンドデータ
	/// </summary>
	public FriendBase FriendData
	{
		get {
			// Returns null until OnStart has created Param.
			if (Param != null) {
				return Param.FriendData;
			}
			return null;
		}
	}


	/// <summary>
	/// ウィンドウタイプ
	/// </summary>
	public eWindowType WindowType
	{
		get {
			if (Param != null)
			{
				return Param.WindowType;
			}
			// Reports Illegal until OnStart has created Param.
			return eWindowType.Illegal;
		}
	}

    /// <summary>
    /// タイトル
    /// </summary>
    public string Title
    {
        get
        {
            // The approve-confirm, approve-complete and refuse-confirm windows share title 92;
            // both release windows share title 99.
            switch (WindowType)
            {
                case eWindowType.ApproveConfirm:
                case eWindowType.ApproveComplete:
                case eWindowType.RefuseConfirm:
                    return MasterData.Instance.GetMessagText(92);
                case eWindowType.ReleaseConfirm:
                case eWindowType.ReleaseComplete:
                    return MasterData.Instance.GetMessagText(99);
            }

            // Illegal, or any value outside the enum, gives an empty title.
            return "";
        }
    }

    /// <summary>
    /// メッセージ
    /// </summary>
    public string Message
    {
        get
        {
            // Each of the five window types has its own message id, for example RefuseConfirm uses
            // 93.
            switch (WindowType)
            {
                case eWindowType.ApproveConfirm:
                    return MasterData.Instance.GetMessagText(94);
                case eWindowType.ApproveComplete:
                    return MasterData.Instance.GetMessagText(95);
                case eWindowType.RefuseConfirm:
                    return MasterData.Instance.GetMessagText(93);
                case eWindowType.ReleaseConfirm:
                    return MasterData.Instance.GetMessagText(100);
                case eWindowType.ReleaseComplete:
                    return MasterData.Instance.GetMessagText(101);
            }

            return "";
        }
    }

	/// <summary>
	/// フレンドアイテム用のパーツルート
	/// </summary>
	public PartsRootFriendListItemTemp FriendListItem { get; private set; }


	//==========================================================
	// 関数
	//==========================================================

	/// <summary>
	/// 初回アップデートの直前に呼ばれます。
	/// </summary>
	protected override void OnStart()
	{
		Initialize();

		// Param must exist before Setup, which copies values into it instead of replacing it.
		Param = new FriendPopupParam();

		// The banner item is created only when a parent node is assigned, and it is instantiated
		// from prefFriendItem.
		if (null != friendItemNode) {
			m_objFriendItem = UnityEngine.Object.Instantiate (prefFriendItem) as GameObject;
			if (null != m_objFriendItem) {
				PartsRootFriendListItemTemp parts = m_objFriendItem.GetComponent<PartsRootFriendListItemTemp> ();
				if (null != parts) {
					// Setting transform.parent keeps world placement, so scale and local position
					// are reset to make the item sit at the node's origin at unit size.
					parts.transform.parent = friendItemNode.transform;
					parts.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					parts.transform.localPosition = new Vector3 (0, 0, 0);
					parts.IsDetailBtn = false;
				} else {
					// An instance without PartsRootFriendListItemTemp is destroyed and the
					// reference cleared, so Setup skips the banner entirely.
					Destroy (m_objFriendItem);
					m_objFriendItem = null;
				}
			}
		}
	}


	/// <summary>
	/// 毎フレーム1回呼ばれる
	/// Initialize()が済んだ後に呼ばれます。
	/// </summary>
	void Update()
	{
	}


	/// <summary>
	/// ポップアップ表示時にポップアップシステムから呼ばれる
	/// </summary>
	/// <param name="param">パラメータ</param>
	public override void Setup(PopupParamBase param)
	{
		FriendPopupParam friendParam = param as FriendPopupParam;

		// All four fields are copied into the popup's own Param, which Title, Message, WindowType
		// and FriendData then read.
		this.Param.WindowType = friendParam.WindowType;
		this.Param.FriendData = friendParam.FriendData;
		this.Param.CallbackClose = friendParam.CallbackClose;
		this.Param.CallbackOK = friendParam.CallbackOK;

		if (null != m_objFriendItem) {
			PartsRootFriendListItemTemp parts = m_objFriendItem.GetComponent<PartsRootFriendListItemTemp> ();
			if (null != parts) {
				// Fills the item in banner mode with reward_f false. The detail button is turned
				// off again after this Setup call, as it was at creation.
				parts.Setup (PartsRootFriendListItemTemp.eMode.Banner, FriendData, reward_f:false);
				parts.IsDetailBtn = false;

				if (null != objNyankoIconPrefab) {
					// A new icon instance is created and handed to the item on every Setup.
					GameObject objBanner = UnityEngine.Object.Instantiate (objNyankoIconPrefab) as GameObject;
					parts.SetNyankoIconObject (objBanner);

					PartsRootNyankoIcon0 ret = objBanner.GetComponent<PartsRootNyankoIcon0> ();
					// With no friend data, the icon's NyankoData is left unset.
					if (FriendData != null) {
						ret.NyankoData = FriendData.main_character;
					}
				}
			}
		}
			
		// The broadcast comes after Param is filled so that the receivers read the current window
		// type. DontRequireReceiver avoids errors for children that have no handler.
		transform.BroadcastMessage(MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// [×]ボタンをタッチした時に呼ばれる
	/// </summary>
	public void OnTouchClose()
	{
		// ポップアップを閉じる
		PopupManager.Instance.Hide();

		// The close callback runs after the popup has been hidden.
		if(Param.CallbackClose != null)
		{
			Param.CallbackClose();
		}
	}

	/// <summary>
	/// OKボタンをタッチした時に呼ばれる
	/// </summary>
	public void OnTouchOK()
	{
		// The OK button only fires the callback; the popup is not hidden here.
		if(Param.CallbackOK != null)
		{
			Param.CallbackOK();
		}
	}
}
