/*
 * Fills one row of a reward list from a SummonsDoResult. Setup picks a category from whichever
 * reward field is filled, stores the matching detail object and builds NGUI-coloured name, level
 * and description strings, plus rarity and element values that the row's PartsSummon11ListItem
 * children read. Afterwards the caller attaches prefabs. The icon setters act only when
 * PresentType matches their kind, and the name setter reads the detail object Setup stored. The
 * detail objects and icon components each live in an explicit-layout struct whose members overlay
 * one slot, so only the member matching PresentType holds a meaningful value. Touching the row
 * hands the stored result to CallbackTouchTake.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using Network;
using Network.Api.DataModel;
using Data;

public class PartsRootSummon11ListItem
    : MonoBehaviour
{
    /// <summary>
    /// All four icon component references share offset 0, so assigning one through its property
    /// changes what the other three return; read only the one whose type matches PresentType.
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
    /// Setup maps both the ITEM and GOLD categories to Item; Ileagal is the default value until
    /// Setup matches a category.
    /// </summary>
    public enum ePresentType
    {
        Ileagal = 0,

        Item,
        Nyanko,
        Tori,
        Soubi
    }
    /// <summary>
    /// Same overlay as PartsRoot but for reward data: Setup writes at most one member per call, and
    /// the others then return that same reference, so check PresentType before reading.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct PresentDetailData
    {
        [FieldOffset(0)] public Network.Api.DataModel.Item Item;
        [FieldOffset(0)] public Network.Api.DataModel.MainCharacter Nyanko;
        [FieldOffset(0)] public Network.Api.DataModel.SupportCharacter Tori;
        [FieldOffset(0)] public Network.Api.DataModel.Equipment Soubi;
    }

    /// <summary>
    /// The icon setters attach their icon under this node and then disable this node's own
    /// UISprite.
    /// </summary>
    [SerializeField] private GameObject iconNode;
    /// <summary>
    /// These two are the parents for the objects handed to SetNameIconObject and SetLvIconObject.
    /// </summary>
    [SerializeField] private GameObject nameNode;
    [SerializeField] private GameObject lvNode;

    private PresentDetailData mPresentDetailData;

    public ePresentType PresentType { get; private set; }

    public SummonsDoResult PresentData { get; set; }

    /// <summary>
    /// OnTouchMe invokes this with PresentData; while it is null, touches do nothing.
    /// </summary>
    public System.Action<SummonsDoResult> CallbackTouchTake { get; set; }

    /// <summary>
    /// Holds the item name for the ITEM and GOLD categories only; it stays empty for characters and
    /// equipment.
    /// </summary>
    string nameAndQuantityString = string.Empty;
    public string NameAndQuantityStr
    {
        get
        {
            return nameAndQuantityString;
        }
    }
    
    /// <summary>
    /// Black-tagged text that stays empty for ITEM and GOLD rewards and for a tori outside
    /// skill-up, which is what hides the tori description frame.
    /// </summary>
    string descriptionString = string.Empty;
    public string Description
    {
        get
        {
            return descriptionString;
        }
    }
    
    /// <summary>
    /// Level or quantity line in NGUI colour markup: [000000] and [ff0000] switch to black and red,
    /// and [-] restores the previous colour.
    /// </summary>
    string levelString = string.Empty;
    public string LevelStr
    {
        get
        {
            return levelString;
        }
    }
    
    private PartsRoot mPartsRoot;
    /// <summary>
    /// The setters are private, so only the matching icon setter of this class fills each slot.
    /// </summary>
    public PartsRootItemIcon0 ItemPartsRoot
    {
        get
        {
            return mPartsRoot.Item;
        }
        private set
        {
            mPartsRoot.Item = value;
        }
    }
    public PartsRootNyankoIcon0 NyankoPartsRoot
    {
        get
        {
            return mPartsRoot.Nyanko;
        }
        private set
        {
            mPartsRoot.Nyanko = value;
        }
    }
    public PartsRootToriIcon0 ToriPartsRoot
    {
        get
        {
            return mPartsRoot.Tori;
        }
        private set
        {
            mPartsRoot.Tori = value;
        }
    }
    public PartsRootSoubiIcon0 SoubiPartsRoot
    {
        get
        {
            return mPartsRoot.Soubi;
        }
        private set
        {
            mPartsRoot.Soubi = value;
        }
    }

    /// <summary>
    /// Set from components on the objects attached by SetNameIconObject and SetLvIconObject; null
    /// when those objects lack the component.
    /// </summary>
    public SummonName mSummonName { get; set; }

    public SummonLvStr mSummonLvStr { get; set; }

    /// <summary>
    /// The Rank and Element parts read these values; Setup fills them per category.
    /// </summary>
    public int Rarity { get; set; }
    public int RarityMax { get; set; }
    public NKBDefine.ElementType Element { get; set; }

    //ネコガチャ情報

    public Network.Api.DataModel.MainCharacter NyankoData
    {
        get
        {
            return mPresentDetailData.Nyanko;
        }
        private set
        {
            mPresentDetailData.Nyanko = value;
        }
    }

    //ネコトリ情報
    public Network.Api.DataModel.SupportCharacter ToriData
    {
        get
        {
            return mPresentDetailData.Tori;
        }
        private set
        {
            mPresentDetailData.Tori = value;
        }
    }

    //装備情報
    public Network.Api.DataModel.Equipment SoubiData
    {
        get
        {
            return mPresentDetailData.Soubi;
        }
        private set
        {
            mPresentDetailData.Soubi = value;
        }
    }

	//ゴールドなどのアイテム情報
	public Network.Api.DataModel.Item ItemData
	{
		get
		{
			return mPresentDetailData.Item;
		}
		private set
		{
			mPresentDetailData.Item = value;
		}
	}

    /// <summary>
    /// 設定
    /// </summary>
    public void Setup(SummonsDoResult present)
    {
        // Every output is reset first, so a reused row keeps none of the previous reward's
        // strings. Rarity -1 and RarityMax 0 sit below any star threshold of 1 or more.
        // PresentType is not reset, so a result matching no case keeps the earlier type.
        PresentData = present;
        nameAndQuantityString = string.Empty;
        levelString = string.Empty;
        descriptionString = string.Empty;
        Rarity = -1;
        RarityMax = 0;
        Element = NKBDefine.ElementType.None;
        int category = 0;
        category = this.getCategory(this.PresentData);
        // The level label is found by child path, and its x position is set per category below: 70
        // for nyanko and tori, 10 for equipment, item and gold.
        GameObject level_obj = this.transform.Find("waku_level/text_level").gameObject;
        UILabel label = null;
        if (level_obj != null)
        {
            label = level_obj.GetComponent<UILabel>();
        }

        switch(category)
        {
            case (int)GachaPopup.CategoryType.NYANKO:
                PresentType = ePresentType.Nyanko;
                NyankoData = new Network.Api.DataModel.MainCharacter();
                NyankoData = this.PresentData.MainCharacter;
                if(NyankoData != null
                && NyankoData.BaseData != null)
                {
                    // Rarity takes initial_evolve and RarityMax takes max_evolve, so Rank parts
                    // whose threshold lies between the two are drawn differently from those up to
                    // Rarity.
                    Rarity = NyankoData.BaseData.initial_evolve;
                    RarityMax = NyankoData.BaseData.max_evolve;
                    Element = (NKBDefine.ElementType)NyankoData.BaseData.element;
                    // Outside skill-up the description is the character's skill text, and it stays
                    // empty when SkillData is null.
                    if(!PresentData.IsNyankoSkillUp)  //ネコ強化えさで出てこないとき
                    {
                        if (NyankoData.SkillData != null)
                        {
                        descriptionString = "[000000]" + NyankoData.SkillData.Text + "[-]";
                        }
                    }
                    else   //ネコ強化えさで出てきたとき
                    {
                        string text = string.Empty;
                        // Compares the luck in MainCharacterLast with MainCharacter. Equal values
                        // give a red 'n / n'. Otherwise the old value appears in black, then the
                        // GetAllowText text and the new value in red. For example, 3 then 4 gives
                        // [000000]3[ff0000] text 4[-]. Both branches use message 59.
                        if (this.PresentData.MainCharacterLast.luck == this.PresentData.MainCharacter.luck)   //LVMAX
                        {
                            levelString = "[ff0000]" + this.PresentData.MainCharacterLast.luck.ToString("D") + " / "
                                                     + this.PresentData.MainCharacterLast.luck.ToString("D") + "[-]";
                            text = SingletonBase<MasterData>.Instance.GetMessagText(59);
                        }
                        else   //LVMAXでないとき
                        {
                            levelString = "[000000]" + this.PresentData.MainCharacterLast.luck.ToString("D") + "[ff0000] "
                                                     + UIDef.GetAllowText() + " " + this.PresentData.MainCharacter.luck.ToString("D") + "[-]";
                            text = SingletonBase<MasterData>.Instance.GetMessagText(59);
                        } 
                        descriptionString = "[000000]" + text + "[-]";
                        // Removes newlines from the message text, so its own line breaks do not
                        // reach the label.
                        descriptionString = getDelCRStr(descriptionString);
                    }
                    // The new marker is set only when nyanko base data exists; no other category
                    // touches it here.
                    this.SetNyankoNew(PresentData.isNew);
                }
                if (label != null)
                {
                    Vector3 localPos = label.transform.localPosition;
                    localPos.x = 70.0f;
                    label.transform.localPosition = localPos;
                }
                break;
            case (int)GachaPopup.CategoryType.TORI:
                PresentType = ePresentType.Tori;
                ToriData = new Network.Api.DataModel.SupportCharacter();
                ToriData = this.PresentData.SupportCharacter;
                if(ToriData != null
                && ToriData.BaseData != null)
                {
                    Rarity = ToriData.BaseData.rarity;
                    RarityMax = ToriData.BaseData.rarity;
                    // A tori outside skill-up shows level 1 of its max_level and hides the
                    // description, status and element frames.
                    if (!this.PresentData.IsToriSkillUp)  //ネコトリ強化えさで出てこないとき
                    {
                        levelString = "[000000]" + 1.ToString("D") + " / " + this.ToriData.BaseData.max_level + "[-]";
                        this.setDispDescription(false);
                        this.SetNyankoStatus(false);
                        this.SetNyankoElement(false);
                    }
                    else   //ネコトリ強化えさで出てきたとき
                    {
                        // For skill-up, level equal to max_level shows a red 'max / max'. Below
                        // max, the previous level is taken as level - 1, so level 5 shows a black
                        // 4, then the GetAllowText text and 5 in red.
                        if (this.PresentData.SupportCharacter.BaseData.max_level == this.PresentData.SupportCharacter.level)   //LVMAX
                        {
                            levelString = "[ff0000]" + this.ToriData.BaseData.max_level.ToString("D")
                                                     + " / " + this.ToriData.BaseData.max_level.ToString("D") + "[-]";
                        }
                        else   //LVMAXでないとき
                        {
                            int temp_level = this.PresentData.SupportCharacter.level - 1;
                            levelString = "[000000]" + temp_level.ToString("D") + "[ff0000] "
                                                     + UIDef.GetAllowText() + " " +this.PresentData.SupportCharacter.level.ToString("D") + "[-]";
                        }
                        
                        string text = SingletonBase<MasterData>.Instance.GetMessagText(60);
                        descriptionString = "[000000]" + text + "[-]";
                        descriptionString = getDelCRStr(descriptionString);
                    }
                }
                if (label != null)
                {
                    Vector3 localPos = label.transform.localPosition;
                    localPos.x = 70.0f;
                    label.transform.localPosition = localPos;
                }
                // Frame visibility follows whether any description text was built, which happens
                // only in the skill-up branch.
                if (descriptionString != string.Empty)
                {
                    this.setDispDescription(true);
                }
                else
                {
                    this.setDispDescription(false);
                }
                break;
            case (int)GachaPopup.CategoryType.SOUBI:
                PresentType = ePresentType.Soubi;
                SoubiData = new Network.Api.DataModel.Equipment();
                SoubiData = this.PresentData.Equipment;
                // The description comes from the skill at the equipment's current level, and the
                // level reads 'level / max_level'. Rarity equals RarityMax, so no Rank part falls
                // between them.
                if(SoubiData.BaseData != null)
                {
                    descriptionString = "[000000]" + DataUtil.GetSkillDescription(SoubiData.BaseData.skill_id, SoubiData.level) + "[-]";
                    levelString = "[000000]" + SoubiData.level.ToString() + " / " + SoubiData.BaseData.max_level.ToString() + "[-]";
                    Rarity = SoubiData.BaseData.rarity;
                    RarityMax = SoubiData.BaseData.rarity;
                }
                if (label != null)
                {
                    Vector3 localPos = label.transform.localPosition;
                    localPos.x = 10.0f;
                    label.transform.localPosition = localPos;
                }
                // The description frame is shown even when BaseData was missing and the text
                // stayed empty.
                this.setDispDescription(true);
                this.SetNyankoStatus(false);
                this.SetNyankoElement(false);
                break;
            
            case (int)GachaPopup.CategoryType.ITEM:
                PresentType = ePresentType.Item;
                ItemData = new Network.Api.DataModel.Item();
                // Copies the cheat item's id and quantity into a fresh Item, so the icon and name
                // setters read ItemData as for gold. levelString then holds the name, the
                // GetNumCrossText text and the quantity in black, e.g. quantity 10 ends in 10[-].
                ItemData.item_id = this.PresentData.CheatItem.cheat_item_id;
                ItemData.quantity = this.PresentData.CheatItem.quantity;
                nameAndQuantityString = DataUtil.GetItemNameByID(ItemData.item_id);
                if (label != null)
                {
                    Vector3 localPos = label.transform.localPosition;
                    localPos.x = 10.0f;
                    label.transform.localPosition = localPos;
                }
                this.setDispDescription(false);
                this.SetNyankoStatus(false);
                this.SetNyankoElement(false);
				levelString = "[000000]" + DataUtil.GetItemNameByID(ItemData.item_id);
				levelString += UIDef.GetNumCrossText() + ItemData.quantity + "[-]";
				break;
			case (int)GachaPopup.CategoryType.GOLD:
				PresentType = ePresentType.Item;
				ItemData = new Network.Api.DataModel.Item();
				ItemData.item_id = 3;   //ゴールドID
				// Gold reuses the Item shape with Money as its quantity, so the item icon and name
				// setters handle it like the ITEM case.
				ItemData.quantity = this.PresentData.Money;
				nameAndQuantityString = DataUtil.GetItemNameByID(ItemData.item_id);
				if (label != null)
				{
					Vector3 localPos = label.transform.localPosition;
					localPos.x = 10.0f;
					label.transform.localPosition = localPos;
				}
				this.setDispDescription(false);
				this.SetNyankoStatus(false);
				this.SetNyankoElement(false);
				levelString = "[000000]" + DataUtil.GetItemNameByID(ItemData.item_id);
				levelString += UIDef.GetNumCrossText() + ItemData.quantity + "[-]";
				break;
		}
	}

    public int getCategory(SummonsDoResult present)
    {
        // Checks the reward fields in a fixed priority (nyanko, tori, equipment, cheat item, then
        // non-zero Money) and returns the first match. A result holding both a SupportCharacter
        // and Money is TORI. With nothing set it returns INVALID, which matches no case in Setup.
        // present must not be null.
        int category = (int)GachaPopup.CategoryType.INVALID;

        if (present.MainCharacter != null)
        {
            //ネコキャラガチャ
            category = (int)GachaPopup.CategoryType.NYANKO;
        }
        else if (present.SupportCharacter != null)
        {
            //ねこトリガチャ
            category = (int)GachaPopup.CategoryType.TORI;
        }
        else if (present.Equipment != null)
        {
            //装備ガチャ
            category = (int)GachaPopup.CategoryType.SOUBI;
        }
        else if (present.CheatItem != null)
        {
            //通常ガチャ（ねこのエサItemチートガチャ）
            category = (int)GachaPopup.CategoryType.ITEM;
        }
        else if (present.Money != 0)
        {
            //スペシャルガチャ（ゴールドチートガチャ）
            category = (int)GachaPopup.CategoryType.GOLD;
        }
        return category;
    }
    /// <summary>
    /// アイテムのアイコンのオブジェクトを設定する
    /// </summary>
    public void SetItemIconObject(GameObject icon_obj)
    {
        // Does nothing unless Setup chose the Item type and both objects exist. The icon is
        // reparented under iconNode at unit scale and zero local position. CategoryType is
        // recomputed from PresentData, so the icon can tell ITEM from GOLD, which PresentType
        // alone cannot.
        if(this.PresentType == ePresentType.Item
           && this.iconNode != null
           && icon_obj != null)
        {
            icon_obj.transform.parent = this.iconNode.transform;
            icon_obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.ItemPartsRoot = icon_obj.GetComponent<PartsRootItemIcon0>();
            this.ItemPartsRoot.Mode = PartsRootItemIcon0.eMode.Normal;
			this.ItemPartsRoot.CategoryType = this.getCategory(this.PresentData);
			UISprite sprite = iconNode.GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.enabled = false;
			}
            if(this.ItemData != null)
            {
                this.ItemPartsRoot.ItemID = this.ItemData.item_id;
            }
        }
    }

    /// <summary>
    /// ネコキャラのアイコンのオブジェクトを設定する
    /// </summary>
    public void SetNyankoIconObject(GameObject icon_obj)
    {
        // Same attach steps, gated on the Nyanko type. The nyanko icon uses IconOnly mode, while
        // the item, tori and equipment icons use Normal.
        if(this.PresentType == ePresentType.Nyanko
           && this.iconNode != null
           && icon_obj != null)
        {
            icon_obj.transform.parent = this.iconNode.transform;
            icon_obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.NyankoPartsRoot = icon_obj.GetComponent<PartsRootNyankoIcon0>();
            this.NyankoPartsRoot.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
			UISprite sprite = iconNode.GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.enabled = false;
			}
            if (this.NyankoData != null)
            {
                this.NyankoPartsRoot.NyankoData = this.NyankoData;
            }
        }
    }

    /// <summary>
    /// ネコトリのアイコンのオブジェクトを設定する
    /// </summary>
    public void SetToriIconObject(GameObject icon_obj)
    {
        // Tori counterpart of the icon setters; ToriData is passed on only when Setup stored one.
        if(this.PresentType == ePresentType.Tori
           && this.iconNode != null
           && icon_obj != null)
        {
            icon_obj.transform.parent = this.iconNode.transform;
            icon_obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.ToriPartsRoot = icon_obj.GetComponent<PartsRootToriIcon0>();
            this.ToriPartsRoot.Mode = PartsRootToriIcon0.eMode.Normal;
			UISprite sprite = iconNode.GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.enabled = false;
			}
            if (this.ToriData != null)
            {
                this.ToriPartsRoot.ToriData = this.ToriData;
            }
        }
    }

    /// <summary>
    /// 装備のアイコンのオブジェクトを設定する
    /// </summary>
    public void SetSoubiIconObject(GameObject icon_obj)
    {
        // Equipment counterpart; SoubiData is handed to the icon as its EquipmentData.
        if(this.PresentType == ePresentType.Soubi
           && this.iconNode != null
           && icon_obj != null)
        {
            icon_obj.transform.parent = this.iconNode.transform;
            icon_obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.SoubiPartsRoot = icon_obj.GetComponent<PartsRootSoubiIcon0>();
            this.SoubiPartsRoot.Mode = PartsRootSoubiIcon0.eMode.Normal;
			UISprite sprite = iconNode.GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.enabled = false;
			}
            if (this.SoubiData != null)
            {
                this.SoubiPartsRoot.EquipmentData = this.SoubiData;
            }
        }
    }

    /// <summary>
    /// Attaches a name object under nameNode and names it from the detail field matching category.
    /// Because those fields overlay one slot, category must agree with the one Setup used. ITEM and
    /// GOLD both pass item_id. An unmatched category deactivates the object, but only when it
    /// carries a SummonName.
    /// </summary>
    public void SetNameIconObject(GameObject icon_obj,int category)
    {
        //親の設定
        icon_obj.transform.parent = this.nameNode.transform;

        //Localサイズなどの調整
        icon_obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        //センターに移動
        icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        //キャラ情報の設定
        this.mSummonName = icon_obj.GetComponent<SummonName>();
        if (this.mSummonName != null)
        {
            switch (category)
            {
                case (int)GachaPopup.CategoryType.NYANKO:
                    this.mSummonName.SetName(category,NyankoData.main_character_id);
                    break;
                case (int)GachaPopup.CategoryType.TORI:
                    this.mSummonName.SetName(category,ToriData.support_character_id);
                    break;
                case (int)GachaPopup.CategoryType.SOUBI:
                    this.mSummonName.SetName(category, SoubiData.equipment_id);
                    break;
                case (int)GachaPopup.CategoryType.ITEM:
                    this.mSummonName.SetName(category, ItemData.item_id);
                    break;
                case (int)GachaPopup.CategoryType.GOLD:
                    this.mSummonName.SetName(category, ItemData.item_id);
                    break;
                default:
                    icon_obj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Attaches a level object under lvNode. Only NYANKO and TORI keep it active; any other
    /// category deactivates it when it carries a SummonLvStr.
    /// </summary>
    public void SetLvIconObject(GameObject icon_obj,int category)
    {
        //親の設定
        icon_obj.transform.parent = this.lvNode.transform;

        //Localサイズなどの調整
        icon_obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        //センターに移動
        icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        this.mSummonLvStr  = icon_obj.GetComponent<SummonLvStr>();
        if (mSummonLvStr != null)
        {
            switch (category)
            {
                case (int)GachaPopup.CategoryType.NYANKO:
                    this.mSummonLvStr.SetObj(category);
                    break;
                case (int)GachaPopup.CategoryType.TORI:
                    this.mSummonLvStr.SetObj(category);
                    break;
                default:
                    icon_obj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// 項目モード切替.
    /// </summary>
    public void OnTouchMe()
    {
        if (this.CallbackTouchTake != null)
        {
            this.CallbackTouchTake(PresentData);
        }
    }
    private void setDispDescription(bool on_flag)
    {
        // Each of these four helpers finds a direct child by name and sets it active or inactive.
        GameObject obj = this.transform.Find("waku_description").gameObject;
        if (obj != null)
        {
            obj.SetActive(on_flag);
        }
    }
    private void SetNyankoStatus(bool on_flag)
    {
        GameObject obj = this.transform.Find("waku_status").gameObject;
        if (obj != null)
        {
            obj.SetActive(on_flag);
        }
    }
    private void SetNyankoElement(bool on_flag)
    {
        GameObject obj = this.transform.Find("zokusei").gameObject;
        if (obj != null)
        {
            obj.SetActive(on_flag);
        }
    }
    private void SetNyankoNew(bool on_flag) 
    {
        GameObject obj = this.transform.Find("new").gameObject;
        if (obj != null)
        {
            obj.SetActive(on_flag);
        }
    }

    //文字列から改行コードを削除する
    private string getDelCRStr(string str)
    {
        // Drops only '\n', so '\r' stays. The buffer is sized to the input and len counts the kept
        // characters; e.g. "ab\ncd" yields "abcd" with len 4, and an empty input gives an empty
        // string.
        char[] buf = new char[str.Length];
        int len = 0;
        foreach (char c in str)
        {
            if (c != '\n')
            {
                buf[len++] = c;
            }
        }
        return new string(buf, 0, len);
    }
}
