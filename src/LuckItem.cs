/*
 * Opens a detail popup for this item's reward when OnTouch is called. Summon tickets open the
 * scroll popup, which is built from a new summons recipe. Every other reward type, including
 * special points and materials, falls through to the material popup. Both popups close themselves
 * from their OK callbacks.
 */
using UnityEngine;
using Network.Api.DataModel;

public class LuckItem : MonoBehaviour
{
    public Reward Reward;
    /// <summary>
    /// 詳細表示ボタンが押された
    /// </summary>
    public void OnTouch()
    {
        switch( Reward.reward_type )
        {
        case (int)RewardType.SpecialPoint:
        case (int)RewardType.Materials:
        default:
            popupMaterial();
        break;
        case (int)RewardType.SummonTicket:
            popupScroll();
        break;
        }
    }

    private void popupMaterial()
    {
        LuckDetailMaterialPopupParam param = PopupManager.Instance.GetParam<LuckDetailMaterialPopupParam>();

        param.MaterialType = Reward.reward_type;
        // The reward's first value is passed on as the material id, together with its type and
        // quantity.
        param.MaterialId = Reward.reward_value_1;
        param.MaterialQuantity = Reward.quantity;

        param.CallbackOkButton = () =>
        {
            PopupManager.Instance.Hide();
        };
        PopupManager.Instance.Show<LuckDetailMaterialPopup>( param, false );
    }

    private void popupScroll()
    {
        LuckDetailScrollPopupParam param = PopupManager.Instance.GetParam<LuckDetailScrollPopupParam>();
        // Only the recipe id, limit and quantity are filled in from the reward; the other recipe
        // fields keep their defaults.
        param.SummonsRecipeData = new SummonsRecipe();
        param.SummonsRecipeData.summons_recipe_id = Reward.reward_value_1;
        param.SummonsRecipeData.effective_limit = 0; //Reward.rewardの場合リミット情報はないので、表示に影響ない値を入れておく
        param.SummonsRecipeData.quantity = Reward.quantity;
        param.CallbackOKButton = () =>
        {
            PopupManager.Instance.Hide();
        };

        PopupManager.Instance.Show<LuckDetailScrollPopup>( param, false );
    }
}
