/*
 * Label part of one present list item that copies a string from its PartsRootJushinPresentListItem
 * according to partsId. It applies on Start and whenever MSG_ChildApply is sent; a part without a
 * root or without a UILabel does nothing.
 */
using UnityEngine;
using Network.Api.DataModel;

public class PartsJushinPresentListItem : MonoBehaviour {

	public enum eParts : int
	{
		None				= 0,
		NameAndQuantity,			// アイテム名 &個数.
		Description,				// アイテム説明.
		RecieveDate,				// 入手日時.
	}
	
	// パーツのルート.
	[SerializeField]
	private PartsRootJushinPresentListItem partsRoot = null;
	// パーツのID.
	[SerializeField]
	private eParts partsId = eParts.None;
	

	public void MSG_ChildApply()
	{
		if(this.partsRoot == null)
		{
			return;
		}

		// 各パーツ.
		UILabel uiLabelChild = GetComponent<UILabel>();
		// Each id maps to one string prepared by the root's Setup; None leaves the label
		// untouched.
		switch(this.partsId)
		{
				// アイテム名 & 個数.
			case eParts.NameAndQuantity:
				if(uiLabelChild != null)
				{
					uiLabelChild.text = partsRoot.NameAndQuantityStr;
				}
				break;
				
				// アイテム説明.
			case eParts.Description:
				if(uiLabelChild != null)
				{
					uiLabelChild.text = partsRoot.Description;
				}
				break;

			// 入手日時.
			case eParts.RecieveDate:
				if(uiLabelChild != null)
				{
					uiLabelChild.text = partsRoot.RecieveDateStr;
				}
				break;
		}
		return;
	}

	void Start()
	{
		MSG_ChildApply();
	}
}
