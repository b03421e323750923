/*
 * Holds one piece of equipment set by a parent screen, plus a display mode, and exposes its id,
 * rarity, level, level cap and storage box id for child parts. ApplyParts broadcasts
 * MSG_ChildApply so that children such as PartsSoubiIcon0 re-read these values and hide or show
 * pieces according to Mode.
 */
using UnityEngine;

//------------------------------------------------------------------------
//	アイコン
//------------------------------------------------------------------------
public class PartsRootSoubiIcon0 : MonoBehaviour
{
	//	パーツの種類
	public enum eMode
	{
		Normal = 0,
		IconAndRarityOnly,
		IconOnly,
	}



	//	上位側からセットされてくるデータ
	public Network.Api.DataModel.Equipment EquipmentData { get; set; }

	/// <summary>
	/// Read by children: IconOnly hides the rarity stars, and both non-Normal modes hide the level
	/// and its markers.
	/// </summary>
	public eMode Mode { get; set; }


	public int EquipmentId
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.equipment_id;
			}
			
			return 0;
		}
	}

	public int Rarity
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.BaseData.rarity;
			}
			
			return 0;
		}
	}

	public int EquipmentLv
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.level;
			}
			
			return 0;
		}
	}

	public int EquipmentLvMax
	{
		get
		{
			if( null != EquipmentData )
			{
				return EquipmentData.BaseData.max_level;
			}
			
			return 0;
		}
	}

	public int BoxID
	{
		get
		{
			if( null != EquipmentData)
			{
				int tmp;
				// Only the out value is used and the call's return value is discarded; a BoxID of
				// 0 makes PartsSoubiIcon0 hide its Setup marker.
				DataUtil.GetOwnEquipmentBySequenceID( EquipmentData.sequence_id, out tmp );
				return tmp;
			}

			return 0;
		}
	}


	//	自分の子供に向かって呼び出しを行う
	public void ApplyParts()
	{
		transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}
}
