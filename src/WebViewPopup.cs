using System;
using UnityEngine;

/// <summary>
/// A page of the game's info site (news, help, mission details) with its title and date. The
/// page address is the info URI of the API manager, the folder of the page kind and the id.
/// Closing runs CallbackClose, or hides the popup when there is none.
/// </summary>
public class WebViewPopup : PopupBase
{
	private static readonly string[] PAGE_FOLDERS = new string[]
	{
		"info",					// Info
		"help",					// Help
		"mission/beginner",		// BeginnerMission
		"mission/event",		// EventMission
	};

	[SerializeField] private UILabel m_uiTitle;
	[SerializeField] private UILabel m_uiDate;

	private Action m_callbackClose;

	/// <summary>The address of the page shown.</summary>
	public string Url { get; private set; }

	protected override void OnStart()
	{
		Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
		WebViewPopupParam p = param as WebViewPopupParam;
		if (p == null)
		{
			return;
		}
		m_callbackClose = p.CallbackClose;
		if (m_uiTitle != null) m_uiTitle.text = (p.Title != null) ? p.Title : string.Empty;
		if (m_uiDate != null) m_uiDate.text = (p.Date != null) ? p.Date : string.Empty;
		Url = GetUrl(p.Type, p.ID);
	}

	/// <summary>
	/// The address of a page, e.g. ".../page/help/12".
	/// </summary>
	public static string GetUrl(WebViewPopupParam.AccessType type, int id)
	{
		string baseUri = Network.Api.ApiRequestManager.IsExist ? SingletonMonoBehaviour<Network.Api.ApiRequestManager>.Instance.InfoUri : string.Empty;
		int index = (int)type;
		string folder = (index >= 0 && index < PAGE_FOLDERS.Length) ? PAGE_FOLDERS[index] : PAGE_FOLDERS[0];
		return baseUri + folder + "/" + id.ToString();
	}

	public void OnTouchClose()
	{
		if (m_callbackClose != null)
		{
			m_callbackClose();
		}
		else
		{
			PopupManager.Instance.Hide();
		}
	}
}
