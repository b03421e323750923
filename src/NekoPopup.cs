/*
 * Shows a popup with a title and message taken from NekoPopupParam, and runs an optional callback
 * when the child named "btn_ok" is pressed.
 */
using System;
using UnityEngine;

public class NekoPopupParam : PopupParamBase
{
	public string Title{ get; set; }
	public string Message{ get; set; }
	public System.Action OkBtnCallback{ get; set; }

	/// <summary>
	/// Resets the texts to empty strings, not null, and drops the callback.
	/// </summary>
	public override void Clear()
	{
		base.Clear();
		Title = string.Empty;
		Message = string.Empty;
		OkBtnCallback = null;
	}
}

// ねこ図鑑説明文用ポップアップ
public class NekoPopup : PopupBase
{
	[SerializeField] UILabel m_uiTitle;						// タイトル
	[SerializeField] UILabel m_uiMessage;					// メッセージ
	
	System.Action m_okBtnCallback = null;

	protected override void OnStart()
	{
		Initialize();

		// Pressing the button runs the callback but does not hide the popup.
		AddButtonAction( "btn_ok", OnTouchOK );
	}

	public override void Setup( PopupParamBase param )
	{
		NekoPopupParam popupParam = param as NekoPopupParam;
			
		if( m_uiTitle != null )
		{
			m_uiTitle.text = popupParam.Title;
		}

		if( m_uiMessage != null )
		{
			m_uiMessage.text = popupParam.Message;
		}

		// Stored on the popup itself, so reassigning the param's property later does not reach it.
		m_okBtnCallback = popupParam.OkBtnCallback;
	}

	public void OnTouchOK()
	{
		if(m_okBtnCallback != null)
		{
			m_okBtnCallback();
		}
	}
}
