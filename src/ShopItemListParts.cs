/*
 * Display element for one shop list row. When the root broadcasts MSG_ChildApply, and once in
 * Start, it reads one value from its ShopItemListPartsRoot, chosen by partsId, into the UILabel,
 * UISprite or Icon.Icon on the same object. Besides name, icon and sale badge, it swaps the
 * button, price background and price-unit visuals on the root's IsJewel flag. It also toggles the
 * detail controls on IsDetail.
 */
using UnityEngine;

//=============================================================================
/**
 * ShopItemListPartsクラス.
 */
//=============================================================================
public class ShopItemListParts : MonoBehaviour {

	public enum eParts { None, Icon, Name, Description, SaleIcon, ButtonImg, Price, PriceUnit, PriceBg, TimeText, Detail, PriceUnitIcon, NCPrice };

	[SerializeField]
	private ShopItemListPartsRoot partsRoot = null;

	[SerializeField]
	private eParts partsId = eParts.None;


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
				// An ItemID of 0 means no item is set, so the icon is left uninitialized.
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
		case eParts.ButtonImg:
			if( sprite != null ){
				//課金アイテムの場合は「交換」ボタンにする
				if( !partsRoot.IsJewel ){
					sprite.spriteName = "i_exchange";
				}else{
					sprite.spriteName = "i_buy";
				}
			}
			break;
		case eParts.Price:
			if( label != null ){
				label.text = partsRoot.Price;
			}
			break;
		case eParts.NCPrice:
			if( label != null ){
				// The rate key joins 2, an underscore and the price string: for example, a Price
				// of "120" looks up "2_120".
				label.text = SingletonBase<Data.MasterData>.Instance.NcoinRateDatas[2+"_"+partsRoot.Price].ncoin.ToString();
			}
			break;
		case eParts.PriceUnit:
			if( label != null ){
				//課金アイテムの場合は価格表記を消す
				if( !partsRoot.IsJewel ){
					label.enabled = false;
				}else{
					label.enabled = true;
				}
			}
			break;
		case eParts.PriceUnitIcon:
			if( sprite != null ){
				//課金アイテムの場合はジュエルアイコンを消す
				if( !partsRoot.IsJewel ){
					sprite.enabled = false;
				}else{
					sprite.enabled = true;
					sprite.spriteName = "none";
				}
			}
			break;
		case eParts.PriceBg:
			if( sprite != null ){
				if( !partsRoot.IsJewel ){
					sprite.spriteName = "PartsJewelView";
				}else{
					sprite.spriteName = "label2";
				}
			}
			break;
		case eParts.TimeText:
			if( label != null ){
				label.text = partsRoot.TimeLimit.ToString();
			}
			break;
		case eParts.Detail:
			{
				// GetComponentsInChildren also returns this object's own components, so its sprite
				// and collider are switched together with the children's, and the detail control
				// is usable only when IsDetail is true.
				UISprite[] sprites = this.transform.GetComponentsInChildren<UISprite>();
				foreach (var rec in sprites ) {
					rec.enabled = partsRoot.IsDetail;
				}

				BoxCollider[] colliders = this.transform.GetComponentsInChildren<BoxCollider>();
				foreach (var rec in colliders ) {
					rec.enabled = partsRoot.IsDetail;
				}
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
