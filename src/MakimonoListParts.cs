/*
 * Fills one UI widget of a recipe list item from its MakimonoListPartsRoot, with the serialized
 * partsId choosing what to show: text on a UILabel, or sprite name and visibility on a UISprite.
 * It runs once on Start, and again each time the root broadcasts MSG_ChildApply from ApplyParts.
 * Until the root's Setup has run, the values it reads are the root's empty defaults. Each case
 * changes nothing if the component it needs is missing from the object.
 */
using UnityEngine;
using Data;

public class MakimonoListParts : MonoBehaviour {

	public enum eParts {
		None,
		Name,				// 巻物名.
		TypeIcon,			// 巻物タイプアイコン.
		RarityImg,			// レアリティ画像. [ bg/button/limit ]
		RarityLv,			// レアリティランク.
		Material12Icon,		// レアリティ12 OR  13のアイコン画像.
		Material13Icon,		// レアリティ12 OR  13のアイコン画像.
		Material12Num,		// レアリティ12 OR 13の個数.
		Material13Num,		// レアリティ12 OR 13の個数.
		Material14Num,		// レアリティ14の個数.
		Material15Num,		// レアリティ15の個数.
		Material16Num,		// レアリティ16の個数.
		Material17Num,		// レアリティ17の個数.
		LimitDate,			// 期限.
		Desc,				// 効果.
		Num,				// 個数.
	}

	public enum eRarityImgParts {
		None,				// なし.
		Bg,					// 背景.
		Button,				// 交換ボタン.
		Limit,				// 期限パーツ.
	}

	[SerializeField]
	private MakimonoListPartsRoot partsRoot = null;

	[SerializeField]
	private eParts partsId = eParts.None;

	[SerializeField]
	private eRarityImgParts imgParts = eRarityImgParts.None;

	/// <summary>
	/// Position of this star, starting at 1. It is compared against the recipe's RarityLv to decide
	/// whether the star is shown.
	/// </summary>
	[SerializeField]
	private int rarePatsNo = 0;

	/// <summary>
	/// With no root, nothing is touched, so the widget keeps whatever its prefab set.
	/// </summary>
	public void MSG_ChildApply() {
		// ルートが設定されていない場合はなにもしない.
		if (partsRoot == null) {	return;	}

		UILabel		label	= this.GetComponent<UILabel>();		// ラベル.
		UISprite	sprite	= this.GetComponent<UISprite>();	// スプライト.

		switch(partsId) {
		case eParts.None:
			break;

		case eParts.Name:		// 巻物名.
			if (label != null) { label.text = partsRoot.MakimonoName; }
			break;

		case eParts.TypeIcon:	// 巻物タイプアイコン.
			if (sprite != null) {
				// Only types 1, 2 and 3 pick an icon. Any other value, including the 0 returned
				// when the root has no recipe data, leaves the sprite name "none".
				string typeSpriteName = "none";
				if (partsRoot.MakimonoType == 1) {
					typeSpriteName = "icon_neko";
				} else if (partsRoot.MakimonoType == 2) {
					typeSpriteName = "icon_tori";
				} else if (partsRoot.MakimonoType == 3) {
					typeSpriteName = "icon_soubi";
				}

				sprite.spriteName = typeSpriteName;
			}
			break;

		case eParts.RarityImg:	// レアリティ画像.
			if (sprite != null) {
				// The name is a prefix from imgParts plus a suffix from the root's Rarity tier.
				// For example, a Bg part with Rarity 3 becomes "waku_gold". Rarity is always 1 to
				// 4, so a suffix is always appended.
				string rarePatsName = "none";
				if (imgParts == eRarityImgParts.Bg) {
					rarePatsName = "waku_";
				} else if (imgParts == eRarityImgParts.Button) {
					rarePatsName = "i_use_";
				} else if (imgParts == eRarityImgParts.Limit) {
					rarePatsName = "font_time_";
				}
				switch(partsRoot.Rarity) {
				case 1:
					rarePatsName += "bronze";
					break;
				case 2:
					rarePatsName += "silver";
					break;
				case 3:
					rarePatsName += "gold";
					break;
				case 4:
					rarePatsName += "rainbow";
					break;
				}

				sprite.spriteName = rarePatsName;
			}
			break;

		case eParts.RarityLv:	// レアリティランク.
			if (sprite != null) {
				// With rarePatsNo 3 and RarityLv 5 this star is shown; with rarePatsNo 6 it is
				// hidden.
				if (rarePatsNo <= partsRoot.RarityLv) {
					sprite.enabled = true;
					UIUtil.SetRarityStar( ref sprite, true, 0 );
				} else {
					sprite.enabled = false;
				}
			}
			break;

		case eParts.Material12Icon:	// 12素材アイコン.
			{
				// The icon group is turned on only when the root reports 12, and the
				// Material13Icon case mirrors this for 13, so only one of the two groups is
				// visible. GetComponentsInChildren skips inactive children by default, so their
				// state is left unchanged.
				UISprite[] spriteList = this.gameObject.transform.GetComponentsInChildren<UISprite>();
				for(int i = 0 ; i < spriteList.Length; ++i) {
					spriteList[i].enabled = ((partsRoot.Material12or13Icon == 12) ? true : false);
				}
				if (sprite != null) {
					sprite.enabled = ((partsRoot.Material12or13Icon == 12) ? true : false);
				}
			}
			break;
        case eParts.Material13Icon:     // 13素材アイコン.
			{
				UISprite[] spriteList = this.gameObject.transform.GetComponentsInChildren<UISprite>();
				for(int i = 0 ; i < spriteList.Length; ++i) {
					spriteList[i].enabled = ((partsRoot.Material12or13Icon == 13) ? true : false);
				}
				if (sprite != null) {
					sprite.enabled = ((partsRoot.Material12or13Icon == 13) ? true : false);
				}
			}
			break;

		case eParts.Material12Num:	// 12素材個数数.
			if (label != null) {
				if (partsRoot.Material12or13Icon == 13) {
					label.text = partsRoot.Material12or13Num.ToString();
				} else {
					label.text = string.Empty;
				}
			}
			break;
        case eParts.Material13Num:  // 13素材個数数.
			if (label != null) {
				if (partsRoot.Material12or13Icon == 12) {
					label.text = partsRoot.Material12or13Num.ToString();
				} else {
					label.text = string.Empty;
				}
			}
			break;

		case eParts.Material14Num:	// 14素材個数数.
			// GetMaterial returns 0 when the recipe has no requirement for that material, so the
			// label reads "0" rather than going blank.
			if (label != null) { label.text = partsRoot.GetMaterial(14).ToString(); }
			break;

		case eParts.Material15Num:	// 15素材個数数.
			if (label != null) { label.text = partsRoot.GetMaterial(15).ToString(); }
			break;

		case eParts.Material16Num:	// 16素材個数数.
			if (label != null) { label.text = partsRoot.GetMaterial(16).ToString(); }
			break;

		case eParts.Material17Num:	// 17素材個数数.
			if (label != null) { label.text = partsRoot.GetMaterial(17).ToString(); }
			break;

		case eParts.LimitDate:	// 期限.
			if (label != null) { label.text = partsRoot.LimitDate; }
			break;

		case eParts.Desc:	// 効果.
			if (label != null) { label.text = partsRoot.Description; }
			break;

		// The text carries the cross prefix and the count, and the outline colour follows the
		// recipe's rarity tier.
		case eParts.Num:	// 個数.
			if (label != null) {
				label.text = partsRoot.Num;
				label.effectColor = partsRoot.NumColor;
			}
			break;
		}
	}

	/// <summary>
	/// Applying on activation lets a clone show its root's values even before any broadcast reaches
	/// it.
	/// </summary>
	protected virtual void Start() {
		this.MSG_ChildApply();
	}
}
