/*
 * Sits on a row's child object, where paramId chooses what it copies from the linked row. That is
 * either the Bonus text into a UILabel or the main character data into icon or info parts. It runs
 * on the row's MSG_Apply broadcast and once at Start.
 */
using UnityEngine;
using Data;

/// <summary>
/// ToriShukumeiListItemParameter
/// </summary>
public class ToriShukumeiListItemParameter : UIParameterComponentBase
{
	public enum eParamId
	{
		None = 0,
		ShukumeiSkill,
		NyankoIcon,
		NyankoInfo,
	}

	#region UnityInspector
	[SerializeField]
	public ToriShukumeiListItem objToriShukumeiListItem;
	[SerializeField]
	eParamId paramId;
	#endregion

	#region public

	public void MSG_Apply()
	{
		// Does nothing without a linked row. It also does nothing when paramId is None or the
		// needed component is missing.
		if(objToriShukumeiListItem == null){ return; }

		switch(paramId)
		{
		case eParamId.ShukumeiSkill:
			UILabel lbl = GetComponent<UILabel>();
			if(lbl != null)
			{
				lbl.text = objToriShukumeiListItem.Bonus;
			}
			break;
		case eParamId.NyankoIcon:
			PartsRootNyankoIcon0 picon = GetComponent<PartsRootNyankoIcon0>();
			if(picon != null)
			{
				picon.NyankoData = objToriShukumeiListItem.NyankoData;
				picon.ApplyParts();
			}
			break;
		case eParamId.NyankoInfo:
			PartsRootNyankoInfo0 pinfo = GetComponent<PartsRootNyankoInfo0>();
			if(pinfo != null)
			{
				pinfo.NyankoData = objToriShukumeiListItem.NyankoData;
				pinfo.ApplyParts();
			}
			break;
		}
	}

	#endregion

	#region MonoBehaviour
	public void Start()
	{
		MSG_Apply();
	}
	#endregion
}
