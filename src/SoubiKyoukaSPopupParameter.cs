/*
 * Binds one UI element to a SoubiKyoukaSPopup: by paramId it fills a PartsRootSoubiInfo0 with the
 * Pre or Next equipment data and calls ApplyParts, shows this object only on success or only on
 * failure, or sets the arrow text. It refreshes on Start and on MSGCMD_ImmediateUpdate.
 */
using UnityEngine;

public class SoubiKyoukaSPopupParameter : UIParameterComponentBase
{
	public override void MSGCMD_ImmediateUpdate()
	{
		// ArrowText is handled first because it needs no popup or equipment data, so it works
		// while those are unset.
		if (this.paramId == SoubiKyoukaSPopupParameter.eParamId.ArrowText)
		{
			UILabel component = base.GetComponent<UILabel>();
			if (component != null)
			{
				component.text = UIDef.GetAllowText();
			}
			return;
		}
		if (this.objSoubiKyoukaSPopup == null)
		{
			return;
		}
		if (this.objSoubiKyoukaSPopup.PreEquipmentData == null)
		{
			return;
		}
		if (this.objSoubiKyoukaSPopup.NextEquipmentData == null)
		{
			return;
		}
		switch (this.paramId)
		{
		case SoubiKyoukaSPopupParameter.eParamId.PreLevelInfo:
		{
			PartsRootSoubiInfo0 component2 = base.GetComponent<PartsRootSoubiInfo0>();
			if (component2 != null)
			{
				component2.EquipmentData = this.objSoubiKyoukaSPopup.PreEquipmentData;
				component2.ApplyParts();
			}
			break;
		}
		case SoubiKyoukaSPopupParameter.eParamId.NextLevelInfo:
		{
			PartsRootSoubiInfo0 component2 = base.GetComponent<PartsRootSoubiInfo0>();
			if (component2 != null)
			{
				component2.EquipmentData = this.objSoubiKyoukaSPopup.NextEquipmentData;
				component2.ApplyParts();
			}
			break;
		}
		case SoubiKyoukaSPopupParameter.eParamId.SuccessGroup:
			// SuccessGroup and FailureGroup take opposite states, so of such a pair only one is
			// shown.
			base.gameObject.SetActive(this.objSoubiKyoukaSPopup.IsSuccess);
			break;
		case SoubiKyoukaSPopupParameter.eParamId.FailureGroup:
			base.gameObject.SetActive(!this.objSoubiKyoukaSPopup.IsSuccess);
			break;
		}
	}

	public void Start()
	{
		this.MSGCMD_ImmediateUpdate();
	}

	[SerializeField]
	public SoubiKyoukaSPopup objSoubiKyoukaSPopup;

	[SerializeField]
	private SoubiKyoukaSPopupParameter.eParamId paramId;

	public enum eParamId
	{
		None,
		PreLevelInfo,
		NextLevelInfo,
		SuccessGroup,
		FailureGroup,
		ArrowText
	}
}
