/*
 * Copies the linked ToriShosaiPopup's ToriData into a PartsRootToriInfo0 on the same object and
 * redraws it through ApplyParts, on Start and on MSGCMD_ImmediateUpdate; only ToriInfo does
 * anything, and only when the popup and its Param are set.
 */
using UnityEngine;

public class ToriShosaiPopupParameter : UIParameterComponentBase
{
	public override void MSGCMD_ImmediateUpdate()
	{
		if (this.objToriShosaiPopup == null)
		{
			return;
		}
		if (this.objToriShosaiPopup.Param == null)
		{
			return;
		}
		if (this.paramId == ToriShosaiPopupParameter.eParamId.ToriInfo)
		{
			PartsRootToriInfo0 component = base.GetComponent<PartsRootToriInfo0>();
			if (component != null)
			{
				component.ToriData = this.objToriShosaiPopup.Param.ToriData;
				component.ApplyParts();
			}
		}
	}

	public void Start()
	{
		this.MSGCMD_ImmediateUpdate();
	}

	[SerializeField]
	public ToriShosaiPopup objToriShosaiPopup;

	[SerializeField]
	private ToriShosaiPopupParameter.eParamId paramId;

	public enum eParamId
	{
		None,
		ToriInfo
	}
}
