/*
 * Attached to parts of the sell confirmation popup, it pulls one value from the linked
 * SoubiSellCPopup, chosen by paramId. It writes that value into a component on its own GameObject.
 * The fill runs on Start and again each time MSGCMD_ImmediateUpdate is invoked.
 */
using UnityEngine;

using Network.Api.DataModel;

/// <summary>
/// コンポーネントを装備売却確認ポップアップ用のパラメーターにします。
/// </summary>
public class SoubiSellCPopupParameter : UIParameterComponentBase
{
    /// <summary>
    /// 装備売却確認ポップアップを管理するスクリプト
    /// </summary>
    [SerializeField]
    public SoubiSellCPopup objSoubiSellCPopup = null;

    /// <summary>
    /// 処理判別用のID
    /// </summary>
    [SerializeField]
    eParamId paramId = eParamId.None;


    /// <summary>
    /// 処理判別用のIDを定義します。
    /// </summary>
    public enum eParamId
    {
        /// <summary>
        /// None matches no case, so the update does nothing.
        /// </summary>
        None = 0,
        SoubiInfo,
        SellValue,
        SellMessage,
    }


    public override void MSGCMD_ImmediateUpdate()
    {
        // Without a linked popup nothing is updated.
        if (objSoubiSellCPopup == null)
        {
            return;
        }

        switch (paramId)
        {
            // Needs a PartsRootSoubiInfo0 on the same GameObject. It gives it the popup's
            // equipment and reapplies the parts.
            case eParamId.SoubiInfo:
                // 装備情報
                PartsRootSoubiInfo0 parts = this.GetComponent<PartsRootSoubiInfo0>();
                if (parts != null)
                {
                    parts.EquipmentData = objSoubiSellCPopup.EquipmentData;
                    parts.ApplyParts();
                }
                break;
            // Writes the sell value as text, so 500 becomes "500", or "0" when no equipment is
            // set.
            case eParamId.SellValue:
                // 売却額
                UILabel uiSellValue = this.GetComponent<UILabel>();
                if (uiSellValue != null)
                {
                    uiSellValue.text = objSoubiSellCPopup.Value.ToString();
                }
                break;
            case eParamId.SellMessage:
                // 売却メッセージ
                UILabel uiSellMessage = this.GetComponent<UILabel>();
                if (uiSellMessage != null)
                {
                    uiSellMessage.text = objSoubiSellCPopup.SellMessage;
                }
                break;
        }
    }
    /// <summary>
    /// If Start runs before the popup's Setup, EquipmentData is null. The label then shows "0" or
    /// empty text until the next update.
    /// </summary>
    public void Start()
    {
        // 生成時に呼ぶ
        this.MSGCMD_ImmediateUpdate();
    }
}
