/*
 * Holds one present of the present box list and prepares what its child parts and icon show. Setup
 * sorts the present by its type code into item, nyanko, tori or equipment, builds the matching
 * detail object from value_1 to value_3, and precomputes the name-with-quantity and receive-date
 * strings. The list view then calls the Set*IconObject method for that kind, which parents the
 * icon clone under iconNode, hides the placeholder sprite and passes the detail data on. Touching
 * the item hands PresentData to CallbackTouchTake.
 */
using UnityEngine;
using Network.Api.DataModel;
using System;
using System.Runtime.InteropServices;

public class PartsRootJushinPresentListItem : MonoBehaviour
{
	// アイコンのノード.
	[SerializeField]
	private GameObject iconNode;
	
	// 付き人BOXの付加情報内容.
	[StructLayout(LayoutKind.Explicit)]
	private struct PresentDetailData
	{
		/// <summary>
		/// All four references share offset 0, so storing one overwrites the slot the others read;
		/// only the member matching PresentType holds meaningful data.
		/// </summary>
		[FieldOffset(0)] public Item					Item;		// アイテムの付加情報.
		[FieldOffset(0)] public MainCharacter			Nyanko;		// にゃんこの付加情報.
		[FieldOffset(0)] public SupportCharacter		Tori;		// トリの付加情報.
		[FieldOffset(0)] public Equipment				Soubi;		// 装備の付加情報.
	}
	
	// 付き人BOXの付加情報内容.
	private PresentDetailData	mPresentDetailData = new PresentDetailData();
	
	// パーツのルート.
	[StructLayout(LayoutKind.Explicit)]
	private struct PartsRoot
	{
		/// <summary>
		/// The icon root components share one slot in the same way; read only the one matching
		/// PresentType.
		/// </summary>
		[FieldOffset(0)] public PartsRootItemIcon0 Item;
		[FieldOffset(0)] public PartsRootNyankoIcon0 Nyanko;
		[FieldOffset(0)] public PartsRootToriIcon0 Tori;
		[FieldOffset(0)] public PartsRootSoubiIcon0 Soubi;
	}
	// パーツのルートの保持.
	private PartsRoot	mPartsRoot = new PartsRoot();

	// 付き人を取得する種類.
	public enum ePresentType : int
	{
		/// <summary>
		/// Default of a fresh component; Setup never assigns this value.
		/// </summary>
		Ileagal	= 0,	//!< 不正

		Item	=  1,	//!< アイテム.
		Nyanko	=  2,	//!< ニャンコ.
		Tori	=  3,	//!< トリ.
		Soubi	=  4,	//!< 装備.
	}

	// 付き人を取得する種類の取得.
	public ePresentType PresentType{ get; private set; }
	// 付き人としてもらうもののデータ.
	public Present PresentData{ get; set; }

	// 受け取るコールバック.
	public System.Action<Present> CallbackTouchTake { get; set; }	// コールバック.

	// アイテム名と個数付きの文字列.
	string nameAndQuantityString = string.Empty;
	/// <summary>
	/// Display name followed by the quantity suffix, built in Setup.
	/// </summary>
	public string NameAndQuantityStr{ get { return nameAndQuantityString; } }

	// アイテム詳細.
	public string Description
	{
		// Read live from PresentData rather than cached in Setup.
		get{
			if(this.PresentData != null)
			{
				return this.PresentData.description;
			}
			return string.Empty;
		}
	}

	// 受け取り日の文字列.
	string recieveDateString = string.Empty;
	/// <summary>
	/// Accepted time formatted as MM/dd HH:mm, set in Setup.
	/// </summary>
	public string RecieveDateStr{ get { return recieveDateString; } }


	// アイテムのパーツのルート.
	public PartsRootItemIcon0	ItemPartsRoot	{ get{return mPartsRoot.Item;	} private set{mPartsRoot.Item = value;	} }
	// ニャンコのパーツのルート.
	public PartsRootNyankoIcon0	NyankoPartsRoot	{ get{return mPartsRoot.Nyanko;	} private set{mPartsRoot.Nyanko = value;} }
	// トリのパーツのルート.
	public PartsRootToriIcon0	ToriPartsRoot	{ get{return mPartsRoot.Tori;	} private set{mPartsRoot.Tori = value;	} }
	// 装備のパーツのルート.
	public PartsRootSoubiIcon0	SoubiPartsRoot	{ get{return mPartsRoot.Soubi;	} private set{mPartsRoot.Soubi = value;	} }
	
	// にゃんこの付加情報.
	public MainCharacter		NyankoData		{ get{return mPresentDetailData.Nyanko;	} private set{mPresentDetailData.Nyanko = value;	} }
	// トリの付加情報.
	public SupportCharacter		ToriData		{ get{return mPresentDetailData.Tori;	} private set{mPresentDetailData.Tori = value;		} }
	// 装備の付加情報.
	public Equipment			SoubiData		{ get{return mPresentDetailData.Soubi;	} private set{mPresentDetailData.Soubi = value;		} }
	// アイテムの付加情報.
	public Item					ItemData		{ get{return mPresentDetailData.Item;	} private set{mPresentDetailData.Item = value;		} }

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="present"></param>
	public void Setup(Present present)
	{
		// 内容セットアップ.
		this.PresentData = present;

		// セットアップ項目クリア.
		nameAndQuantityString = string.Empty;
		// Both strings are cleared so a reused item does not keep text from a previous present.
		recieveDateString = string.Empty;

		// パーツ種別チェック.
		if(this.PresentData.type == 1 ||		// アイテム(個別はアイテムIDで判断.)
			this.PresentData.type == 5 ||		// アイテム(超激励ミスリル)
			this.PresentData.type == 6 ||		// アイテム(プラチナチケット)
			this.PresentData.type == 7 ||		// アイテム(プラチナ満了券)
			this.PresentData.type == 8 ||		// アイテム(プラチナサーチ券)
			this.PresentData.type == 9 ||		// アイテム(ゼロチケット)
			this.PresentData.type == 999)		// アイテム(ロングチケット)
		{
			// Types 1, 5 to 9 and 999 all count as items; the name comes from the item id in
			// value_1.
			PresentType = ePresentType.Item;
			ItemData = new Item();
			ItemData.item_id = this.PresentData.value_1;
			ItemData.quantity = this.PresentData.quantity;

			this.nameAndQuantityString = DataUtil.GetItemNameByID(ItemData.item_id);
		}
		else if(this.PresentData.type == 2)		// ニャンコ.
		{
			PresentType = ePresentType.Nyanko;
			NyankoData = new MainCharacter();
			NyankoData.main_character_id = this.PresentData.value_1;
			NyankoData.level = this.PresentData.value_2;
			NyankoData.skill_level = this.PresentData.value_3;

			// BaseData is looked up from the id; when it is null the name stays empty and only the
			// quantity suffix remains.
			if(this.NyankoData.BaseData != null)
			{
				this.nameAndQuantityString = NyankoData.BaseData.name;
			}
		}
		else if(this.PresentData.type == 3)		// トリ.
		{
			PresentType = ePresentType.Tori;
			ToriData = new SupportCharacter();
			ToriData.support_character_id = this.PresentData.value_1;
			ToriData.level = this.PresentData.value_2;

			if(this.ToriData.BaseData != null)
			{
				this.nameAndQuantityString = ToriData.BaseData.name;
			}
		}
		else if(this.PresentData.type == 4)		// 装備.
		{
			PresentType = ePresentType.Soubi;
			SoubiData = new Equipment();
			SoubiData.equipment_id = this.PresentData.value_1;
			SoubiData.level = this.PresentData.value_2;

			if(this.SoubiData.BaseData != null)
			{
				this.nameAndQuantityString = SoubiData.BaseData.name;
			}
		}

		// 個数付きの文字列.
		this.nameAndQuantityString += UIDef.GetNumCrossText() + this.PresentData.quantity;

		// 受け取り日の適応.
		this.recieveDateString = Network.Utils.UnixTime2DateTime(this.PresentData.accepted, true).ToString("MM/dd HH:mm");
	}

	/// <summary>
	/// アイコンオブジェクトを差し込む(アイテム)
	/// </summary>
	/// <param name="icon_obj"></param>
	public void SetItemIconObject(GameObject icon_obj)
	{
		// Ignored unless this item was set up as an item and both the node and the clone exist.
		if(PresentType == ePresentType.Item && iconNode != null && icon_obj != null)
		{
			// Parent first, then reset scale and position, because parenting keeps the world
			// transform.
			icon_obj.transform.parent	 = iconNode.transform;
			icon_obj.transform.localScale	 = new Vector3(1.0f, 1.0f, 1.0f);
			icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			// The GetComponent result is used without a null check, so the prefab must carry this
			// component.
			ItemPartsRoot = icon_obj.GetComponent<PartsRootItemIcon0>();	// Itemルートは差し込んだ先に存在.
			ItemPartsRoot.Mode		= PartsRootItemIcon0.eMode.IconOnly;
			// The raw type code is passed on so the icon receives the exact item subtype.
			ItemPartsRoot.CategoryType = PresentData.type;

			// The node's placeholder sprite is hidden once a real icon sits on it.
			UISprite uiSprite = iconNode.GetComponent<UISprite>();
			if(uiSprite != null)
			{
				uiSprite.enabled = false;
			}
			
			if(ItemData != null)
			{
				ItemPartsRoot.ItemID = this.ItemData.item_id;
			}
		}
	}

	/// <summary>
	/// アイコンオブジェクトを差し込む(にゃんこ)
	/// </summary>
	/// <param name="icon_obj"></param>
	public void SetNyankoIconObject(GameObject icon_obj)
	{
		// Same placement steps as SetItemIconObject; the data handed over carries the id, level
		// and skill level from Setup.
		if(PresentType == ePresentType.Nyanko && iconNode != null && icon_obj != null)
		{
			icon_obj.transform.parent	 = iconNode.transform;
			icon_obj.transform.localScale	 = new Vector3(1.0f, 1.0f, 1.0f);
			icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			NyankoPartsRoot = icon_obj.GetComponent<PartsRootNyankoIcon0>();	// Nyankoルートは差し込んだ先に存在.
			NyankoPartsRoot.Mode = PartsRootNyankoIcon0.eMode.IconOnly;

			UISprite uiSprite = iconNode.GetComponent<UISprite>();
			if(uiSprite != null)
			{
				uiSprite.enabled = false;
			}
			
			if(NyankoData != null)
			{
				NyankoPartsRoot.NyankoData = this.NyankoData;
			}
		}
	}

	/// <summary>
	/// アイコンオブジェクトを差し込む(トリ)
	/// </summary>
	/// <param name="icon_obj"></param>
	public void SetToriIconObject(GameObject icon_obj)
	{
		// Same placement steps; the tori data carries the id and level from Setup.
		if(PresentType == ePresentType.Tori && iconNode != null && icon_obj != null)
		{
			icon_obj.transform.parent	 = iconNode.transform;
			icon_obj.transform.localScale	 = new Vector3(1.0f, 1.0f, 1.0f);
			icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			ToriPartsRoot = icon_obj.GetComponent<PartsRootToriIcon0>();	// Toriルートは差し込んだ先に存在.
			ToriPartsRoot.Mode = PartsRootToriIcon0.eMode.IconOnly;

			UISprite uiSprite = iconNode.GetComponent<UISprite>();
			if(uiSprite != null)
			{
				uiSprite.enabled = false;
			}
			
			if(ToriData != null)
			{
				ToriPartsRoot.ToriData = this.ToriData;
			}
		}
	}

	/// <summary>
	/// アイコンオブジェクトを差し込む(装備)
	/// </summary>
	/// <param name="icon_obj"></param>
	public void SetSoubiIconObject(GameObject icon_obj)
	{
		// Same placement steps; the equipment data carries the id and level from Setup.
		if(PresentType == ePresentType.Soubi && iconNode != null && icon_obj != null)
		{
			icon_obj.transform.parent	 = iconNode.transform;
			icon_obj.transform.localScale	 = new Vector3(1.0f, 1.0f, 1.0f);
			icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			SoubiPartsRoot = icon_obj.GetComponent<PartsRootSoubiIcon0>();	// Icon0は差し込んだ先に存在.
			SoubiPartsRoot.Mode = PartsRootSoubiIcon0.eMode.IconOnly;

			UISprite uiSprite = iconNode.GetComponent<UISprite>();
			if(uiSprite != null)
			{
				uiSprite.enabled = false;
			}
			
			if(SoubiData != null)
			{
				SoubiPartsRoot.EquipmentData = this.SoubiData;
			}
		}
	}

	/// <summary>
	/// 自分がタッチされました.
	/// </summary>
	public void OnTouchMe()
	{
		// コールバックチェック.
		if(this.CallbackTouchTake != null)
		{
			// Passes the present itself to the listener; the list view stores it as CurrentData.
			this.CallbackTouchTake(this.PresentData);
		}
	}
}
