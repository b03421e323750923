/*
 * Drives one element of the summon confirmation popup. Each instance is set up in the scene with a
 * partsId, plus a UIpartsId for sprite elements. MSG_ChildApply reads the matching property from
 * the SummonStartCheckPopup assigned as partsRoot and writes it to the UILabel or UISprite on the
 * same object. Start applies once at creation, and the popup's ApplyParts broadcast reapplies
 * after Setup and after a shop return. Material labels switch their effect colour to red when the
 * player holds less than the recipe needs.
 */
using UnityEngine;

public class SummonStartCheckPopupParts : MonoBehaviour
{
	public enum eParts
	{
		None,
		Title,
		Message,
		Material12Num,
		Material13Num,
		Material14Num,
		Material15Num,
		Material16Num,
		Material17Num,
		UIPatts,
		MaterialRootNode,		//誰も反応しない項目
		RecipeName,
	};

	enum eUIParts
	{
		None,
		Bg,
		MaterialLabel,
		MaterialFrame,
		NormalFuda,
		HeightFuda,
		ShopOrOKImg,
		NormalFudaText,
		HeightFudaText,
		RecipeBg,
		RecipeIcon,
		RecipeRarityImg,
		Waku,
	}

	/// <summary>
	/// Must be assigned in the scene; when it is null, MSG_ChildApply and SetupUIParts both return
	/// without touching anything.
	/// </summary>
	[SerializeField]	private SummonStartCheckPopup	partsRoot = null;
	[SerializeField]	private eParts					partsId = eParts.None;
	[SerializeField]	private eUIParts				UIpartsId = eUIParts.None;
	/// <summary>
	/// Position of this star sprite, compared with the recipe's RarityLv.
	/// </summary>
	[SerializeField]	private int						rarePatsNo = 0;

	readonly Color SHORT_COLOR = Color.red;
	readonly Color NORMAL_COLOR = new Color32( 21, 21, 21, 255 );

	/// <summary>
	/// このパーツを更新させます。
	/// </summary>
	public void MSG_ChildApply()
	{
		//本体チェック
		if ( partsRoot == null ){ return; }

		//パーツ名チェック、無ければ更新不要
		UILabel textLabel = GetComponent<UILabel>();

		switch( partsId ){
		case eParts.None:
			break;
		case eParts.Title:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.TitleText;
			}
			break;
		case eParts.Message:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.MessageText;
			}
			break;
		case eParts.Material12Num:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.Material12NumText;
				// effectColor is the label's outline or shadow colour, not its text colour.
				textLabel.effectColor = (partsRoot.IsShortMaterial(12)? SHORT_COLOR : NORMAL_COLOR);
			}
			break;
		case eParts.Material13Num:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.Material13NumText;
				textLabel.effectColor = (partsRoot.IsShortMaterial(13)? SHORT_COLOR : NORMAL_COLOR);
			}
			break;
		case eParts.Material14Num:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.GetMaterialNumText(14);
				textLabel.effectColor = (partsRoot.IsShortMaterial(14)? SHORT_COLOR : NORMAL_COLOR);
			}
			break;
		case eParts.Material15Num:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.GetMaterialNumText(15);
				textLabel.effectColor = (partsRoot.IsShortMaterial(15)? SHORT_COLOR : NORMAL_COLOR);
			}
			break;
		case eParts.Material16Num:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.GetMaterialNumText(16);
				textLabel.effectColor = (partsRoot.IsShortMaterial(16)? SHORT_COLOR : NORMAL_COLOR);
			}
			break;
		case eParts.Material17Num:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.GetMaterialNumText(17);
				textLabel.effectColor = (partsRoot.IsShortMaterial(17)? SHORT_COLOR : NORMAL_COLOR);
			}
			break;
		// Sprite elements go through SetupUIParts and their UIpartsId.
		case eParts.UIPatts:
			SetupUIParts();
			break;
		case eParts.MaterialRootNode:
			break;
		case eParts.RecipeName:
			if( textLabel != null )
			{
				textLabel.text = partsRoot.RecipeName;
			}
			break;
		}
	}

	void SetupUIParts()
	{
		//本体チェック
		if ( partsRoot == null ){ return; }

		//パーツ名チェック、無ければ更新不要
		UISprite sprite = GetComponent<UISprite>();
		// Every sprite case needs a UISprite on this object.
		if(sprite == null){	return; }

		switch( UIpartsId )
		{
		case eUIParts.None:
			break;
		case eUIParts.Bg:
			{
				string spriteName = "none";
				// RecipeType values 1 to 3 select a frame. The 0 returned when there is no recipe
				// data, or any other value, leaves the sprite name as none.
				switch( partsRoot.RecipeType )
				{
				case 1: spriteName = "waku1_gr"; break;
				case 2: spriteName = "waku2_gr"; break;
				case 3: spriteName = "waku6_gr"; break;
				}
				sprite.spriteName = spriteName;
			}
			break;
		case eUIParts.Waku:
			{
				string spriteName = "none";
				switch( partsRoot.RecipeType )
				{
				case 1: spriteName = "waku1_fl"; break;
				case 2: spriteName = "waku1_fl"; break;
				case 3: spriteName = "waku1_fl"; break;
				}
				sprite.spriteName = spriteName;
			}
			break;
		case eUIParts.MaterialLabel:
			{
				string spriteName = "none";
				switch( partsRoot.RecipeType )
				{
				case 1: spriteName = "summon_nyannko_bg2"; break;
				case 2: spriteName = "summon_tori_bg2"; break;
				case 3: spriteName = "summon_soubi_bg2"; break;
				}
				sprite.spriteName = spriteName;
			}
			break;
		case eUIParts.MaterialFrame:
			break;
		case eUIParts.NormalFuda:
			// NormalFuda and HeightFuda take opposite values, so exactly one ticket sprite is
			// visible.
			sprite.enabled = partsRoot.IsUseMaterial12;
			break;
		case eUIParts.HeightFuda:
			sprite.enabled = !partsRoot.IsUseMaterial12;
			break;
		case eUIParts.ShopOrOKImg:
			if( partsRoot.IsShort ){
				sprite.spriteName = "WindowBaseShop";
			}
			else{
				sprite.spriteName = "WindowBaseOk";
			}
			break;
		case eUIParts.NormalFudaText:
			break;
		case eUIParts.HeightFudaText:
			break;
		case eUIParts.RecipeBg:
			sprite.enabled = true;
			{
				string spriteName = "none";
				// Rarity is already banded to 1–4; for example, raw rarity 6 gives 3 and the gold
				// frame.
				switch( partsRoot.Rarity )
				{
				case 1: spriteName = "waku_bronze"; break;
				case 2: spriteName = "waku_silver"; break;
				case 3: spriteName = "waku_gold"; break;
				case 4: spriteName = "waku_rainbow"; break;
				}
				sprite.spriteName = spriteName;
			}
			break;
		case eUIParts.RecipeIcon:
			sprite.enabled = true;
			{
				string spriteName = "none";
				switch( partsRoot.RecipeType )
				{
				case 1: spriteName = "icon_neko"; break;
				case 2: spriteName = "icon_tori"; break;
				case 3: spriteName = "icon_soubi"; break;
				}
				sprite.spriteName = spriteName;
			}
			break;
		case eUIParts.RecipeRarityImg:
			// Stars show only for Recipe summons. A star is visible when its number is at most the
			// rarity, so with rarity 3 the stars numbered 1 to 3 show and star 4 hides.
			if( partsRoot.SummonType == SummonStartCheckPopup.eType.Recipe )
			{
				if( rarePatsNo <= partsRoot.RarityLv )
				{
					sprite.enabled = true;
					UIUtil.SetRarityStar( ref sprite, true, 0 );
				}
				else
				{
					sprite.enabled = false;
				}
			}
			else
			{
				sprite.enabled = false;
			}
			break;
		}
	}
	#region MonoBehaviour

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected virtual void Start()
	{
		// Applies once at creation so the element is drawn even before the first broadcast reaches
		// it.
		MSG_ChildApply();
	}
	#endregion
}
