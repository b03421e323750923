/*
 * Copies one value from a PartsRootSummon11ListItem row onto the UILabel or UISprite on the same
 * object, chosen by partsId. MSG_ChildApply does the copy and Start calls it once. For values to
 * show, the row's Setup must run before this Start, or MSG_ChildApply must be called again
 * afterwards.
 */
using UnityEngine;


public class PartsSummon11ListItem : MonoBehaviour
{

    /// <summary>
    /// パーツのID.
    /// </summary>
    public enum eParts
    {
        None = 0,
        NameAndQuantity, //名前(と数）          
        Description,     //説明              
        Level,           //レベル            
        Rank,//ランク
        Element,//属性
        PowPrm,//体力
        AtkPrm,//攻撃力
        JumpPrm,//移動スピード
        ScorePrm,//財宝ゲット
    }
    /// <summary>
    /// パーツのルート.
    /// </summary>
    [SerializeField] private PartsRootSummon11ListItem partsRoot = null;

    /// <summary>
    /// パーツのID.
    /// </summary>
    [SerializeField] private eParts partsId = eParts.None;

    /// <summary>
    /// rarityの閾値.
    /// </summary>
    [SerializeField] private int m_rarePatsNo   = 0;


    public void MSG_ChildApply()
    {
        // パーツのルートノードが無い場合は反映対象が無いので抜ける.
        if (partsRoot == null)
        {
            return;
        }


        UILabel    label     = GetComponent<UILabel>();
        UISprite   sprite    = GetComponent<UISprite>();

        // Each part does nothing when its component is missing, and Description writes nothing
        // even when a label exists.
        switch (partsId)
        {
            case eParts.NameAndQuantity://名前(と数）          
                if (label != null)
                {
                    label.text = partsRoot.NameAndQuantityStr;
                }
                break;
            case eParts.Description://説明              
                if (label != null)
                {
                }
                break;
            case eParts.Level://レベル            
                if (label != null)
                {
                    label.text = partsRoot.LevelStr;
                }
                break;
            case eParts.Rank:
                if (sprite != null)
                {
                    // m_rarePatsNo is this star's position. Up to Rarity the star is drawn with
                    // the true flag, up to RarityMax with false, and beyond that it is hidden. For
                    // Rarity 2 and RarityMax 4, stars 1-2 use true, 3-4 use false and 5 is hidden.
                    if (this.m_rarePatsNo <= partsRoot.Rarity)
                    {
                        sprite.enabled = true;
                        UIUtil.SetRarityStar(ref sprite, (int)partsRoot.Element, true);
                    }
                    else if (this.m_rarePatsNo <= partsRoot.RarityMax)
                    {
                        UIUtil.SetRarityStar(ref sprite, (int)partsRoot.Element, false);
                        sprite.enabled = true;
                    }
                    else
                    {
                        sprite.enabled = false;
                    }
                }
                break;
            case eParts.Element:
                if (sprite != null)
                {
                    UIUtil.SetElement(ref sprite, (int)partsRoot.Element);
                }
                break;
            case eParts.PowPrm:
                if (label != null)
                {
                    // The four stat parts take values only from NyankoData.LvData; PresentType is
                    // not checked here.
                    label.text = partsRoot.NyankoData.LvData.hp.ToString();
                }
                break;
            case eParts.AtkPrm:
                if (label != null)
                {
                    label.text = partsRoot.NyankoData.LvData.attack.ToString();
                }
                break;
            case eParts.JumpPrm:
                if (label != null)
                {
                    label.text = partsRoot.NyankoData.LvData.jump.ToString();
                }
                break;
            case eParts.ScorePrm:
                if (label != null)
                {
                    label.text = partsRoot.NyankoData.LvData.score_bonus.ToString();
                }
                break;
        }
    }

    private void Start()
    {
        this.MSG_ChildApply();
    }

}
