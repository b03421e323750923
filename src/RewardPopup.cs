/*
 * Fills the reward popup from a RewardPopupParam: each label shows the cross sign and clamped
 * amount, each row shows only for a positive amount, and OK runs the given callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows the jewels and money the player receives; a zero amount hides its row.
/// </summary>
public class RewardPopup : PopupBase
{
	[SerializeField]
	private UILabel m_uiJewelNum;

	[SerializeField]
	private UILabel m_uiMoneyNum;

	[SerializeField]
	private GameObject m_objJewel;

	[SerializeField]
	private GameObject m_objMoney;

	private Action m_callbackOK;

	protected override void OnStart()
	{
		soundId = PopupSoundId.DB_CONGRATULATION;
		Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
		RewardPopupParam p = param as RewardPopupParam;
		// Another parameter type leaves the labels and the earlier callback unchanged.
		if (p == null)
		{
			return;
		}
		if (m_uiJewelNum != null) m_uiJewelNum.text = UIDef.GetNumCrossText() + UIDef.ClampJewel(p.JewelNum).ToString();
		if (m_uiMoneyNum != null) m_uiMoneyNum.text = UIDef.GetNumCrossText() + UIDef.ClampMoney(p.MoneyNum).ToString();
		// Visibility tests the raw amount, not the clamped one.
		if (m_objJewel != null) m_objJewel.SetActive(p.JewelNum > 0);
		if (m_objMoney != null) m_objMoney.SetActive(p.MoneyNum > 0);
		m_callbackOK = p.CallbackOKButton;
	}

	public void OnTouchOkButton()
	{
		// Without a callback, OK does nothing.
		if (m_callbackOK != null)
		{
			m_callbackOK();
		}
	}
}
