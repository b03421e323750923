/*
 * Binds one UI element to a SoubiShosaiPopup by paramId: it pushes the popup's equipment data into
 * a PartsRootSoubiInfo0 and calls ApplyParts, writes the cost string to a UILabel, or activates or
 * deactivates this object to match one of the popup's button flags. It runs on Start and on
 * MSGCMD_ImmediateUpdate, and does nothing while no popup is linked.
 */
using UnityEngine;

public class SoubiShosaiPopupParameter : UIParameterComponentBase
{
	public override void MSGCMD_ImmediateUpdate()
	{
		if (this.objSoubiShosaiPopup == null)
		{
			return;
		}
		switch (this.paramId)
		{
		case SoubiShosaiPopupParameter.eParamId.EquipmentInfo:
		{
			PartsRootSoubiInfo0 component = base.GetComponent<PartsRootSoubiInfo0>();
			if (component != null)
			{
				// Unlike the Kyouka parameter components, EquipmentData is not checked for null
				// before being passed on.
				component.EquipmentData = this.objSoubiShosaiPopup.EquipmentData;
				component.ApplyParts();
			}
			break;
		}
		case SoubiShosaiPopupParameter.eParamId.KyoukaCost:
		{
			UILabel component2 = base.GetComponent<UILabel>();
			if (component2 != null)
			{
				component2.text = this.objSoubiShosaiPopup.KyoukaCostStr;
			}
			break;
		}
		case SoubiShosaiPopupParameter.eParamId.KyoukaButton:
			// A button hidden here stays hidden until a later MSGCMD_ImmediateUpdate finds its
			// flag true.
			base.gameObject.SetActive(this.objSoubiShosaiPopup.IsEnableKyoukaBtn);
			break;
		case SoubiShosaiPopupParameter.eParamId.SoubiButton:
			base.gameObject.SetActive(this.objSoubiShosaiPopup.IsEnableEquipBtn);
			break;
		case SoubiShosaiPopupParameter.eParamId.OKButton:
			base.gameObject.SetActive(this.objSoubiShosaiPopup.IsEnableOkBtn);
			break;
		case SoubiShosaiPopupParameter.eParamId.SellButton:
			base.gameObject.SetActive(this.objSoubiShosaiPopup.IsEnableSellBtnL);
			break;
		case SoubiShosaiPopupParameter.eParamId.SellButtonC:
			base.gameObject.SetActive(this.objSoubiShosaiPopup.IsEnableSellBtnC);
			break;
		case SoubiShosaiPopupParameter.eParamId.ShutButton:
			base.gameObject.SetActive(this.objSoubiShosaiPopup.IsEnableShutBtn);
			break;
		case SoubiShosaiPopupParameter.eParamId.RemoveButton:
			base.gameObject.SetActive(this.objSoubiShosaiPopup.IsEnableRemoveBtn);
			break;
		}
	}

	public void Start()
	{
		this.MSGCMD_ImmediateUpdate();
	}

	[SerializeField]
	public SoubiShosaiPopup objSoubiShosaiPopup;

	[SerializeField]
	private SoubiShosaiPopupParameter.eParamId paramId;

	public enum eParamId
	{
		None,
		EquipmentInfo,
		KyoukaCost,
		KyoukaButton,
		SoubiButton,
		OKButton,
		SellButton,
		SellButtonC,
		ShutButton,
		RemoveButton
	}
}
