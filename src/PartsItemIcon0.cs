/*
 * Fills one widget of an item icon from a shared PartsRootItemIcon0, according to the Parts role
 * chosen in the Inspector. Icon roles build an Icon.Icon, and text roles write the name or the
 * quantity. MSG_ChildApply is private and runs only from Start, which Unity calls once, so the
 * widget reflects the root's values at that moment.
 */
using Icon;
using UnityEngine;

public class PartsItemIcon0 : MonoBehaviour
{
	public enum Parts
	{
		None,
		Icon,
		Name,
		Quantity,
		X_Quantity,
		IconB,
		IconS
	}

	[SerializeField]
	private PartsRootItemIcon0 m_partsRoot;

	[SerializeField]
	private Parts m_parts;

	private void Start()
	{
		MSG_ChildApply();
	}

	private Category getIconCategory(int itemCategoriesID)
	{
		// Category id 9 maps to SummonsRecipe; every other id, including 0, maps to Item.
		if (itemCategoriesID == 9)
		{
			return Category.SummonsRecipe;
		}
		return Category.Item;
	}

	private void MSG_ChildApply()
	{
		if (m_partsRoot == null)
		{
			return;
		}
		UISprite sprite = GetComponent<UISprite>();
		UILabel label = GetComponent<UILabel>();
		switch (m_parts)
		{
		case Parts.None:
			break;
		case Parts.Icon:
		{
			Icon.Icon icon = GetComponent<Icon.Icon>();
			if (icon != null && m_partsRoot.ItemID != 0)
			{
				// Depth falls back to 10 when there is no UISprite. Otherwise the placeholder
				// sprite's depth is reused and the sprite is hidden so the icon takes its place.
				// An ItemID of 0 skips all of this.
				int depth = 10;
				if (sprite != null)
				{
					depth = sprite.depth;
					sprite.enabled = false;
				}
				icon.Initialize(getIconCategory(m_partsRoot.CategoryType), m_partsRoot.ItemID, Size.S, depth, 0);
			}
			break;
		}
		case Parts.IconB:
		{
			Icon.Icon icon = GetComponent<Icon.Icon>();
			if (icon != null && m_partsRoot.ItemID != 0)
			{
				int depth = 10;
				if (sprite != null)
				{
					depth = sprite.depth;
					sprite.enabled = false;
				}
				icon.Initialize(getIconCategory(m_partsRoot.CategoryType), m_partsRoot.ItemID, Size.L, depth, 0);
			}
			break;
		}
		case Parts.IconS:
		{
			Icon.Icon icon = GetComponent<Icon.Icon>();
			if (icon != null && m_partsRoot.ItemID != 0)
			{
				int depth = 10;
				if (sprite != null)
				{
					depth = sprite.depth;
					sprite.enabled = false;
				}
				// IconS asks for Size.S, the same as Icon; only IconB asks for Size.L.
				icon.Initialize(getIconCategory(m_partsRoot.CategoryType), m_partsRoot.ItemID, Size.S, depth, 0);
			}
			break;
		}
		case Parts.Name:
			if (label != null)
			{
				if (m_partsRoot.Mode == PartsRootItemIcon0.eMode.IconOnly)
				{
					label.text = string.Empty;
				}
				else
				{
					label.text = m_partsRoot.Name;
				}
			}
			break;
		case Parts.Quantity:
			if (label != null)
			{
				if (m_partsRoot.Mode == PartsRootItemIcon0.eMode.IconOnly)
				{
					label.text = string.Empty;
				}
				else
				{
					label.text = m_partsRoot.Quantity.ToString();
				}
			}
			break;
		case Parts.X_Quantity:
			if (label != null)
			{
				label.text = string.Empty;
			}
			break;
		}
	}
}
