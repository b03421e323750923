/*
 * Drives one label or button-group node inside FriendPopup, with its role chosen by the inspector
 * value paramId. Each time an ImmediateUpdate arrives, it reads the linked popup and does one of
 * two things. It writes the title or message into its UILabel, or it shows or hides all its
 * children according to whether its group matches the current window type. Start does nothing, so
 * the content appears only after the popup's Setup broadcast.
 */
using UnityEngine;


public class FriendPopupParameter : UIParameterComponentBase
{
	//==========================================================
	// 定数
	//==========================================================
	public enum eGroup
	{
		None,
		Confirm,
		Complete,
	}

	public enum eParamId
	{
		None,
		Title,
		Message,
		Group,
	}


	//==========================================================
	// プロパティ
	//==========================================================

	/// <summary>
	/// UIフレンドポップアップのコンポーネント
	/// </summary>
	[SerializeField]
	public FriendPopup	objFriendPopup;


	/// <summary>
	/// パラメタのID
	/// </summary>
	[SerializeField]
	FriendPopupParameter.eParamId paramId;


	/// <summary>
	/// グループID
	/// </summary>
	[SerializeField]
	FriendPopupParameter.eGroup groupId;


	//==========================================================
	// 関数（変身メッセージに対応）
	//==========================================================

	/// <summary>
	/// ImmediateUpdateを受信した
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		// Without a linked popup, nothing is changed.
		if (null == objFriendPopup) { return; }

		switch(paramId)
		{
		case eParamId.Title:
			{
				UILabel label = GetComponent<UILabel> ();
				if (null != label)
				{
					label.text = objFriendPopup.Title;
				}
			}
			break;
		case eParamId.Message:
			{
				UILabel label = GetComponent<UILabel> ();
				if (null != label)
				{
					label.text = objFriendPopup.Message;
				}
			}
			break;
		case eParamId.Group:
			{
				// The Confirm group is active for ApproveConfirm, RefuseConfirm and
				// ReleaseConfirm; the Complete group is active for ApproveComplete and
				// ReleaseComplete. For example, a Complete group with ReleaseConfirm stays hidden.
				// The None group, or the Illegal window type, is never active.
				bool active = false;
				
				if ((eGroup.Confirm == groupId) && (FriendPopup.eWindowType.ApproveConfirm == objFriendPopup.WindowType))
				{
					active = true;
				}

				if ((eGroup.Confirm == groupId) && (FriendPopup.eWindowType.RefuseConfirm == objFriendPopup.WindowType))
				{
					active = true;
				}

				if ((eGroup.Confirm == groupId) && (FriendPopup.eWindowType.ReleaseConfirm == objFriendPopup.WindowType))
				{
					active = true;
				}

				if ((eGroup.Complete == groupId) && (FriendPopup.eWindowType.ApproveComplete == objFriendPopup.WindowType))
				{
					active = true;
				}

				if ((eGroup.Complete == groupId) && (FriendPopup.eWindowType.ReleaseComplete == objFriendPopup.WindowType))
				{
					active = true;
				}

				// Only the children are toggled. This node stays active and so still receives
				// later broadcasts, which Unity does not deliver to inactive objects.
				for (int i = 0; i < this.transform.childCount; i++)
				{
					this.transform.GetChild (i).gameObject.SetActive (active);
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
	}
}
