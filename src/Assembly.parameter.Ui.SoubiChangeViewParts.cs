/*
 * Shows the "no equipment" message when the user's AccessoryList is empty, and clears the label
 * otherwise. Start applies it once, and MSG_PartsApply can be called again to refresh.
 */
using UnityEngine;

public class SoubiChangeViewParts : MonoBehaviour {
	public enum eParts{
		None	=	0,
		EquipmentNoneMessage,		//!< 装備未所持メッセージ
	}
	
	[SerializeField]private eParts m_parts;
	
	// Use this for initialization
	public void Start () {
		MSG_PartsApply();
	}
	
	public void MSG_PartsApply()
	{
		switch(m_parts){
		case eParts.EquipmentNoneMessage:{
			UILabel label = GetComponent<UILabel>();
			if(label != null){
				// Only the count is checked, so any accessory clears the message.
				if (SingletonBase<Data.UserData>.Instance.AccessoryList.Count > 0){
					label.text = string.Empty;
				}else{
					label.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(299);
				}
			}
			
		}break;
		}
	}
}
