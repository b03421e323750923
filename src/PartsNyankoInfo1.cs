/*
 * Fills one UI element from a PartsRootNyankoInfo1 parent, according to the Parts value chosen in
 * the Inspector. MSG_ChildApply runs once from Start. It runs again whenever a parent broadcasts
 * the MSG_ChildApply message, as the PartsRoot ApplyParts methods in this document do. Each call
 * reads the parent's current values, so a broadcast after the parent's data changes refreshes the
 * element. Label parts copy a ready-made string from the parent, while the Name, Element and
 * Rarity parts drive an Icon or a UISprite on the same GameObject.
 */
using UnityEngine;

// ========================================================================================
/// <summary>
/// ニャンコ情報Parts1：コンテンツ独自（親Copy）
/// </summary>
public class PartsNyankoInfo1 : MonoBehaviour
{
	// ========================================================================================
	// Inspector
	// ========================================================================================
	[SerializeField] PartsRootNyankoInfo1 m_partsRoot;// 親要素

	/// <summary>
	/// Selects which branch of MSG_ChildApply runs; None, Icon and Exp leave the element as it is.
	/// </summary>
	[SerializeField] Parts m_parts;// パーツ用
	/// <summary>
	/// Star index for a Rarity part, compared with the parent's Rarity and RarityMax; other parts
	/// ignore it.
	/// </summary>
	[SerializeField] int m_rarePatsNo;// レアリティ用

	// ========================================================================================
	// ENUM
	// ========================================================================================
	public enum Parts
	{
		None = 0,
		Icon,               // アイコン
		Name,               // 名前
		Element,            // 相性
		Rarity,             // レア
		Exp,                // 経験値
		LevelPre,           // Lv...現在値
		LevelNext,          // Lv...次Lv値
		LevelArrow,         // Lv...矢印
		ScoreBonusPre,      // ScoreBonus...現在値
		ScoreBonusNext,     // ScoreBonus...次Lv値
		ScoreBonusArrow,    // ScoreBonus...矢印
		AttackPre,          // Attack...現在値
		AttackNext,         // Attack...次Lv値
		AttackArrow,        // Attack...矢印
		DeffencePre,        // Deffence...現在値
		DeffenceNext,       // Deffence...次Lv値
		DeffenceArrow,      // Deffence...矢印
		LifePre,            // Life...現在値
		LifeNext,           // Life...次Lv値
		LifeArrow,          // Life...矢印
		Luck,               // 運
		LuckMax,            // 運MAX
	}

	// ========================================================================================
	// MonoBehaviour
	// ========================================================================================
	void Start()
	{
		MSG_ChildApply();
	}

	// ========================================================================================
	// MessageMethod
	// ========================================================================================
	void MSG_ChildApply()
	{
		// Without a parent there is no data to show, so the element keeps whatever it had.
		if(m_partsRoot == null)
		{
			return;
		}

		// Label branches skip the update when the GameObject has no UILabel.
		UISprite sprite = GetComponent<UISprite>();
		UILabel label = GetComponent<UILabel>();
		switch(m_parts)
		{
		case Parts.Icon: break;
			case Parts.Name: 
			{
				Icon.Icon icon = GetComponent<Icon.Icon>();
				// The Icon is set up only when an Icon component exists and the parent's NyankoId
				// and SeriesId are both non-zero.
				if(icon != null && m_partsRoot.NyankoId != 0 && m_partsRoot.SeriesId != 0)
				{
					// The icon takes the placeholder sprite's depth so it draws at the same layer,
					// falling back to 10 when there is no sprite; the sprite is then hidden.
					int depth = 10;
					if(sprite != null)
					{
						depth = sprite.depth;
						sprite.enabled = false;
					}
					icon.Initialize(Icon.Category.Character, m_partsRoot.SeriesId, Icon.Size.Label, depth, m_partsRoot.NyankoId);
					icon.ReleaseOnDestroy = true;
				}
			}
			break;
		case Parts.Element: 
			UIUtil.SetElement(ref sprite, (int)m_partsRoot.Element);
			break;
		case Parts.Rarity:  
			if(sprite != null)
			{
				// Each star object owns one index: with Rarity 3 and RarityMax 5, stars 1 to 3 get
				// the flag true, stars 4 and 5 get false, and star 6 or above is hidden.
				if(m_rarePatsNo <= m_partsRoot.Rarity)
				{
					sprite.enabled = true;
					UIUtil.SetRarityStar(ref sprite, (int)m_partsRoot.Element, true);
				}
				else if(m_rarePatsNo <= m_partsRoot.RarityMax)
				{
					UIUtil.SetRarityStar(ref sprite, (int)m_partsRoot.Element, false);
					sprite.enabled = true;
				}
				else
				{
					sprite.enabled = false;
				}
			}
		break;
		case Parts.LevelPre: 
			if(label != null)
			{
				label.text = m_partsRoot.LevelPreStr;
			}
		break;
		case Parts.LevelNext: 
			if(label != null)
			{
				label.text = m_partsRoot.LevelNextStr;
			}
		break;
		case Parts.LevelArrow: 
			if(label != null)
			{
				label.text = m_partsRoot.LevelArrowStr;
			}
		break;
		case Parts.ScoreBonusPre: 
			if(label != null)
			{
				label.text = m_partsRoot.ScoreBonusPreStr;
			}
		break;
		case Parts.ScoreBonusNext: 
			if(label != null)
			{
				label.text = m_partsRoot.ScoreBonusNextStr;
			}
		break;
		case Parts.ScoreBonusArrow: 
			if(label != null)
			{
				label.text = m_partsRoot.ScoreBonusArrowStr;
			}
		break;
		case Parts.AttackPre: 
			if(label != null)
			{
				label.text = m_partsRoot.AttackPreStr;
			}
		break;
		case Parts.AttackNext: 
			if(label != null)
			{
				label.text = m_partsRoot.AttackNextStr;
			}
		break;
		case Parts.AttackArrow: 
			if(label != null)
			{
				label.text = m_partsRoot.AttackArrowStr;
			}
		break;
		case Parts.DeffencePre: 
			if(label != null)
			{
				label.text = m_partsRoot.DefencePreStr;
			}
		break;
		case Parts.DeffenceNext: 
			if(label != null)
			{
				label.text = m_partsRoot.DefenceNextStr;
			}
		break;
		case Parts.DeffenceArrow: 
			if(label != null)
			{
				label.text = m_partsRoot.DefenceArrowStr;
			}
		break;
		case Parts.LifePre: 
			if(label != null)
			{
				label.text = m_partsRoot.LifePreStr;
			}
		break;
		case Parts.LifeNext: 
			if(label != null)
			{
				label.text = m_partsRoot.LifeNextStr;
			}
		break;
		case Parts.LifeArrow: 
			if(label != null)
			{
				label.text = m_partsRoot.LifeArrowStr;
			}
		break;
		case Parts.Luck:    
			if(label != null)
			{
				label.text = m_partsRoot.Luck.ToString();}
		break;
		case Parts.LuckMax:
			if(label != null)
			{
				label.text = m_partsRoot.LuckMax.ToString();
			}
		break;
		}
	}
}
