/*
 * Fills one element of an equipment detail view from the PartsRootSoubiInfo0 chosen in the
 * inspector, on Start and on each MSG_ChildApply broadcast. Labels copy the root's level, cap,
 * bonus, full bonus text, description or "now/max" string; the Name element initializes an Icon at
 * label size, and Rarity toggles a star. Unlike PartsSoubiIcon0 it ignores the root's Mode, so
 * every element displays in any mode.
 */
using UnityEngine;

public class PartsSoubiInfo0 : MonoBehaviour
{
	//	パーツの種類
	public enum Parts
	{
		None = 0,
		Icon,
		Name,
		Rarity,
		LevelNow,
		LevelMax,
		Bonus,
		Description,
		BonusFull,
		LevelNowMax
	};

	[SerializeField]private PartsRootSoubiInfo0 m_PartsRoot;
	[SerializeField]private Parts m_parts;
	/// <summary>
	/// Star threshold: the star is shown when the root's rarity is at least this value; with the
	/// default 0 it shows for any rarity, including the 0 returned when there is no data.
	/// </summary>
	[SerializeField]private int m_rarePatsNo = 0;

	// Use this for initialization
	void Start()
	{
		MSG_ChildApply();
	}

	void MSG_ChildApply()
	{
		if( null != m_PartsRoot )
		{
			switch( m_parts )
			{
			// The Icon element is left unchanged here; the Name element is the one that sets up an
			// Icon component.
			case Parts.Icon:
				break;
				
			case Parts.Name:
				{
					//	表示させるSpriteを非表示にして置く
					UISprite sprite = gameObject.GetComponent<UISprite>();
					
					Icon.Icon icon = gameObject.GetComponent<Icon.Icon>();
					if( null != icon && 0 != m_PartsRoot.EquipmentId )
					{
						//	特材IDをIconクラスに渡す
						int depth = 10;
						if( null != sprite )
						{
							depth = sprite.depth;
							sprite.enabled = false;
						}
						
						// A zero EquipmentId skips this and leaves the placeholder sprite shown;
						// otherwise the placeholder's depth, or 10 without one, keeps the icon on
						// the same layer.
						icon.Initialize( Icon.Category.Accessory, m_PartsRoot.EquipmentId, Icon.Size.Label, depth );
					}
				}
				break;
				
			case Parts.Rarity:
				{
					UISprite sprite = gameObject.GetComponent<UISprite>();
					if( null != sprite)
					{
						// There is no Mode check here, so the stars follow rarity alone.
						if( m_rarePatsNo <= m_PartsRoot.Rarity )
						{
							sprite.enabled = true;
							UIUtil.SetSoubiRarityStar( ref sprite, true );
						}
						else
						{
							sprite.enabled = false;
						}
					}
				}
				break;

			case Parts.LevelNow:
				{
					UILabel label = gameObject.GetComponent<UILabel>();
					if( null != label )
					{
						label.text = m_PartsRoot.EquipmentLv.ToString();
					}
				}
				break;
				
			case Parts.LevelMax:
				{
					UILabel label = gameObject.GetComponent<UILabel>();
					if( null != label )
					{
						label.text = m_PartsRoot.EquipmentLvMax.ToString();
					}
				}
				break;
				
			case Parts.Bonus:
				{
					UILabel label = gameObject.GetComponent<UILabel>();
					if( null != label )
					{
						label.text = m_PartsRoot.SoubiBonus;
					}
				}
				break;
				
			case Parts.Description:
				{
					UILabel label = gameObject.GetComponent<UILabel>();
					if( null != label )
					{
						label.text = m_PartsRoot.Description;
					}
				}
				break;

			case Parts.BonusFull:
				{
					UILabel label = gameObject.GetComponent<UILabel>();
					if( null != label )
					{
						label.text = m_PartsRoot.SoubiBonusFull;
					}
				}
				break;

			case Parts.LevelNowMax:
				{
					UILabel label = gameObject.GetComponent<UILabel>();
					if( null != label )
					{
						// Gives text such as "3/10", or an empty string when no equipment is set.
						label.text = m_PartsRoot.LevelNowMax;
					}
				}
				break;
			}
		}
	}
}
