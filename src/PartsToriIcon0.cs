/*
 * Fills one piece of a pet icon from its parent root component when the object starts. Each
 * instance gets a part kind in the inspector and, for rarity stars, a threshold. MSG_ChildApply
 * then reads the pet ID, rarity, level, setup state or mode from the root and writes it to this
 * object's Icon, UISprite, UILabel or UiSetupState. In icon-only mode the rarity, level, setup and
 * level-group parts are hidden or cleared, while both icon parts still show.
 */
using UnityEngine;
using Data;

public class PartsToriIcon0 : MonoBehaviour
{
    // 自分のパーツID
    public enum Parts
    {
        None,
        Icon,                   //!< アイコン
        Rarity,                 //!< レア度
        Level,                  //!< レベル（＝進化値）
        Setup,                  //!< セットアップ
        RarityBig,              //!< レア度(Big)
        LevelGroup,
        IconBig,                //!< アイコン(Big)
    };

    // インスペクタでの編集項目
    [SerializeField ]private PartsRootToriIcon0 m_PartsRoot = null;     //!< 親クラス
    [SerializeField]private PartsToriIcon0.Parts m_parts = PartsToriIcon0.Parts.None;     //!< 自分のID
    /// <summary>
    /// This is the threshold for the rarity-star parts: a star shows when the root's rarity is at
    /// least this value, so a threshold of 3 shows for rarity 3 or 4 and hides for rarity 2.
    /// </summary>
    [SerializeField]private int m_rarePatsNo;                           //!< この番号以下ならレアをだします

    // 初期化
    void Start()
    {
        MSG_ChildApply();
    }

    // 親クラスの更新
    private void MSG_ChildApply()
    {
        if (m_PartsRoot != null)
        {
            switch (m_parts)
            {
                case Parts.Icon:    // アイコン
                    {
                        Icon.Icon iconRob = GetComponent<Icon.Icon>();
                        if (iconRob != null)
                        {
                            // A pet ID of 0 leaves the placeholder sprite shown and the Icon
                            // uninitialized.
                            if (m_PartsRoot.ToriID != 0)
                            {
                                UISprite sprite = GetComponent<UISprite>();
                                // The small icon takes the placeholder sprite's depth, or 10 when
                                // there is no sprite, and the sprite is hidden so only the icon
                                // draws.
                                int sort = 10;
                                if (sprite != null)
                                {
                                    sort = sprite.depth;
                                    sprite.enabled = false;
                                }
                                iconRob.Initialize(Icon.Category.Pet, m_PartsRoot.ToriID, Icon.Size.S, sort);
                            }
                        }
                    }
                    break;
                case Parts.Rarity:    // レア度
                    {
                        UISprite sprite = GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            if ( m_PartsRoot.Mode == PartsRootToriIcon0.eMode.IconOnly )
                            {
                                sprite.enabled = false;
                            }
                            else if (m_rarePatsNo <= m_PartsRoot.Rarity)
                            {
                                sprite.enabled = true;
								// The last argument picks the star variant, 0 here and 1 for
								// RarityBig; both variants also depend on m_rarePatsNo.
								UIUtil.SetToriRarityStar(ref sprite, true, 0);
                            }
                            else
                            {
                                sprite.enabled = false;
                            }
                        }
                    }
                    break;
                case Parts.Level:     // レベル
                    {
                        UILabel label = GetComponent<UILabel>();
                        if (label != null)
                        {
                            if ( m_PartsRoot.Mode == PartsRootToriIcon0.eMode.IconOnly )
                            {
                                label.text = string.Empty;
                            }                            
                            else
                            {
                                label.text = m_PartsRoot.ToriLv.ToString();
                            }
                        }
                    }
                    break;
                case Parts.Setup:       // セットアップ
                    {
                        UiSetupState label = GetComponent<UiSetupState>();
                        if (label != null)
                        {
                            if ( m_PartsRoot.Mode == PartsRootToriIcon0.eMode.IconOnly )
                            {
                                // Icon-only mode clears the setup indicator with SetUpType.None;
                                // any other mode copies the root's setup state.
                                label.Setup = SetUpType.None;
                            }
                            else
                            {
                                label.Setup = m_PartsRoot.Setup;
                            }
                        }
                    }
                    break;
                case Parts.RarityBig:    // レア度(Big)
                    {
                        UISprite sprite = GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            if ( m_PartsRoot.Mode == PartsRootToriIcon0.eMode.IconOnly )
                            {
                                sprite.enabled = false;
                            }
                            else if (m_rarePatsNo <= m_PartsRoot.Rarity)
                            {
                                sprite.enabled = true;
								UIUtil.SetToriRarityStar(ref sprite, true, 1);
                            }
                            else
                            {
                                sprite.enabled = false;
                            }
                        }
                    }
                    break;
                case Parts.LevelGroup:     // レベル表示
                    {
                    	UISprite sprite = GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            // Only icon-only mode changes the sprite; in other modes its enabled
                            // state is left as it is.
                            if ( m_PartsRoot.Mode == PartsRootToriIcon0.eMode.IconOnly )
                            {
                            	sprite.enabled = false;
                            }
                        }
                    }
                    break;
                    
                case Parts.IconBig:    // アイコン
                    {
                        Icon.Icon iconRob = GetComponent<Icon.Icon>();
                        if (iconRob != null)
                        {
                            if (m_PartsRoot.ToriID != 0)
                            {
                                UISprite sprite = GetComponent<UISprite>();
                                int sort = 10;
                                if (sprite != null)
                                {
                                    sort = sprite.depth;
                                    sprite.enabled = false;
                                }
                                // This works like Icon but uses the large icon size.
                                iconRob.Initialize(Icon.Category.Pet, m_PartsRoot.ToriID, Icon.Size.L, sort);
                            }
                        }
                    }
                    break;
            }
        }
    }
}
