/*
 * Renders one reward row from a summons result. Setup picks a category from whichever part of the
 * result is filled, records the matching ItemType and data, and for cheat items and money builds
 * an Item entry and its name string. A caller then passes a prebuilt icon to the Set…IconObject
 * method for that type; each method ignores icons for other types, mounts the icon under iconNode,
 * hides iconNode's own sprite and hands the stored data to the icon's component. Type and the
 * detail data are shared between Setup and those methods, so Setup must come first.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class ConquestBonusListItem : MonoBehaviour
{
	public enum ItemType
	{
		Ileagal,
		Item,
		Nyanko,
		Tori,
		Soubi
	}

	/// <summary>
	/// All four references share offset 0, so writing one replaces the others; only the member
	/// matching Type holds the current data.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	private struct PresentDetailData
	{
		[FieldOffset(0)]
		public global::Network.Api.DataModel.Item Item;

		[FieldOffset(0)]
		public global::Network.Api.DataModel.MainCharacter Nyanko;

		[FieldOffset(0)]
		public global::Network.Api.DataModel.SupportCharacter Tori;

		[FieldOffset(0)]
		public global::Network.Api.DataModel.Equipment Soubi;
	}

	/// <summary>
	/// The same overlay for the icon components: only the member matching Type is meaningful.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	private struct PartsRoot
	{
		[FieldOffset(0)]
		public PartsRootItemIcon0 Item;

		[FieldOffset(0)]
		public PartsRootNyankoIcon0 Nyanko;

		[FieldOffset(0)]
		public PartsRootToriIcon0 Tori;

		[FieldOffset(0)]
		public PartsRootSoubiIcon0 Soubi;
	}

	[SerializeField]
	private GameObject iconNode;

	[SerializeField]
	private GameObject nameNode;

	private ConquestBonusListItem.PresentDetailData mPresentDetailData;

	private ConquestBonusListItem.PartsRoot mPartsRoot;

	private string nameAndQuantityString = string.Empty;

	private string levelString = string.Empty;

	private string descriptionString = string.Empty;

	public ConquestBonusListItem.ItemType Type
	{
		get;
		private set;
	}

	public global::Network.SummonsDoResult PresentData
	{
		get;
		set;
	}

	public string NameAndQuantityStr
	{
		get
		{
			return this.nameAndQuantityString;
		}
	}

	public string Description
	{
		get
		{
			return this.descriptionString;
		}
	}

	public PartsRootItemIcon0 ItemPartsRoot
	{
		get
		{
			return this.mPartsRoot.Item;
		}
		private set
		{
			this.mPartsRoot.Item = value;
		}
	}

	public PartsRootNyankoIcon0 NyankoPartsRoot
	{
		get
		{
			return this.mPartsRoot.Nyanko;
		}
		private set
		{
			this.mPartsRoot.Nyanko = value;
		}
	}

	public PartsRootToriIcon0 ToriPartsRoot
	{
		get
		{
			return this.mPartsRoot.Tori;
		}
		private set
		{
			this.mPartsRoot.Tori = value;
		}
	}

	public PartsRootSoubiIcon0 SoubiPartsRoot
	{
		get
		{
			return this.mPartsRoot.Soubi;
		}
		private set
		{
			this.mPartsRoot.Soubi = value;
		}
	}

	public global::Network.Api.DataModel.MainCharacter NyankoData
	{
		get
		{
			return this.mPresentDetailData.Nyanko;
		}
		private set
		{
			this.mPresentDetailData.Nyanko = value;
		}
	}

	public global::Network.Api.DataModel.SupportCharacter ToriData
	{
		get
		{
			return this.mPresentDetailData.Tori;
		}
		private set
		{
			this.mPresentDetailData.Tori = value;
		}
	}

	public global::Network.Api.DataModel.Equipment SoubiData
	{
		get
		{
			return this.mPresentDetailData.Soubi;
		}
		private set
		{
			this.mPresentDetailData.Soubi = value;
		}
	}

	public global::Network.Api.DataModel.Item ItemData
	{
		get
		{
			return this.mPresentDetailData.Item;
		}
		private set
		{
			this.mPresentDetailData.Item = value;
		}
	}

  /// <summary>
  /// Checks the parts of the result in a fixed order and returns the first match: main character 2,
  /// support character 3, equipment 4, cheat item 6, nonzero money 1, otherwise 0. For example, a
  /// result carrying both Equipment and Money gives 4, so this row does not show the money.
  /// </summary>
  public int getCategory(Network.SummonsDoResult present)
  {
    int num = 0;

    if (present.MainCharacter != null)
    {
      num = 2;
    }
    else if (present.SupportCharacter != null)
    {
      num = 3;
    }
    else if (present.Equipment != null)
    {
      num = 4;
    }
    else if (present.CheatItem != null)
    {
      num = 6;
    }
    else if (present.Money != 0)
    {
      num = 1;
    }
    return num;
  }

  public void Setup(Network.SummonsDoResult present)
	{
    int num = 0;

		this.PresentData = present;
		// Resets the strings on each call so a reused row does not keep the previous reward's
		// name.
		this.nameAndQuantityString = string.Empty;
		this.levelString = string.Empty;
		this.descriptionString = string.Empty;

    num = getCategory(this.PresentData);

    int num3 = num;
		// Category 0 matches no case, which leaves Type and the detail data as they were (Ileagal
		// on a new row) and the name empty.
		switch (num3)
		{
		case 2:
			this.Type = ConquestBonusListItem.ItemType.Nyanko;
			this.NyankoData = new global::Network.Api.DataModel.MainCharacter();
			this.NyankoData = present.MainCharacter;
			break;
		case 3:
			this.Type = ConquestBonusListItem.ItemType.Tori;
			this.ToriData = new global::Network.Api.DataModel.SupportCharacter();
			this.ToriData = present.SupportCharacter;
			break;
		case 4:
			this.Type = ConquestBonusListItem.ItemType.Soubi;
			this.SoubiData = new global::Network.Api.DataModel.Equipment();
			this.SoubiData = present.Equipment;
			break;
		// Cheat items and money both become ItemType.Item; the cheat item's id and quantity are
		// copied into a new Item.
		case 6:
			this.Type = ConquestBonusListItem.ItemType.Item;
			this.ItemData = new global::Network.Api.DataModel.Item();
			this.ItemData.item_id = present.CheatItem.cheat_item_id;
			this.ItemData.quantity = present.CheatItem.quantity;
			this.nameAndQuantityString = DataUtil.GetItemNameByID(this.ItemData.item_id);
			break;
    case 1:
      this.Type = ConquestBonusListItem.ItemType.Item;
      this.ItemData = new global::Network.Api.DataModel.Item();
      this.ItemData.item_id = 3;  //銭ID
      this.ItemData.quantity = present.Money;
      this.nameAndQuantityString = DataUtil.GetItemNameByID(this.ItemData.item_id);
      break;
		}
		// No branch sets descriptionString, so after Setup this passes false and hides the
		// description frame.
		this.setDispDescription(this.descriptionString != string.Empty);
	}




	/// <summary>
	/// Acts only for Item rows when both iconNode and the icon are present; otherwise the icon is
	/// left where it is.
	/// </summary>
	public void SetItemIconObject(GameObject icon_obj)
	{
		if (this.Type == ConquestBonusListItem.ItemType.Item && this.iconNode != null && icon_obj != null)
		{
			// Assigning parent keeps the world transform, so scale and position are reset
			// afterwards to place the icon exactly on iconNode.
			icon_obj.transform.parent = this.iconNode.transform;
			icon_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			icon_obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.ItemPartsRoot = icon_obj.GetComponent<PartsRootItemIcon0>();
			this.ItemPartsRoot.Mode = PartsRootItemIcon0.eMode.Normal;

      // The category is passed again so the icon receives 1 for money or 6 for a cheat item, which
      // ItemType alone cannot distinguish.
      this.ItemPartsRoot.CategoryType = getCategory(this.PresentData);

			// The sprite on iconNode itself is disabled once an icon is mounted under it.
			UISprite component = this.iconNode.GetComponent<UISprite>();
			if (component != null)
			{
				component.enabled = false;
			}
			if (this.ItemData != null)
			{
				this.ItemPartsRoot.ItemID = this.ItemData.item_id;
			}
		}
	}

	/// <summary>
	/// The same mounting steps as the item case, for Nyanko rows, passing the main character data.
	/// </summary>
	public void SetNyankoIconObject(GameObject icon_obj)
	{
		if (this.Type == ConquestBonusListItem.ItemType.Nyanko && this.iconNode != null && icon_obj != null)
		{
			icon_obj.transform.parent = this.iconNode.transform;
			icon_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			icon_obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.NyankoPartsRoot = icon_obj.GetComponent<PartsRootNyankoIcon0>();
			this.NyankoPartsRoot.Mode = PartsRootNyankoIcon0.eMode.Normal;
			UISprite component = this.iconNode.GetComponent<UISprite>();
			if (component != null)
			{
				component.enabled = false;
			}
			if (this.NyankoData != null)
			{
				this.NyankoPartsRoot.NyankoData = this.NyankoData;
			}
		}
	}

	/// <summary>
	/// The Tori counterpart: mounts the icon and passes the support character data.
	/// </summary>
	public void SetToriIconObject(GameObject icon_obj)
	{
		if (this.Type == ConquestBonusListItem.ItemType.Tori && this.iconNode != null && icon_obj != null)
		{
			icon_obj.transform.parent = this.iconNode.transform;
			icon_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			icon_obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.ToriPartsRoot = icon_obj.GetComponent<PartsRootToriIcon0>();
			this.ToriPartsRoot.Mode = PartsRootToriIcon0.eMode.Normal;
			UISprite component = this.iconNode.GetComponent<UISprite>();
			if (component != null)
			{
				component.enabled = false;
			}
			if (this.ToriData != null)
			{
				this.ToriPartsRoot.ToriData = this.ToriData;
			}
		}
	}

	/// <summary>
	/// The Soubi counterpart: mounts the icon and passes the equipment data as EquipmentData.
	/// </summary>
	public void SetSoubiIconObject(GameObject icon_obj)
	{
		if (this.Type == ConquestBonusListItem.ItemType.Soubi && this.iconNode != null && icon_obj != null)
		{
			icon_obj.transform.parent = this.iconNode.transform;
			icon_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			icon_obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.SoubiPartsRoot = icon_obj.GetComponent<PartsRootSoubiIcon0>();
			this.SoubiPartsRoot.Mode = PartsRootSoubiIcon0.eMode.Normal;
			UISprite component = this.iconNode.GetComponent<UISprite>();
			if (component != null)
			{
				component.enabled = false;
			}
			if (this.SoubiData != null)
			{
				this.SoubiPartsRoot.EquipmentData = this.SoubiData;
			}
		}
	}

	/// <summary>
	/// Toggles the child named waku_description directly under this row.
	/// </summary>
	private void setDispDescription(bool on_flag)
	{
		GameObject gameObject = base.transform.Find("waku_description").gameObject;
		if (gameObject != null)
		{
			gameObject.SetActive(on_flag);
		}
	}

	/// <summary>
	/// Copies every character except the newline into a buffer sized to the input and returns only
	/// the filled part, so a, newline, b becomes ab; carriage returns are kept.
	/// </summary>
	private string getDelCRStr(string str)
	{
		char[] array = new char[str.Length];
		int num = 0;
		string text = str;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c != '\n')
			{
				array[num++] = c;
			}
		}
		return new string(array, 0, num);
	}
}
