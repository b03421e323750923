/*
 * Fills one label of FriendSippaiPopup, choosing the friend-count string or the message from the
 * inspector value paramId. It applies the text both at Start and whenever an ImmediateUpdate is
 * received.
 */
using UnityEngine;
using Network.Api.DataModel;


public class FriendSippaiPopupParameter : UIParameterComponentBase
{
	//==========================================================
	// 定数
	//==========================================================
	public enum eParamId
	{
		None,
		FriendNumAndMax,
		Message,
	}


	//==========================================================
	// プロパティ
	//==========================================================

	/// <summary>
	/// UIフレンドポップアップのコンポーネント
	/// </summary>
	[SerializeField]
	public FriendSippaiPopup	objFriendSippaiPopup;


	/// <summary>
	/// パラメタのID
	/// </summary>
	[SerializeField]
	FriendSippaiPopupParameter.eParamId paramId;

	
	//==========================================================
	// 関数（変身メッセージに対応）
	//==========================================================
	
	/// <summary>
	/// ImmediateUpdateを受信した
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		// Without a linked popup, the label is left as it is.
		if (null == objFriendSippaiPopup) { return; }
		
		switch(paramId)
		{
		case eParamId.FriendNumAndMax:
		{
				UILabel label = GetComponent<UILabel> ();
				if (null != label)
				{
					label.text = objFriendSippaiPopup.FriendNumAndMaxStr;
				}
			}
			break;
		case eParamId.Message:
			{
				UILabel label = GetComponent<UILabel> ();
				if (null != label)
				{
					label.text = objFriendSippaiPopup.Message;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	public void Start()
	{
		// Calling the update directly at Start fills the label without waiting for a broadcast;
		// both texts come from master and user data rather than from Setup.
		MSGCMD_ImmediateUpdate ();
	}
}
