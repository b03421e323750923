/*
 * Shows one material's name, description, quantity and icon, using the type, id, quantity and OK
 * callback carried by the param. OnStart blanks the three labels. Setup then looks the material up
 * by type, either in master data or through DataUtil, and fills them in. OnTouchOkButton relies on
 * the param that Setup stored, so it only works after Setup.
 */
using UnityEngine;

public class LuckDetailMaterialPopupParam : PopupParamBase
{
	public int MaterialType{ get; set; }
	public int MaterialId{ get; set; }
	public int MaterialQuantity{ get; set; }
	public System.Action CallbackOkButton{ get; set; }
}

public class LuckDetailMaterialPopup : PopupBase
{
    [SerializeField]
    private Icon.Icon m_ItemIcon = null;
    [SerializeField]
    private UILabel m_ItemName = null;
    [SerializeField]
    private UILabel m_ItemNum = null;
    [SerializeField]
    private UILabel m_ItemDesc = null;
    [SerializeField]
    private UIButton m_OkButton = null;

    private LuckDetailMaterialPopupParam Param { get; set; }
    private Icon.Icon ItemIcon { get { return m_ItemIcon; } }
    private UILabel ItemName { get { return m_ItemName; } }
    private UILabel ItemNum { get { return m_ItemNum; } }
    private UILabel ItemDesc { get { return m_ItemDesc; } }
    private UIButton OkButton { get { return m_OkButton; } }

    protected override void OnStart()
    {
        base.OnStart();

        ItemName.text = string.Empty;
        ItemDesc.text = string.Empty;
        ItemNum.text = string.Empty;
	}

	public override void Setup ( PopupParamBase param )
	{
        Param = param as LuckDetailMaterialPopupParam;

		// Types 2, 3 and 4 each read their own master record and use the Character, Pet or
		// Accessory icon category. Types 1, 5 to 8 and 999 go through the item lookups. Any other
		// type leaves the labels as OnStart set them.
		switch ( Param.MaterialType )
		{
			case 2:
				Data.NyankoDamaBaseData nyankoDamaBaseData = Belvonix.SingletonBase<Data.MasterData>.Instance.GetNyankoDamaBaseData( Param.MaterialId );

				ItemName.text = nyankoDamaBaseData.name;
				// Master descriptions mark line breaks with "<br>", which is turned into the
				// platform newline.
				ItemDesc.text = nyankoDamaBaseData.description.Replace ( "<br>", System.Environment.NewLine );
				ItemNum.text = Param.MaterialQuantity.ToString ();
				// The icon is keyed by the record's series_id parsed as an int, not by MaterialId,
				// so a non-numeric series_id throws FormatException.
				ItemIcon.Initialize ( Icon.Category.Character, int.Parse ( nyankoDamaBaseData.series_id ), Icon.Size.S, 9, 0 );
				break;
			case 3:
				Data.ToriGunshiBaseData toriGunshiBaseData = Belvonix.SingletonBase<Data.MasterData>.Instance.GetToriGunshiBaseData ( Param.MaterialId );

				ItemName.text = toriGunshiBaseData.name;
				ItemDesc.text = toriGunshiBaseData.description.Replace ( "<br>", System.Environment.NewLine );
				ItemNum.text = Param.MaterialQuantity.ToString ();
                ItemIcon.Initialize(Icon.Category.Pet, Param.MaterialId, Icon.Size.S, 9, 0);
				break;
			case 4:
				// Accessory records are keyed by a five-digit zero-padded string, so id 42 looks
				// up "00042".
				Data.AccessoryBaseData accessoryBaseData = Belvonix.SingletonBase<Data.MasterData>.Instance.GetAccessoryBaseData ( Param.MaterialId.ToString("D5") );

				ItemName.text = accessoryBaseData.name;
				ItemDesc.text = accessoryBaseData.description.Replace ( "<br>", System.Environment.NewLine );
				ItemNum.text = Param.MaterialQuantity.ToString ();
				ItemIcon.Initialize(Icon.Category.Accessory, Param.MaterialId, Icon.Size.S, 9, 0);
				break;
			case 1:
			case 5:
			case 6:
			case 7:
			case 8:
			case 999:
				// Items take their name and description from DataUtil by id rather than from a
				// fetched record.
				ItemName.text = DataUtil.GetItemNameByID ( Param.MaterialId );
				var description = DataUtil.GetItemDescriptionByID ( Param.MaterialId );
				ItemDesc.text = description.Replace ( "<br>", System.Environment.NewLine);
				ItemNum.text = Param.MaterialQuantity.ToString ();
				ItemIcon.Initialize ( Icon.Category.Item, Param.MaterialId, Icon.Size.S, 9, 0 );
				break;
		}
	}
	
	public void OnTouchOkButton ()
	{
		// The callback is invoked with no null check, so the param must supply one.
		Param.CallbackOkButton.Invoke ();
	}
}
