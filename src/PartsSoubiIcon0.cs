/*
 * Drives one piece of an equipment icon, chosen by m_parts, reading from the PartsRootSoubiIcon0
 * or subclass assigned in the inspector. MSG_ChildApply runs from Start and again whenever the
 * root broadcasts it. Depending on the piece and the root's Mode, it sets up an Icon component, a
 * rarity star, the level label or a visibility sprite. Nothing happens without a root or when the
 * object lacks the UISprite, UILabel or Icon component that the piece needs.
 */
using UnityEngine;

public class PartsSoubiIcon0 : MonoBehaviour
{
	//	パーツの種類
	public enum Parts
	{
		None = 0,
		Icon,
		Rarity,
		Level,
		Setup,
		LevelVisible,
		IconBig
	};

	[SerializeField]private PartsRootSoubiIcon0 m_PartsRoot;
	[SerializeField]private Parts m_parts;
	/// <summary>
	/// Threshold for this star: it is shown when the root's rarity is at least this value, so with
	/// rarity 3, stars set to 1, 2 and 3 show and 4 and 5 hide.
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
			case Parts.Icon:
				{
					//	表示させるSpriteを非表示にして置く
					UISprite sprite = gameObject.GetComponent<UISprite>();
					
					Icon.Icon icon = gameObject.GetComponent<Icon.Icon>();
					// A zero id, which the root also returns when no equipment is set, leaves the
					// placeholder sprite visible and the icon untouched.
					if( null != icon && 0 != m_PartsRoot.EquipmentId )
					{
						//	特材IDをIconクラスに渡す
						int depth = 10;
						// The placeholder's depth is passed to the icon so it draws on the same
						// layer; 10 is used only when there is no sprite.
						if( null != sprite )
						{
							depth = sprite.depth;
							sprite.enabled = false;
						}
						icon.Initialize( Icon.Category.Accessory, m_PartsRoot.EquipmentId, Icon.Size.S, depth );
					}
				}
				break;
				
			case Parts.Rarity:
				{
					UISprite sprite = gameObject.GetComponent<UISprite>();
					if( null != sprite)
					{
						// IconOnly hides every star, while IconAndRarityOnly still shows them.
						if( m_PartsRoot.Mode == PartsRootSoubiIcon0.eMode.IconOnly )
						{
							sprite.enabled = false;
						}
						else if( m_rarePatsNo <= m_PartsRoot.Rarity )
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
				
			case Parts.Level:
				{
					UILabel label = gameObject.GetComponent<UILabel>();
					if( null != label )
					{
						// Both reduced modes blank the level text instead of disabling the label.
						if( m_PartsRoot.Mode == PartsRootSoubiIcon0.eMode.IconAndRarityOnly || 
						    m_PartsRoot.Mode == PartsRootSoubiIcon0.eMode.IconOnly )
						{
							label.text = string.Empty;
						}
						else
						{
							label.text = m_PartsRoot.EquipmentLv.ToString();
						}
					}
				}
				break;
				
			case Parts.Setup:
				{
					UISprite sprite = gameObject.GetComponent<UISprite>();
					if( null != sprite)
					{
						if( m_PartsRoot.Mode == PartsRootSoubiIcon0.eMode.IconAndRarityOnly || 
						    m_PartsRoot.Mode == PartsRootSoubiIcon0.eMode.IconOnly )
						{
							sprite.enabled = false;
						}
						else
						{
							// The marker shows only when the equipment resolves to a nonzero box
							// id.
							sprite.enabled = ( m_PartsRoot.BoxID != 0 ) ? true : false;
						}
					}
				}
				break;
				
			case Parts.LevelVisible:
				{
					UISprite sprite = gameObject.GetComponent<UISprite>();
					if( null != sprite)
					{
						if( m_PartsRoot.Mode == PartsRootSoubiIcon0.eMode.IconAndRarityOnly || 
						    m_PartsRoot.Mode == PartsRootSoubiIcon0.eMode.IconOnly )
						{
							sprite.enabled = false;
						}
						else
						{
							sprite.enabled = true;
						}
					}
				}
				break;
				
			case Parts.IconBig:
				{
					//	表示させるSpriteを非表示にして置く
					
					Icon.Icon icon = gameObject.GetComponent<Icon.Icon>();
					if( null != icon && 0 != m_PartsRoot.EquipmentId )
					{
						UISprite sprite = gameObject.GetComponent<UISprite>();
					
						//	特材IDをIconクラスに渡す
						int depth = 10;
						if( null != sprite )
						{
							depth = sprite.depth;
							sprite.enabled = false;
						}
						
						// Same steps as the Icon piece, but requests the large size.
						icon.Initialize( Icon.Category.Accessory, m_PartsRoot.EquipmentId, Icon.Size.L, depth );
					}
				}
				break;
			}
		}
	}
}
