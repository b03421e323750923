/*
 * Fills one piece of a summon-recipe icon from its parent root component when the object starts.
 * Each instance gets one part kind in the inspector. MSG_ChildApply reads the recipe ID, mode,
 * name or quantity from the root and writes it to this object's own UISprite, Icon or UILabel. In
 * icon-only mode every text part is blanked. Nothing happens when there is no root or when the
 * kind is None.
 */
using UnityEngine;

public class PartsSummonRecipeIcon0 : MonoBehaviour
{
    // 自分のパーツID
    public enum Parts
    {
        None,
        Icon,                   //!< アイコン
        Name,                   //!< 名前
        Quantity,               //!< 数量
        KAKERU_Quantity,
    };

    // インスペクタでの編集項目
    [SerializeField ]private PartsRootSummonRecipeIcon0 m_partsRoot = null;     //!< 親クラス
    [SerializeField]private PartsSummonRecipeIcon0.Parts m_parts = PartsSummonRecipeIcon0.Parts.None;     //!< 自分のID

    // 初期化
    void Start()
    {
        // Start applies the root's current values to this part once.
        MSG_ChildApply();
    }

    // 親クラスの更新
    private void MSG_ChildApply()
    {
        if (m_partsRoot != null)
        {
            switch (m_parts)
            {
                case Parts.Icon:    // アイコン
                    {
                        UISprite sprite = GetComponent<UISprite>();
                        Icon.Icon iconRob = GetComponent<Icon.Icon>();
                        if (iconRob != null)
                        {
                            // A recipe ID of 0 leaves the placeholder sprite visible and the Icon
                            // uninitialized.
                            if (m_partsRoot.RecipeID != 0)
                            {
                                // The icon takes the placeholder sprite's depth so it draws on the
                                // same layer, and the sprite is then hidden; 10 is used when there
                                // is no sprite.
                                int sort = 10;
                                if (sprite != null)
                                {
                                    sort = sprite.depth;
                                    sprite.enabled = false;
                                }
                                iconRob.Initialize(Icon.Category.Item, m_partsRoot.RecipeID, Icon.Size.S, sort);
                            }
                        }
                    }
                    break;
                case Parts.Name:    // 名前
                    {
                        UILabel label = GetComponent<UILabel>();
                        if (label != null)
                        {
                            if (m_partsRoot.Mode == PartsRootSummonRecipeIcon0.eMode.IconOnly)
                            {
                                label.text = string.Empty;
                            }
                            else
                            {
                                label.text = m_partsRoot.Name;
                            }
                        }
                    }
                    break;
                case Parts.Quantity:    // 数量
                    {
                        UILabel label = GetComponent<UILabel>();
                        if (label != null)
                        {
                            if ( m_partsRoot.Mode == PartsRootSummonRecipeIcon0.eMode.IconOnly )
                            {
                                label.text = string.Empty;
                            }                            
                            else
                            {
                                label.text = m_partsRoot.Quantity.ToString();
                            }
                        }
                    }
                    break;
                case Parts.KAKERU_Quantity:
                    {
                        UILabel label = GetComponent<UILabel>();
                        if (label != null)
                        {
                            if (m_partsRoot.Mode == PartsRootSummonRecipeIcon0.eMode.IconOnly)
                            {
                                label.text = string.Empty;
                            }
                            else
                            {
                                // Example: a quantity of 3 shows as "*3", while the Quantity part
                                // shows just "3".
                                label.text = "*" + m_partsRoot.Quantity.ToString();
                            }
                        }
                    }
                    break;
            }
        }
    }
}
