/*
 * Display element for a shop item detail view. It reads one value from its ShopItemInfoPartsRoot,
 * chosen by partsId, into the UILabel, UISprite or Icon.Icon on the same object. This happens when
 * the root broadcasts MSG_ChildApply and once more in Start. A part whose needed component is
 * missing does nothing, and with no root assigned nothing happens at all.
 */
using UnityEngine;

//=============================================================================
/**
 * ShopItemInfoPartsクラス.
 */
//=============================================================================
public class ShopItemInfoParts : MonoBehaviour {

	public enum eParts { None, Icon, Name, Price, Description, SaleIcon, SetItemName, Stock };

	[SerializeField]
	private ShopItemInfoPartsRoot partsRoot = null;

	[SerializeField]
	private eParts partsId = eParts.None;

	[SerializeField]
	private int itemNo = 0;


	/**
	 *  親からメッセージ.
	 */
	public void MSG_ChildApply()
	{
		// 親が無ければ終わり.
		if( partsRoot == null ){
			return;
		}

		UILabel	label = this.GetComponent<UILabel>();
		UISprite sprite = this.GetComponent<UISprite>();

		switch( partsId ){
		case eParts.None:
			break;
		case eParts.Icon:
			{
				Icon.Icon icon = this.GetComponent<Icon.Icon>();
				// An ItemID of 0 means the root holds no item, so the icon is left uninitialized.
				if( icon != null && partsRoot.ItemID != 0 ){

					// Without a sprite the icon uses depth 10; with one it takes the sprite's
					// depth, and the sprite is hidden so that only the icon shows.
					int		depth = 10;
					if( sprite != null ){
						depth = sprite.depth;
						sprite.enabled = false;
					}
					icon.Initialize(Icon.Category.Shop, partsRoot.ItemID, Icon.Size.L, depth, 0);
				}
			}
			break;
		case eParts.Name:
			if( label != null ){
				label.text = partsRoot.Name;
			}
			break;
		case eParts.Description:
			if( label != null ){
				label.text = partsRoot.Description;
			}
			break;
		case eParts.SaleIcon:
			// A beginner sale wins over a limited sale, and only those two badges are resized to
			// pixel size; any other item gets the "none" sprite.
			if( sprite != null ){
				//商品種別が初回限定の場合は初回限定アイコンを表示する
				if( partsRoot.IsBeginnerSale ){
					sprite.spriteName = "beginner";
					sprite.MakePixelPerfect();
				//限定アイテムの場合はピックアップアイコンを表示する
				}else if ( partsRoot.IsLimitSale ){
					sprite.spriteName = "limitedtime";
					sprite.MakePixelPerfect();
				}else{
					sprite.spriteName = "none";
				}
			}
			break;
		case eParts.Price:
			if( label != null ){
				label.text = partsRoot.Price.ToString();
			}
			break;
		case eParts.SetItemName:
			if( label != null ){
				// itemNo is 1-based, so it must lie between 1 and the root's contents count, or
				// the label becomes empty.
				label.text = partsRoot.GetSetItemName( itemNo );
			}
			break;
		case eParts.Stock:
			if( label != null ){
				label.text = partsRoot.StockText;
			}
			break;
		}
	}

	//================================================================
	// 通常.
	//================================================================

	//----------------------------------------------------------------
	// MonoBehaviour.

	// Use this for initialization
	protected virtual void Start()
	{
		// 登録.
		MSG_ChildApply();
	}
}
