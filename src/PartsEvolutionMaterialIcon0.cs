/*
 * Fills one element of an evolution material icon from its PartsRootEvolutionMaterialIcon0 at
 * Start, chosen by m_parts. The Icon part hands drawing to an Icon.Icon item icon for the root's
 * MaterialID and hides its own placeholder sprite. The name and quantity labels are emptied in
 * IconOnly mode. KAKERU_Quantity shows the quantity with a leading '*'.
 */
using UnityEngine;

public class PartsEvolutionMaterialIcon0 : MonoBehaviour 
{
	public enum Parts
	{
		None = 0,
		Icon,
		Name,
		Quantity,
		KAKERU_Quantity,
	}

	[SerializeField]
	private PartsRootEvolutionMaterialIcon0 m_partsRoot = null;

	[SerializeField]
	private Parts m_parts = Parts.None;
	
	private void Start()
	{
		MSG_ChildApply();
	}

	private void MSG_ChildApply()
	{
		if( m_partsRoot != null )
		{
			switch ( m_parts ) 
			{
				case Parts.Icon:
				{
					UISprite uiSprite = GetComponent<UISprite>();

					Icon.Icon tmpIcon = GetComponent<Icon.Icon>();
					// A MaterialID of 0 leaves the icon uninitialized and the placeholder sprite
					// visible.
					if( tmpIcon != null && m_partsRoot.MaterialID != 0 )
					{
						// The placeholder's depth is passed on so the icon draws at the same
						// layer; 10 is used when there is no sprite.
						int depth = 10;
						if ( uiSprite != null ) {
							depth = uiSprite.depth;
							uiSprite.enabled = false;
						}
						tmpIcon.Initialize( Icon.Category.Item, m_partsRoot.MaterialID, Icon.Size.S, depth );
					}
				}
				break;
				case Parts.Name:
				{
					UILabel uiLabel = GetComponent<UILabel>();
					
					if( uiLabel != null )
					{
						if( m_partsRoot.Mode == PartsRootEvolutionMaterialIcon0.eMode.IconOnly ){
							uiLabel.text = "";
						}else{
							uiLabel.text = m_partsRoot.Name;
						}
					}
				}
				break;
				case Parts.Quantity:
				{
					UILabel uiLabel = GetComponent<UILabel>();

					if( uiLabel != null )
					{
						if( m_partsRoot.Mode == PartsRootEvolutionMaterialIcon0.eMode.IconOnly ){
							uiLabel.text = "";
						}else{
							uiLabel.text = m_partsRoot.Quantity.ToString();
						}
					}
				}
				break;
				case Parts.KAKERU_Quantity:
				{
					UILabel uiLabel = GetComponent<UILabel>();
					
					if( uiLabel != null )
					{
						if( m_partsRoot.Mode == PartsRootEvolutionMaterialIcon0.eMode.IconOnly ){
							uiLabel.text = "";
						}else{
							uiLabel.text = "*" + m_partsRoot.Quantity.ToString();
						}
					}
				}
				break;
			}
		}
	}
}
