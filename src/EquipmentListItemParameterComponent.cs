/*
 * Keeps a UI element in step with an EquipmentListItem. Start registers it as the item's follower
 * and updates once. Each EquipmentInfo update copies the item's equipment data into the sibling
 * PartsRootSoubiIcon0 and reapplies its parts.
 */
using UnityEngine;

public class EquipmentListItemParameterComponent : UIParameterComponentBase
{
	[SerializeField]
	public EquipmentListItem objListItem;

	[SerializeField]
	private eParamId paramId = eParamId.None;

	public enum eParamId
	{
		None = 0,
		EquipmentInfo,
	}

	public override void MSGCMD_ImmediateUpdate()
	{
		if( objListItem == null ) return;

		switch( this.paramId )
		{
		case eParamId.EquipmentInfo:
			{
				PartsRootSoubiIcon0 partsRoot = GetComponent<PartsRootSoubiIcon0>();
				if( partsRoot != null ){
					partsRoot.EquipmentData = objListItem.EquipmentData;
					partsRoot.ApplyParts();
				}
			}
			break;
		}
	}

	public void Start()
	{
		if( objListItem != null )
			objListItem.AddFollower( this );
		MSGCMD_ImmediateUpdate();
	}
}
