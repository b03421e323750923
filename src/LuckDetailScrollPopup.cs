/*
 * Shows a summons recipe's type icon, rarity frame and stars, name, text, required material counts
 * and remaining time. Setup finds the recipe in master data by the id in the param's
 * SummonsRecipeData, and it uses the icon component that OnStart looks up. It also keeps the
 * param's OK callback for OnTapOkButton.
 */
using Network.Api.DataModel;
using UnityEngine;

public class LuckDetailScrollPopupParam : PopupParamBase
{
    public SummonsRecipe SummonsRecipeData { get; set; }
    public System.Action CallbackOKButton{ get; set; }

	/// <summary>
	/// Clears any earlier OK callback, so a caller must assign CallbackOKButton after calling
	/// MakeParam.
	/// </summary>
	public void MakeParam( SummonsRecipe summonsRecipe )
    {
        SummonsRecipeData = summonsRecipe;
        CallbackOKButton = null;
    }
}

public class LuckDetailScrollPopup : PopupBase
{
    [SerializeField] private UISprite scrollTypeIcon;
    [SerializeField] private UISprite rarityBG;
    [SerializeField] private UISprite[] stars;

    [SerializeField] private UISprite card;

    [SerializeField] private UILabel title;
    [SerializeField] private UILabel scrollName;
    [SerializeField] private UILabel scrollText;

    [SerializeField] private UILabel cardNum;
    [SerializeField] private UILabel redPepperNum;
    [SerializeField] private UILabel driedBonitoNum;
    [SerializeField] private UILabel riceBallNum;
    [SerializeField] private UILabel riceWineNum;
    [SerializeField] private UILabel timeLimitNum;

    private System.Action onTapOkButton;

    private Icon.Icon icon;

    /// <summary>
    /// Indexed by summons_type - 1, so only summons types 1 to 3 map to an icon.
    /// </summary>
    private readonly string[] typeIconNames = new string[3] { "i_neko", "i_tori", "i_soubi" };
    private readonly string[] rarityBgNames = new string[4] { "waku_bronze", "waku_silver", "waku_gold", "waku_rainbow" };

    protected override void OnStart()
    {
        soundId = 205;
        Initialize();
        icon = transform.FindChild( "ScrollIcon" ).gameObject.GetComponent<Icon.Icon>();
    }

    public override void Setup ( PopupParamBase param )
    {
        var luckDetailScrollPopupParam = param as LuckDetailScrollPopupParam;
        var data = Belvonix.SingletonBase<Data.MasterData>.Instance.SummonsRecipeDatas[ luckDetailScrollPopupParam.SummonsRecipeData.summons_recipe_id ];

        icon.Initialize( Icon.Category.SummonsRecipe, luckDetailScrollPopupParam.SummonsRecipeData.summons_recipe_id, Icon.Size.S, 15, 0);

        scrollTypeIcon.spriteName = typeIconNames[ data.summons_type - 1 ];

        // Maps rarity to the frame: 1 and 2 give bronze, 3 and 4 silver, 5 and 6 gold, 7 and 8 rainbow.
        // Rarity 0 or above 8 goes out of range.
        var rarityIndex = data.rarity - 1;
        if ( rarityIndex > 0 )
        {
            rarityIndex /= 2;
        }
        rarityBG.spriteName = rarityBgNames[ rarityIndex ];
        // Hides the stars from index rarity upward. For example, rarity 3 with five stars hides
        // indices 3 and 4. Stars below rarity are not re-enabled here.
        for ( int i = data.rarity; i < stars.Length; i++ )
        {
            stars[ i ].gameObject.SetActive(false);
        }

        scrollName.text = data.name;
        scrollText.text = data.description;

        // Counts start at "0" so materials without a condition row for this recipe show zero.
        cardNum.text = "0";
        redPepperNum.text = "0";
        driedBonitoNum.text = "0";
        riceBallNum.text = "0";
        riceWineNum.text = "0";

        // Every master material is checked for a condition on this recipe. Ids 12 and 13 both
        // write the card count and sprite, so if both have conditions the one met later in Values
        // order wins. Other ids outside 12 to 17 are ignored.
        foreach (var materialData in Belvonix.SingletonBase<Data.MasterData>.Instance.SummonsMaterialDatas.Values)
        {
            var conditionData = Belvonix.SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData( data.id, materialData.id );
            if ( conditionData != null )
            {
                switch ( materialData.id )
                {
                    case 12:
                        card.spriteName = "icon_012_huda1";
                        cardNum.text = conditionData.quantity.ToString();
                        break;
                    case 13:
                        card.spriteName = "icon_013_huda2";
                        cardNum.text = conditionData.quantity.ToString();
                        break;
                    case 14:
                        redPepperNum.text = conditionData.quantity.ToString();
                        break;
                    case 15:
                        driedBonitoNum.text = conditionData.quantity.ToString();
                        break;
                    case 16:
                        riceBallNum.text = conditionData.quantity.ToString();
                        break;
                    case 17:
                        riceWineNum.text = conditionData.quantity.ToString();
                        break;
                    default:
                        break;
                }
            }
        }

        // Remaining time until the recipe's effective_limit, formatted by DataUtil.
        var diffText = DataUtil.getDiffTimeText ( luckDetailScrollPopupParam.SummonsRecipeData.effective_limit, true );
	    timeLimitNum.text = diffText;

        onTapOkButton = luckDetailScrollPopupParam.CallbackOKButton;
	}

    public void OnTapOkButton()
    {
        // With no callback, for example after MakeParam, the button does nothing.
        if (onTapOkButton != null)
        {
            onTapOkButton();
        }
    }

}
