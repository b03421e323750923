/*
 * An equipment list item with a selection highlight. IsSelected maps straight onto the enabled
 * flag of m_uiSelect, and Start adds three more child objects to the inherited itemList.
 */
using UnityEngine;

/// <summary>
/// 装備選択リストアイテムを管理するコンポーネントを定義します。
/// </summary>
public class SoubiChangeListItem : EquipmentListItem
{
    [SerializeField]
    UISprite m_uiSelect = null;

    public bool IsSelected
    {
        get { return m_uiSelect.enabled; }
        set { m_uiSelect.enabled = value; }
    }

    // Start
    protected override void Start()
    {
        base.Start();
        // Each path must exist under this transform. FindChild returns null otherwise, and reading
        // .gameObject then throws.
        this.itemList.Add(this.transform.FindChild("i_select").gameObject);
        this.itemList.Add(this.transform.FindChild("EquipmentInfo/text_level_u").gameObject);
        this.itemList.Add(this.transform.FindChild("EquipmentInfo/font_lv").gameObject);
    }
}
