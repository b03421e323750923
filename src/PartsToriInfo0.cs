/*
 * Fills one piece of a pet detail view from its parent root component when the object starts. Each
 * instance gets a part kind in the inspector and, for rarity stars, a threshold. MSG_ChildApply
 * copies the matching root value into this object's Icon, UISprite, UILabel or UiSetupState: the
 * name icon, rarity, current or maximum level, bonus, setup state, description, stats or score
 * bonus. Unlike the icon variant there is no icon-only mode. The Icon part does nothing, and the
 * name is drawn through an Icon in label size.
 */
using UnityEngine;

/// <summary>
/// とりのパーツ
/// </summary>
public class PartsToriInfo0 : MonoBehaviour
{
    // 自分のパーツID
    public enum Parts
    {
        None,
        Icon,                   //!< アイコン
        Name,                   //!< 名前
        Rarity,                 //!< レア度
        LevelNow,               //!< レベル(=進化値)
        LevelMax,               //!< レベル(=最大進化値)
        Bonus,                  //!< ボーナス値．
        Setup,                  //!< セットアップ
        Description,            //!< 説明
        RarityBig,              //!< レア度(Big)
        AtkDef,                     //!< 攻守
        Life,                       //!< ライフ
        Atk,                        //!< 攻撃力
        Def,                        //!< 防御力
        ScoreBonus,         //!< 獲得経験値ボーナス
        Desc,                       //!< 「獲得経験値ボーナス」の文言
    };

    // インスペクタでの編集項目
    [SerializeField ]private PartsRootToriInfo0 m_partsRoot = null;     //!< 親クラス
    [SerializeField]private PartsToriInfo0.Parts m_parts = PartsToriInfo0.Parts.None;     //!< 自分のID
    /// <summary>
    /// A rarity star shows when the root's rarity is at least this value; the same rule holds for
    /// Rarity and RarityBig.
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
        if (m_partsRoot == null)
            return;

        switch (m_parts)
        {
            // The Icon kind is accepted but has no effect here.
            case Parts.Icon:    // アイコン
                break;
            case Parts.Name:    // 名前
                {
                    UISprite sprite = GetComponent<UISprite>();
                    Icon.Icon iconRob = GetComponent<Icon.Icon>();
                    if (iconRob != null)
                    {
                        // The name is shown as a label-size Icon rather than as text; a pet ID of
                        // 0 leaves the placeholder sprite visible.
                        if (m_partsRoot.ToriID != 0)
                        {
                        	// The icon takes the placeholder's depth, or 10 when there is no
                        	// sprite, and the placeholder is then hidden.
                        	int sort = 10;
                        	if ( sprite != null )
                        	{
                        		sort = sprite.depth;
                        		sprite.enabled = false;
                        	}
                            iconRob.Initialize(Icon.Category.Pet, m_partsRoot.ToriID, Icon.Size.Label, sort);
                        }
                    }
                }
                break;
            case Parts.Rarity:    // レア度
                {
                    UISprite sprite = GetComponent<UISprite>();
                    if (sprite != null)
                    {
                        // Example: with a threshold of 4 a rarity of 3 hides the star, while a
                        // rarity of 4 shows it.
                        if (m_rarePatsNo <= m_partsRoot.Rarity)
                        {
                            sprite.enabled = true;
							UIUtil.SetToriRarityStar(ref sprite, true, 0);
                        }
                        else
                        {
                            sprite.enabled = false;
                        }
                    }
                }
                break;
            case Parts.LevelNow:     // レベル
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = m_partsRoot.ToriLv.ToString();
                    }
                }
                break;
            case Parts.LevelMax:     // レベル
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = m_partsRoot.ToriLvMax.ToString();
                    }
                }
                break;
            case Parts.Bonus:     // ボーナス
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        // ToriBonus and AtkDef arrive as ready-made strings, while the levels and
                        // the numeric stats are converted with ToString.
                        label.text = m_partsRoot.ToriBonus;
                    }
                }
                break;
            case Parts.Setup:     // セットアップ
                {
                    UiSetupState state = GetComponent<UiSetupState>();
                    if (state != null)
                    {
                        state.Setup = m_partsRoot.Setup;
                    }
                }
                break;
            case Parts.Description:    // 説明
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = m_partsRoot.Description;
                    }
                }
                break;
            case Parts.RarityBig:    // レア度
                {
                    UISprite sprite = GetComponent<UISprite>();
                    if (sprite != null)
                    {
                        if (m_rarePatsNo <= m_partsRoot.Rarity)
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
            case Parts.Life:
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = m_partsRoot.HP.ToString();
                    }
                }
                break;
            case Parts.AtkDef:
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = m_partsRoot.AtkDef;
                    }
                }
                break;
            case Parts.Atk:
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = m_partsRoot.Attack.ToString();
                    }
                }
                break;
            case Parts.Def:
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = m_partsRoot.Defence.ToString();
                    }
                }
                break;
            case Parts.ScoreBonus:
                {
                    UILabel label = GetComponent<UILabel>();
                    if (label != null)
                    {
						// Example: a score bonus of 15 shows as "15%".
						label.text = m_partsRoot.ScoreBonus.ToString() + "%";
					}
				}
				break;
			case Parts.Desc:	//獲得経験値の文言
				{
					UILabel label = GetComponent<UILabel>();
					if ( label != null )
					{
						// This text comes from master data by a fixed message ID and does not
						// depend on the root.
						label.text = Data.MasterData.Instance.GetMessagText(279);
					}
				}
				break;
        }
    }
}
