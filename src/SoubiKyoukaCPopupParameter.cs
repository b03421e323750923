/*
 * Binds one UI element to a SoubiKyoukaCPopup, choosing by paramId what it shows: the Pre or Next
 * equipment data, pushed into a PartsRootSoubiInfo0 on this object and redrawn through ApplyParts,
 * or one of three cost and rate strings on a UILabel. It refreshes on Start and whenever
 * MSGCMD_ImmediateUpdate is invoked.
 */
using UnityEngine;

public class SoubiKyoukaCPopupParameter : UIParameterComponentBase
{
	public override void MSGCMD_ImmediateUpdate()
	{
		// Nothing changes unless the popup and both equipment entries are set, even for the string
		// cases that read neither.
		if (this.objSoubiKyoukaCPopup == null)
		{
			return;
		}
		if (this.objSoubiKyoukaCPopup.PreEquipmentData == null)
		{
			return;
		}
		if (this.objSoubiKyoukaCPopup.NextEquipmentData == null)
		{
			return;
		}
		switch (this.paramId)
		{
		case SoubiKyoukaCPopupParameter.eParamId.PreLevelInfo:
		{
			PartsRootSoubiInfo0 component = base.GetComponent<PartsRootSoubiInfo0>();
			if (component != null)
			{
				component.EquipmentData = this.objSoubiKyoukaCPopup.PreEquipmentData;
				component.ApplyParts();
			}
			break;
		}
		case SoubiKyoukaCPopupParameter.eParamId.NextLevelInfo:
		{
			PartsRootSoubiInfo0 component = base.GetComponent<PartsRootSoubiInfo0>();
			if (component != null)
			{
				component.EquipmentData = this.objSoubiKyoukaCPopup.NextEquipmentData;
				component.ApplyParts();
			}
			break;
		}
		case SoubiKyoukaCPopupParameter.eParamId.SureCost:
		{
			UILabel component2 = base.GetComponent<UILabel>();
			if (component2 != null)
			{
				// Label cases do nothing when this object has no UILabel.
				component2.text = this.objSoubiKyoukaCPopup.SureCostStr;
			}
			break;
		}
		case SoubiKyoukaCPopupParameter.eParamId.UnsureCost:
		{
			UILabel component2 = base.GetComponent<UILabel>();
			if (component2 != null)
			{
				component2.text = this.objSoubiKyoukaCPopup.UnsureCostStr;
			}
			break;
		}
		case SoubiKyoukaCPopupParameter.eParamId.UnsureRate:
		{
			UILabel component2 = base.GetComponent<UILabel>();
			if (component2 != null)
			{
				component2.text = this.objSoubiKyoukaCPopup.UnsureRateStr;
			}
			break;
		}
		}
	}

	public void Start()
	{
		this.MSGCMD_ImmediateUpdate();
	}

	[SerializeField]
	public SoubiKyoukaCPopup objSoubiKyoukaCPopup;

	[SerializeField]
	private SoubiKyoukaCPopupParameter.eParamId paramId;

	public enum eParamId
	{
		None,
		PreLevelInfo,
		NextLevelInfo,
		SureCost,
		UnsureCost,
		UnsureRate
	}
}
