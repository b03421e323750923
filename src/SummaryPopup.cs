using System;
using UnityEngine;

/// <summary>
/// A one-page summary of a feature (how summons work, and so on), shown after its tutorial. Each
/// type has its own page object under the popup, named after the type.
/// </summary>
public class SummaryPopup : PopupBase
{
	public enum Type
	{
		Summon,		// 召喚
		Organize,	// 編成
		Evolve,		// 進化
	}

	[SerializeField]
	private GameObject m_objPageRoot;

	[SerializeField]
	private UISprite m_uiImage;

	private Type m_type;
	private Action m_callbackOK;

	public Type CurrentType { get { return m_type; } }

	protected override void OnStart()
	{
		Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
		SummaryPopupParam p = param as SummaryPopupParam;
		if (p == null)
		{
			return;
		}
		m_type = p.Type;
		m_callbackOK = p.CallbackOKButton;

		// Only the page of this type is shown.
		if (m_objPageRoot != null)
		{
			Transform root = m_objPageRoot.transform;
			for (int i = 0; i < root.childCount; i++)
			{
				Transform page = root.GetChild(i);
				page.gameObject.SetActive(page.name == m_type.ToString());
			}
		}
		if (m_uiImage != null)
		{
			m_uiImage.spriteName = "summary_" + m_type.ToString().ToLower();
		}
	}

	public void OnTouchOkButton()
	{
		if (m_callbackOK != null)
		{
			m_callbackOK();
		}
	}
}
