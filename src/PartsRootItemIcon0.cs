/*
 * Holds the item id, display mode and category for an item icon, and ApplyParts broadcasts
 * MSG_ChildApply so child parts read them. Name and Quantity come from fields that SetupData fills
 * through DataUtil.GetItemDataByID; Name is empty while no item data is held.
 */
using UnityEngine;
using System;
using Data;


public class PartsRootItemIcon0 : UIParameterComponentBase
{
    public enum eMode
    {
        Normal = 0, //通常表示

        IconOnly    ,
    }

    public int ItemID{
        get;
        set;
    }

    private ItemDataBase m_itemBaseData;

    private int m_quantity;

    public int Quantity
    {
        get{
            return m_quantity;
        }
    }

    public string Name
    {
        get{
            return m_itemBaseData != null ? m_itemBaseData.name : String.Empty;
        }
    }

    public eMode Mode{
        get;
        set;
    }

    /// <summary>
    /// アイテムのカテゴリータイプ(CateGoryTypeSelect)
    /// </summary>
    public int CategoryType {
        get; set;
    }

    public void ApplyParts()
    {
        base.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver );
    }

    private void SetupData() {
        m_itemBaseData = DataUtil.GetItemDataByID(ItemID,out m_quantity );
    }



}
