/*
 * Shows an evolution material's name, how-to-get text, owned quantity and sprite icon. Setup looks
 * up the material's data and the player's owned entry separately by the same id. OnTouchOkButton
 * calls the param's callback, which must be set.
 */
using UnityEngine;

public class MaterialShousaiPopupParam : PopupParamBase
{
	public int MaterialId{ get; set; }
	public System.Action CallbackOkButton{ get; set; }
}

public class MaterialShousaiPopup : PopupBase
{
    [SerializeField]
    private UISprite m_ItemIcon = null;
    [SerializeField]
    private UILabel m_ItemName = null;
    [SerializeField]
    private UILabel m_ItemNum = null;
    [SerializeField]
    private UILabel m_ItemDesc = null;
    [SerializeField]
    private	UIButton m_OkButton = null;
	
    private MaterialShousaiPopupParam Param { get; set; }
    private UISprite ItemIcon { get { return m_ItemIcon; } }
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
        Param = param as MaterialShousaiPopupParam;

        var evolutionMaterialData = ( Data.EvolutionMaterialData )DataUtil.GetEvolutionMaterialByID ( Param.MaterialId);

        ItemName.text = evolutionMaterialData.name;
        // Shows how_to_get_text rather than a description, with "<br>" turned into newlines.
        ItemDesc.text = evolutionMaterialData.how_to_get_text.Replace( "<br>", System.Environment.NewLine );

        var evolutionMaterial = DataUtil.GetOwnEvolutionMaterialByID( Param.MaterialId );
	    // When the player owns none, the quantity label keeps its earlier text, which is empty
	    // after OnStart.
	    if ( evolutionMaterial != null)
	    {
            ItemNum.text = evolutionMaterial.quantity.ToString();
	    }

        // The sprite name is derived from the material id.
        ItemIcon.spriteName = Belvonix.Convert.MaterialId.ToSpriteName(Param.MaterialId);
	}
	
	public void OnTouchOkButton ()
	{
		Param.CallbackOkButton.Invoke ();
	}
}
