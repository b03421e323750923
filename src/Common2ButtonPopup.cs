/*
 * Shows a two-button message popup: Setup copies the title, message, both callbacks and both
 * button sprites from a Common2ButtonPopupParam, and each touch handler runs its own callback only
 * when it is set. An empty title disables the title label and its background.
 */
using System;
using UnityEngine;

public class Common2ButtonPopup : PopupBase
{
	[SerializeField]
	private UILabel m_uiTitle;

	[SerializeField]
	private UISprite m_uiTitleBG;

	[SerializeField]
	private UILabel m_uiMessage;

	[SerializeField]
	private UISprite m_uiLeft;

	[SerializeField]
	private UISprite m_uiRight;

	private Action m_callbackLeftBtn;

	private Action m_callbackRightBtn;

	public Common2ButtonPopup()
	{
	}

	protected override void OnStart()
	{
		this.Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
        Common2ButtonPopupParam p = param as Common2ButtonPopupParam;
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
		m_callbackLeftBtn = p.CallbackLeftBtn;
		m_callbackRightBtn = p.CallbackRightBtn;
        // Each side picks its sprite by casting its enum to an index into the five-entry table.
        m_uiLeft.spriteName = Common2ButtonPopupParam.BUTTON_IMG_SPRITENAME[(int)p.LeftImg];
        m_uiRight.spriteName = Common2ButtonPopupParam.BUTTON_IMG_SPRITENAME[(int)p.RightImg];
	}

	public void OnTouchLeft()
	{
		if (this.m_callbackLeftBtn != null)
		{
			this.m_callbackLeftBtn();
		}
	}

	public void OnTouchRight()
	{
		if (this.m_callbackRightBtn != null)
		{
			this.m_callbackRightBtn();
		}
	}
}
