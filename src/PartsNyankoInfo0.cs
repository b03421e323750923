/*
 * Fills one widget of a Nyanko detail panel from a shared PartsRootNyankoInfo0, according to the
 * Parts role set in the Inspector. Most roles write a number or string from the root into the
 * widget's UILabel. Others drive a UISprite for the element or rarity stars, a ProgressGauge for
 * experience, a UiSetupState, an EvolutionStars component, or an Icon.Icon name label. Each role
 * looks up the component it needs; the label, gauge, setup and evolution roles skip when that
 * component is missing. MSG_ChildApply is private and runs only from Start, once per component.
 */
using UnityEngine;
using ServerDataDefine;
using Constant;
using Icon;


public class PartsNyankoInfo0 : MonoBehaviour
{
	public enum Parts
	{
		None,
		Icon,
		Name,
		Element,
		Rank,
		LevelNow,
		LevelMax,
		Exp,
		Bonus,
		Atk,
		Def,
		Life,
		SkillLevelNow,
		SkillLevelMax,
		SkillExp,
		SkillBonus,
		Setup,
		Description,
		SkillName,
		AtkDef,
		BonusFull,
		EvolutionFlag,
		EvolutionStars,
		Luck,
		LuckMax
	}

	[SerializeField]
	private PartsRootNyankoInfo0 m_partsRoot;

	[SerializeField]
	private PartsNyankoInfo0.Parts m_parts;

	/// <summary>
	/// Star position used only by the Rank role, compared against Rarity and then RarityMax.
	/// </summary>
	[SerializeField]
	private int m_rarePatsNo;

	private void Start()
	{
		this.MSG_ChildApply();
	}

	private void MSG_ChildApply()
	{
		if (this.m_partsRoot == null)
		{
			return;
		}
		UISprite sprite = base.GetComponent<UISprite>();
		switch (this.m_parts)
		{
		case PartsNyankoInfo0.Parts.None:
			break;
		case PartsNyankoInfo0.Parts.Icon:
			break;
		case PartsNyankoInfo0.Parts.Name:
		{
			Icon.Icon icon = base.GetComponent<Icon.Icon>();
			// Name is drawn through Icon.Icon at Size.Label, keyed by SeriesId with NyankoId
			// passed last, and only when both are non-zero. The placeholder sprite gives its depth
			// (10 without one) and is hidden.
			if (icon != null && this.m_partsRoot.NyankoId != 0 && this.m_partsRoot.SeriesId != 0)
			{
				int depth = 10;
				if (sprite != null)
				{
					depth = sprite.depth;
					sprite.enabled = false;
				}
				icon.Initialize(Icon.Category.Character, this.m_partsRoot.SeriesId, Icon.Size.Label, depth, this.m_partsRoot.NyankoId);
				icon.ReleaseOnDestroy = true;
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Element:
			// Element is cast to int for UIUtil; the same value also picks the star style in the
			// Rank role.
			UIUtil.SetElement(ref sprite, (int)this.m_partsRoot.Element);
			break;
		case PartsNyankoInfo0.Parts.Rank:
			if (sprite != null)
			{
				// With Rarity 4 and RarityMax 6, positions 1–4 get the true variant, positions 5–6
				// get the false variant, and positions 7 and above are hidden. Without a UISprite
				// nothing changes.
				if (this.m_rarePatsNo <= this.m_partsRoot.Rarity)
				{
					sprite.enabled = true;
					UIUtil.SetRarityStar(ref sprite, (int)this.m_partsRoot.Element, true, 0);
				}
				else if (this.m_rarePatsNo <= this.m_partsRoot.RarityMax)
				{
					UIUtil.SetRarityStar(ref sprite, (int)this.m_partsRoot.Element, false, 0);
					sprite.enabled = true;
				}
				else
				{
					sprite.enabled = false;
				}
			}
			break;
		case PartsNyankoInfo0.Parts.LevelNow:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.NyankoLv.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.LevelMax:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.NyankoLvMax.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Exp:
		{
			ProgressGauge gauge = base.GetComponent<ProgressGauge>();
			if (gauge != null)
			{
				// The progress value arrives already computed from the root; this role does not
				// derive it from the level or exp values.
				gauge.Play(0f, this.m_partsRoot.NyankoExpProgress, 0f);
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Bonus:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				// Bonus, SkillBonus, AtkDef, BonusFull, Description and SkillName are already
				// strings on the root and are written as they are; the numeric roles go through
				// ToString.
				label.text = this.m_partsRoot.NyankoBonus;
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Atk:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.Attack.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Def:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.Defence.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Life:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.HP.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.SkillLevelNow:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.SkillLv.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.SkillLevelMax:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.SkillLvMax.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.SkillExp:
		{
			ProgressGauge gauge = base.GetComponent<ProgressGauge>();
			if (gauge != null)
			{
				gauge.Play(0f, this.m_partsRoot.SkillExpProgress, 0f);
			}
			break;
		}
		case PartsNyankoInfo0.Parts.SkillBonus:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.SkillBonus;
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Setup:
		{
			UiSetupState setupState = base.GetComponent<UiSetupState>();
			if (setupState != null)
			{
				// Copies the root's Setup unchanged; unlike PartsNyankoIcon0, no mode here forces
				// None.
				setupState.Setup = this.m_partsRoot.Setup;
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Description:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.DescriptionText;
			}
			break;
		}
		case PartsNyankoInfo0.Parts.SkillName:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.SkillName;
			}
			break;
		}
		case PartsNyankoInfo0.Parts.AtkDef:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.AtkDef;
			}
			break;
		}
		case PartsNyankoInfo0.Parts.BonusFull:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.NyankoBonusFull;
			}
			break;
		}
		// EvolutionFlag, like Icon and None, is accepted but leaves the widget unchanged.
		case PartsNyankoInfo0.Parts.EvolutionFlag:
			break;
		case PartsNyankoInfo0.Parts.EvolutionStars:
		{
			EvolutionStars evolutionStars = base.GetComponent<EvolutionStars>();
			if (evolutionStars != null)
			{
				evolutionStars.SetEnable(this.m_partsRoot.IsEvolved);
			}
			break;
		}
		case PartsNyankoInfo0.Parts.Luck:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.Luck.ToString();
			}
			break;
		}
		case PartsNyankoInfo0.Parts.LuckMax:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.LuckMax.ToString();
			}
			break;
		}
		}
	}
}
