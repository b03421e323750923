/*
 * Fills one element of a summons material icon from the PartsRootSummonMaterialIcon0 set in the
 * inspector, on Start and whenever the root broadcasts MSG_ChildApply. The Icon element swaps the
 * placeholder sprite for an item icon. The Name, Quantity and KAKERU_Quantity labels show the
 * root's name, the owned count or the count prefixed with "*", and all three are blanked in
 * IconOnly mode.
 */
using UnityEngine;

public class PartsSummonMaterialIcon0 : MonoBehaviour
{
	//	パーツの種類
	public enum Parts
	{
		None = 0,
		Icon,
		Name,
		Quantity,
		KAKERU_Quantity
	}

	[SerializeField]private PartsRootSummonMaterialIcon0 m_partsRoot;
	[SerializeField]private Parts m_parts;

	// Use this for initialization
	void Start()
	{
		MSG_ChildApply();
	}

	void MSG_ChildApply()
	{
		if( null != m_partsRoot )
		{
			switch (m_parts)
			{
			case Parts.Icon:
				{
					//	表示させるSpriteを非表示にして置く
					UISprite sprite = gameObject.GetComponent<UISprite>();
					
					Icon.Icon icon = gameObject.GetComponent<Icon.Icon>();
					// MaterialID 0 skips icon setup and leaves the placeholder visible; otherwise
					// the placeholder's depth, or 10 without one, is passed so the icon draws on
					// the same layer.
					if( null != icon && 0 != m_partsRoot.MaterialID )
					{
						//	特材IDをIconクラスに渡す
						int depth = 10;
						if( null != sprite )
						{
							depth = sprite.depth;
							sprite.enabled = false;
						}
						icon.Initialize( Icon.Category.Item, m_partsRoot.MaterialID, Icon.Size.S, depth );
					}
				}
				break;
			case Parts.Name:
				{
					UILabel nameLabel = gameObject.GetComponent<UILabel>();
					if( null != nameLabel )
					{
						// IconOnly keeps the label but empties its text.
						if( m_partsRoot.Mode == PartsRootSummonMaterialIcon0.eMode.IconOnly )
						{
							nameLabel.text = string.Empty;
						}
						else
						{
							nameLabel.text = m_partsRoot.Name;
						}
					}
				}
				break;
			case Parts.Quantity:
				{
					UILabel quantityLabel = gameObject.GetComponent<UILabel>();
					if( null != quantityLabel )
					{
						if( m_partsRoot.Mode == PartsRootSummonMaterialIcon0.eMode.IconOnly )
						{
							quantityLabel.text = string.Empty;
						}
						else
						{
							// Quantity is queried from user data at this moment, so the label
							// changes only when this method runs again.
							quantityLabel.text = m_partsRoot.Quantity.ToString();
						}
					}
				}
				break;
			case Parts.KAKERU_Quantity:
				{
					UILabel quantityLabel = gameObject.GetComponent<UILabel>();
					if( null != quantityLabel )
					{
						if( m_partsRoot.Mode == PartsRootSummonMaterialIcon0.eMode.IconOnly )
						{
							quantityLabel.text = string.Empty;
						}
						else
						{
							// A count of 5 shows as "*5".
							quantityLabel.text = "*" + m_partsRoot.Quantity.ToString();
						}
					}
				}
				break;
			}
		}
	}
}
