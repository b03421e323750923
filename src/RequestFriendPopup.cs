/*
 * Shows a friend request dialog in one of several variants. MakeParam resets both callbacks to
 * null, so callers assign the callbacks after calling it. Setup fills the banner item with the
 * friend data, attaches a newly instantiated icon and places the OK button for one or two buttons.
 * It then picks the title, texts and sprite by type and stores the callbacks, which the tap
 * handlers invoke when present.
 */
using UnityEngine;
using Network.Api.DataModel;
using System;

public class RequestFriendPopupParam : PopupParamBase
{
	public RequestFriendPopup.Type PopupType { get; set; }

	public QuestEndHelper FriendData { get; set; }
	public Action CallbackOKButton { get; set; }
	public Action CallbackCanacelButton { get; set; }

	public void MakeParam(RequestFriendPopup.Type type, QuestEndHelper data)
	{
		PopupType = type;
		FriendData = data;
		CallbackOKButton = null;
		CallbackCanacelButton = null;
	}
}

public class RequestFriendPopup : PopupBase
{
	public enum Type
	{
		Request,
		Agreement,
		CompleteAgreement,
		RejectAgreement,
		Request2,
		Num
	}

	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel text;
	[SerializeField]
	private UILabel textBody;
	[SerializeField]
	private GameObject nyankoIconPrefab;

	[SerializeField]
	private GameObject buttonOK;
	[SerializeField]
	private GameObject cancelOK;
	[SerializeField]
	private UISprite okSprite;
	[SerializeField]
	private UISprite requestSprite;

	/// <summary>
	/// X position of the OK button while the cancel button is shown beside it; okButtonPosXSingle
	/// is used when OK stands alone.
	/// </summary>
	[SerializeField]
	private float okButtonPosXDouble = 95f;
	[SerializeField]
	private float okButtonPosXSingle = 14f;

	//-------------------------------------------------------------
	// このクラスのインスタンス作成時に呼ばれます
	// 初期化処理を記述してください
	protected override void OnStart()
	{
		Initialize();
	}

	private Action onTapOkButton;
	private Action onTapCancelButton;

	//-------------------------------------------------------------
	// このポップアップが呼び出された直後に呼ばれます
	// 表示する内容を設定する処理を記述してください
	public override void Setup(PopupParamBase param)
	{
		RequestFriendPopupParam requestParam = param as RequestFriendPopupParam;

		// The child named TempFriendListItem must exist with a PartsRootFriendListItemTemp
		// component, since the lookup result is used without a check.
		PartsRootFriendListItemTemp friendListItem = gameObject.transform.FindChild("TempFriendListItem").GetComponent<PartsRootFriendListItemTemp>();
		friendListItem.Setup(PartsRootFriendListItemTemp.eMode.Banner, requestParam.FriendData, false);

		GameObject nyankoIconObject = Instantiate(nyankoIconPrefab) as GameObject;
		friendListItem.SetNyankoIconObject(nyankoIconObject);
		
		PartsRootNyankoIcon0 nyankoIcon = nyankoIconObject.GetComponent<PartsRootNyankoIcon0>();
		// Without friend data the icon is still created and attached but gets no character.
		if (requestParam.FriendData != null)
		{
			nyankoIcon.NyankoData = requestParam.FriendData.main_character;
		}

		onTapOkButton = requestParam.CallbackOKButton;

		if (requestParam.PopupType == Type.CompleteAgreement)
		{
			// Only y is kept; the two-argument Vector3 constructor sets z to 0.
			buttonOK.transform.localPosition = new Vector3(okButtonPosXSingle, buttonOK.transform.localPosition.y);
		} else {
			buttonOK.transform.localPosition = new Vector3(okButtonPosXDouble, buttonOK.transform.localPosition.y);
		}

		switch (requestParam.PopupType)
		{
			case Type.Request:
				title.text = Data.MasterData.Instance.GetMessagText(130);
				text.text = Data.MasterData.Instance.GetMessagText(132);
				textBody.text = Data.MasterData.Instance.GetMessagText(131);
				// Request and Request2 show requestSprite; the other cases show okSprite instead.
				okSprite.enabled = false;
				requestSprite.enabled = true;

				onTapCancelButton = requestParam.CallbackCanacelButton;
				break;
			case Type.Request2:
				title.text = Data.MasterData.Instance.GetMessagText(130);
				text.text = Data.MasterData.Instance.GetMessagText(132);
				textBody.text = Data.MasterData.Instance.GetMessagText(104);
				okSprite.enabled = false;
				requestSprite.enabled = true;

				onTapCancelButton = requestParam.CallbackCanacelButton;

				// Request2 differs from Request in its body message and by hiding the banner's
				// time child.
				GameObject time = this.transform.FindChild("TempFriendListItem/time").gameObject;
				if(time != null)
				{
					time.SetActive(false );
				}

				break;
			case Type.Agreement:
				title.text = Data.MasterData.Instance.GetMessagText(92);
				text.text = Data.MasterData.Instance.GetMessagText(94);
				textBody.text = string.Empty;
				okSprite.enabled = true;
				requestSprite.enabled = false;

				onTapCancelButton = requestParam.CallbackCanacelButton;
				break;
			// The only single-button variant: the cancel object is hidden and no cancel callback
			// is taken from the param.
			case Type.CompleteAgreement:
				title.text = Data.MasterData.Instance.GetMessagText(92);
				text.text = Data.MasterData.Instance.GetMessagText(95);
				textBody.text = string.Empty;
				okSprite.enabled = true;
				requestSprite.enabled = false;

				cancelOK.gameObject.SetActive(false);
				break;
			case Type.RejectAgreement:
				title.text = Data.MasterData.Instance.GetMessagText(92);
				text.text = Data.MasterData.Instance.GetMessagText(93);
				textBody.text = string.Empty;
				okSprite.enabled = true;
				requestSprite.enabled = false;

				onTapCancelButton = requestParam.CallbackCanacelButton;
				break;
		}
	}

	/// <summary>
	/// Does nothing when no OK callback was supplied.
	/// </summary>
	public void OnTapOkButton()
	{
		if (onTapOkButton != null)
		{
			onTapOkButton();
		}
	}

	public void OnTapCancelButton()
	{
		if (onTapCancelButton != null)
		{
			onTapCancelButton();
		}
	}
}
