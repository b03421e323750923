/*
 * Defines a parameter object for a present popup and the popup itself, which shows one present's
 * icon, its name with quantity, a description and a message that depends on the window type.
 * OnStart creates the popup's own param, and Setup copies the caller's values into it field by
 * field. Setup then maps PresentData.type to one of four present kinds, builds a detail object
 * from value_1 to value_3, writes the texts, and instantiates the matching icon prefab under
 * iconNode. Two explicit-layout structs hold the icon component and the detail data for whichever
 * kind is being shown. Closing hides the popup before calling back; OK only calls back.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using Network.Api;
using Network.Api.DataModel;


//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
// カスタムパラメータクラス：PresentPopupParam
//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
public class PresentPopupParam : PopupParamBase
{
	public Present PresentData { get; set; }
    public LoginStamp LoginStampData { get; set; }
	public PresentPopup.eWindowType WindowType { get; set; }
	public System.Action CallbackClose { get; set; }
	public System.Action CallbackOK { get; set; }

	/// <summary>
	/// Clear resets WindowType to Confirm rather than Illegal.
	/// </summary>
	public override void Clear()
	{
		base.Clear();
		this.PresentData = null;
        this.WindowType = PresentPopup.eWindowType.Confirm;
		this.CallbackClose = null;
		this.CallbackOK = null;
	}
}


//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
// カスタムポップアップクラス：PresentPopup
//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
//---------------------------------------------------------------------------------------------------
public class PresentPopup : PopupBase
{
    /// <summary>
    /// All four fields sit at offset 0 and share one storage slot, so the struct holds one icon
    /// component reference at a time; Setup writes only the field for the current PresentType.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct PartsRoot
    {
        [FieldOffset(0)] public PartsRootItemIcon0 Item;
        [FieldOffset(0)] public PartsRootNyankoIcon0 Nyanko;
        [FieldOffset(0)] public PartsRootToriIcon0 Tori;
        [FieldOffset(0)] public PartsRootSoubiIcon0 Soubi;
    }

    /// <summary>
    /// The same overlapping layout holds one detail object at a time, written by the Setup branch
    /// for the present's kind.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct PresentDetailData
    {
        [FieldOffset(0)] public Item Item;
        [FieldOffset(0)] public MainCharacter Nyanko;
        [FieldOffset(0)] public SupportCharacter Tori;
        [FieldOffset(0)] public Equipment Soubi;
    }

	// アイテム種別
	public enum ePresentType
	{
		/// <summary>
		/// Illegal is returned by WindowType when Param is null.
		/// </summary>
		Ileagal = 0,
		Item = 1,
		Nyanko = 2,
		Tori = 3,
		Soubi = 4,
	};

	// 表示パターン
	public enum eWindowType
	{
        Illegal,
        Confirm,
        Recieve,
        Summon,
        LoginBonus,
	};

	[SerializeField]
	protected GameObject objItemIconPref;
	[SerializeField]
	protected GameObject objNyankoIconPref;
	[SerializeField]
	protected GameObject objToriIconPref;
	[SerializeField]
	protected GameObject objSoubiIconPref;
	
	[SerializeField]
	private GameObject iconNode;
    /// <summary>
    /// Read and written only through the four icon properties below.
    /// </summary>
    private PartsRoot mPartsRoot;
    private PresentDetailData mPresentDetailData;

	/// <summary>
	/// Rebuilt on every Setup; it ends with the cross text and the quantity.
	/// </summary>
	private string nameAndQuantityString = string.Empty;

	public PresentPopupParam Param { get; set; }
	/// <summary>
	/// Null until Param exists; Setup dereferences it without a null check.
	/// </summary>
	public Present PresentData
	{
		get
		{
			if(this.Param != null)
			{
				return this.Param.PresentData;
			}
			return null;
		}
	}
    public LoginStamp LoginStampData
    {
        get
        {
            if(this.Param != null)
            {
                return this.Param.LoginStampData;
            }
            return null;
        }
    }
    public PresentPopup.eWindowType WindowType
	{
		get
		{
			if(this.Param != null)
			{
				return this.Param.WindowType;
			}
            return eWindowType.Illegal;
		}
	}
	public ePresentType PresentType { get; private set;}
	// テキスト設定
	public string NameAndQuantityStr{ get { return nameAndQuantityString; } }

    // 説明文
    public string Descrition { get; set; }
	
	// メッセージ
	public string Message
	{ 
		// Confirm, Recieve and LoginBonus each take a fixed master message; Summon, Illegal or a
		// missing Param give an empty string.
		get
		{
			if(this.Param != null)
			{
				if (this.Param.WindowType == eWindowType.Confirm)
				{
					return Data.MasterData.Instance.GetMessagText(84);
				}
				else if (this.Param.WindowType == eWindowType.Recieve)
				{
					return Data.MasterData.Instance.GetMessagText(85);
				}
                else if (this.Param.WindowType == eWindowType.LoginBonus)
                {
                    return Data.MasterData.Instance.GetMessagText(245);
                }
			}
			
			return string.Empty;
		}
	}

	// アイテム
    public PartsRootItemIcon0 ItemPartsRoot
    {
        get
		{ return this.mPartsRoot.Item; }
        private set
		{ this.mPartsRoot.Item = value; }
    }
	public PartsRootNyankoIcon0 NyankoPartsRoot
	{
		get
		{ return this.mPartsRoot.Nyanko; }
		private set
		{ this.mPartsRoot.Nyanko = value; }
	}

	// とり
	public PartsRootToriIcon0 ToriPartsRoot
	{
		get
		{ return this.mPartsRoot.Tori; }
		private set
		{ this.mPartsRoot.Tori = value; }
	}

	// 装備
	public PartsRootSoubiIcon0 SoubiPartsRoot
	{
		get
		{ return this.mPartsRoot.Soubi; }
		private set
		{ this.mPartsRoot.Soubi = value; }
	}

	public MainCharacter NyankoData
	{
		get
		{ return this.mPresentDetailData.Nyanko; }
		private set
		{ this.mPresentDetailData.Nyanko = value; }
	}

	public SupportCharacter ToriData
	{
		get
		{ return this.mPresentDetailData.Tori; }
		private set
		{ this.mPresentDetailData.Tori = value; }
	}

	public Equipment SoubiData
	{
		get
		{ return this.mPresentDetailData.Soubi; }
		private set
		{ this.mPresentDetailData.Soubi = value; }
	}

    public Item ItemData
    {
        get
        { return this.mPresentDetailData.Item; }
        private set
        { this.mPresentDetailData.Item = value; }
    }

	/// <summary>
	/// Param is created here and Setup writes into it, so Setup must not run before OnStart.
	/// </summary>
	protected override void OnStart()
	{
		this.Initialize();
		this.Param = new PresentPopupParam();
	}

	private void Update()
	{}

	public override void Setup(PopupParamBase param)
	{
		PresentPopupParam tmpParam = param as PresentPopupParam;
		this.Param.WindowType = tmpParam.WindowType;
		this.Param.PresentData = tmpParam.PresentData;
        this.Param.LoginStampData = tmpParam.LoginStampData;
		this.Param.CallbackClose = tmpParam.CallbackClose;
		this.Param.CallbackOK = tmpParam.CallbackOK;

		// Both texts are cleared first, so a type with no matching branch, or a null BaseData,
		// leaves them empty.
		this.nameAndQuantityString = string.Empty;

        this.Descrition = string.Empty;

        // Seven category values are all shown as items, with value_1 taken as the item id.
        if(this.PresentData.type == (int)Network.CategoryType.Item || this.PresentData.type == (int)Network.CategoryType.M_QUESTION || this.PresentData.type == (int)Network.CategoryType.M_GESO || this.PresentData.type == (int)Network.CategoryType.GACHA_PASS || this.PresentData.type == (int)Network.CategoryType.LOGIN_BONUSPASS || this.PresentData.type == (int)Network.CategoryType.TICKET || this.PresentData.type == (int)Network.CategoryType.DEFAULT)
		{
            this.PresentType = ePresentType.Item;
            this.ItemData = new Item();
            this.ItemData.item_id = this.PresentData.value_1;
            this.ItemData.quantity = this.PresentData.quantity;
            this.nameAndQuantityString = DataUtil.GetItemNameByID(this.ItemData.item_id);
            this.Descrition = DataUtil.GetItemDescriptionByID(this.ItemData.item_id);

		}
		else if(this.PresentData.type == (int)Network.CategoryType.Nyanko)
		{
			this.PresentType = ePresentType.Nyanko;
            this.NyankoData = new MainCharacter();
            this.NyankoData.main_character_id = this.PresentData.value_1;
            this.NyankoData.level = this.PresentData.value_2;
            this.NyankoData.skill_level = this.PresentData.value_3;
			if(this.NyankoData.BaseData != null)
			{
				this.nameAndQuantityString = this.NyankoData.BaseData.name;
                // Example: level 3 with max_level 10 gives the text レベル：3/10.
                this.Descrition = string.Format("レベル：{0}/{1}",this.NyankoData.level, this.NyankoData.BaseData.max_level);
			}
		}
		else if(this.PresentData.type == (int)Network.CategoryType.Tori)
		{
			this.PresentType = ePresentType.Tori;
            this.ToriData = new SupportCharacter();
            this.ToriData.support_character_id = this.PresentData.value_1;
            this.ToriData.level = this.PresentData.value_2;
			if(this.ToriData.BaseData != null)
			{
				this.nameAndQuantityString = this.ToriData.BaseData.name;
                this.Descrition = string.Format("レベル：{0}/{1}",this.ToriData.level, this.ToriData.BaseData.max_level);
			}
		}
		else if(this.PresentData.type == (int)Network.CategoryType.Soubi)
		{
			this.PresentType = ePresentType.Soubi;
            this.SoubiData = new Equipment();
            this.SoubiData.equipment_id = this.PresentData.value_1;
            this.SoubiData.level = this.PresentData.value_2;
			if(this.SoubiData.BaseData != null)
			{
				this.nameAndQuantityString = this.SoubiData.BaseData.name;
                this.Descrition = this.SoubiData.BaseData.description;
                this.Descrition = string.Format("レベル：{0}/{1}\n{2}",this.SoubiData.level, this.SoubiData.BaseData.max_level, DataUtil.GetSkillDescription(this.SoubiData.BaseData.skill_id, SoubiData.level));
			}
		}
		// Runs for every type, so even an empty name gets the cross text and quantity; quantity 2
		// after name X gives X, the cross text, then 2.
		this.nameAndQuantityString = this.nameAndQuantityString + UIDef.GetNumCrossText() + this.PresentData.quantity;


		// No icon is built when iconNode is unset. Each case creates its prefab and destroys it
		// again if it lacks the expected component, and a kind outside the four cases creates
		// nothing.
		if(this.iconNode != null)
		{
			GameObject obj = null;
			switch(PresentType)
			{
				case ePresentType.Item:
				{
					obj = GameObject.Instantiate(this.objItemIconPref) as GameObject;
					this.ItemPartsRoot = obj.GetComponent<PartsRootItemIcon0>();
					if(this.ItemPartsRoot != null)
					{
						obj.transform.parent = this.iconNode.transform;
						obj.transform.localScale = new Vector3(1f, 1f, 1f);
						obj.transform.localPosition = new Vector3(0f, 0f, 0f);
                        this.ItemPartsRoot.ItemID = this.ItemData.item_id;
                        this.ItemPartsRoot.Mode = PartsRootItemIcon0.eMode.IconOnly;
                        // The raw category type is passed on so the item icon can tell the seven
                        // item-like categories apart.
                        this.ItemPartsRoot.CategoryType = this.PresentData.type;
					}else
					{
						GameObject.Destroy(obj);
					}
				}
					break;
				case ePresentType.Nyanko:
				{
					obj = GameObject.Instantiate(this.objNyankoIconPref) as GameObject;
					this.NyankoPartsRoot = obj.GetComponent<PartsRootNyankoIcon0>();
					if(this.NyankoPartsRoot != null)
					{
						obj.transform.parent = this.iconNode.transform;
						obj.transform.localScale = new Vector3(1f, 1f, 1f);
						obj.transform.localPosition = new Vector3(0f, 0f, 0f);
						this.NyankoPartsRoot.NyankoData = this.NyankoData;
						this.NyankoPartsRoot.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
					}else
					{
						GameObject.Destroy(obj);
					}
				}
					break;
				case ePresentType.Tori:
				{
					obj = GameObject.Instantiate(this.objToriIconPref) as GameObject;
					this.ToriPartsRoot = obj.GetComponent<PartsRootToriIcon0>();
					if(this.ToriPartsRoot != null)
					{
						obj.transform.parent = this.iconNode.transform;
						obj.transform.localScale = new Vector3(1f, 1f, 1f);
						obj.transform.localPosition = new Vector3(0f, 0f, 0f);
						this.ToriPartsRoot.ToriData = this.ToriData;
						this.ToriPartsRoot.Mode = PartsRootToriIcon0.eMode.IconOnly;
					}else
					{
						GameObject.Destroy(obj);
					}
				}
					break;
				case ePresentType.Soubi:
				{
					obj = GameObject.Instantiate(this.objSoubiIconPref) as GameObject;
					this.SoubiPartsRoot = obj.GetComponent<PartsRootSoubiIcon0>();
					if(this.SoubiPartsRoot != null)
					{
						obj.transform.parent = this.iconNode.transform;
						obj.transform.localScale = new Vector3(1f, 1f, 1f);
						// The equipment icon is offset by (-1, -3) instead of sitting at the
						// origin like the others.
						obj.transform.localPosition = new Vector3(-1f, -3f, 0f);
						this.SoubiPartsRoot.EquipmentData = this.SoubiData;
						this.SoubiPartsRoot.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
					}else
					{
						GameObject.Destroy(obj);
					}
				}
					break;
			}
		}
	}

	/// <summary>
	/// Hides the popup first and then runs the close callback, if one is set.
	/// </summary>
	public void OnTouchClose()
	{
		PopupManager.Instance.Hide();

		if(this.Param.CallbackClose != null)
		{
			this.Param.CallbackClose();
		}
	}

	/// <summary>
	/// Does not hide the popup; the OK callback, if set, must handle that itself.
	/// </summary>
	public void OnTouchOK()
	{
		if(this.Param.CallbackOK != null)
		{
			this.Param.CallbackOK();
		}
	}
}
