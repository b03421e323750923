using System;
using UnityEngine;

/// <summary>
/// Name entry popup. In Entry mode the player types a name and confirms it (the cancel button
/// is hidden in the tutorial); in View mode it shows the name the server registered; in
/// ViewNGWord mode it says the name was refused. The button hands the name to CallbackButton.
/// </summary>
public class InputNamePopup : PopupBase
{
	/// <summary>Longest name accepted, in characters.</summary>
	public const int NAME_LENGTH_MAX = 10;

	[SerializeField]
	private UIInput m_uiInput;

	[SerializeField]
	private UILabel m_uiName;

	[SerializeField]
	private UILabel m_uiMessage;

	[SerializeField]
	private GameObject m_objEntryRoot;

	[SerializeField]
	private GameObject m_objViewRoot;

	[SerializeField]
	private GameObject m_objCancelButton;

	private InputNamePopupParam.Mode m_mode;
	private string m_currentName = string.Empty;
	private Action<string> m_callbackButton;
	private Action m_callbackCancelButton;

	protected override void OnStart()
	{
		Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
		InputNamePopupParam p = param as InputNamePopupParam;
		if (p == null)
		{
			return;
		}
		m_mode = p.ExecMode;
		m_currentName = (p.CurrentName != null) ? p.CurrentName : string.Empty;
		m_callbackButton = p.CallbackButton;
		m_callbackCancelButton = p.CallbackCancelButton;

		bool isEntry = (m_mode == InputNamePopupParam.Mode.Entry);
		if (m_objEntryRoot != null) m_objEntryRoot.SetActive(isEntry);
		if (m_objViewRoot != null) m_objViewRoot.SetActive(!isEntry);
		// The tutorial cannot be left without a name.
		if (m_objCancelButton != null) m_objCancelButton.SetActive(isEntry && !p.IsTutorial && m_callbackCancelButton != null);

		if (m_uiInput != null) m_uiInput.value = m_currentName;
		if (m_uiName != null) m_uiName.text = m_currentName;
		if (m_uiMessage != null)
		{
			m_uiMessage.text = (m_mode == InputNamePopupParam.Mode.ViewNGWord) ? "この名前は使えません" : string.Empty;
		}
	}

	/// <summary>
	/// The name as it stands: what was typed in Entry mode (trimmed and cut to NAME_LENGTH_MAX),
	/// the given name otherwise.
	/// </summary>
	public string InputName
	{
		get
		{
			if (m_mode != InputNamePopupParam.Mode.Entry || m_uiInput == null)
			{
				return m_currentName;
			}
			string name = (m_uiInput.value != null) ? m_uiInput.value.Trim() : string.Empty;
			if (name.Length > NAME_LENGTH_MAX)
			{
				name = name.Substring(0, NAME_LENGTH_MAX);
			}
			return name;
		}
	}

	public void OnTouchOkButton()
	{
		string name = InputName;
		// An empty name is not accepted in Entry mode.
		if (m_mode == InputNamePopupParam.Mode.Entry && string.IsNullOrEmpty(name))
		{
			return;
		}
		if (m_callbackButton != null)
		{
			m_callbackButton(name);
		}
	}

	public void OnTouchCancelButton()
	{
		if (m_callbackCancelButton != null)
		{
			m_callbackCancelButton();
		}
	}
}
