/*
 * Shows a one-button message popup from a Common1ButtonPopupParam: Setup fills in the title,
 * message and button sprite, and OnTouch runs the stored callback only when one was given.
 */
using System;
using UnityEngine;

public class Common1ButtonPopup : PopupBase
{
	[SerializeField]
	private UILabel m_uiTitle;

	[SerializeField]
	private UISprite m_uiTitleBG;

	[SerializeField]
	private UILabel m_uiMessage;

	[SerializeField]
	private UISprite m_uiButton;

	private Action m_callbackBtn;

	public Common1ButtonPopup()
	{
	}

	public bool IsErrorPopup
	{
		get
		{
			// True when the title equals master message 150, the title RestorePopup gives its
			// failure popups.
			return ( this.m_uiTitle.text == SingletonBase<Data.MasterData>.Instance.GetMessagText( 150 ) );
		}
	}

	protected override void OnStart()
	{
		this.Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
		var p = param as Common1ButtonPopupParam;
		if (p.Title == string.Empty)
		{
			m_uiTitle.enabled = false;
			m_uiTitleBG.enabled = false;
		}
		else
		{
			m_uiTitle.text = p.Title;
			m_uiTitleBG.enabled = true;
		}
		m_uiMessage.text = p.Text;
		m_callbackBtn = p.CallbackBtn;
		// The enum value indexes the sprite-name table, so the enum and the table must stay in the
		// same order.
		m_uiButton.spriteName = Common1ButtonPopupParam.BUTTON_IMG_SPRITENAME[(int)p.ButtonImg];
		if(!p.ButtonVisibled)
		{
			m_uiButton.gameObject.SetActive(false);
		}
	}

	public void OnTouch()
	{
		if (this.m_callbackBtn != null)
		{
			this.m_callbackBtn();
		}
	}
}
