/*
 * Fills one widget of a Nyanko icon from a shared PartsRootNyankoIcon0, according to its eParts
 * role set in the Inspector: the character icon, rarity stars, level text, setup state or a
 * limited-skill marker. In the root's IconOnly mode, every role other than None and the icon roles
 * blanks or hides its widget, leaving just the picture. Start applies the role once.
 * MSG_ChildApply is public and sets enabled both ways, so it can be re-run after the root changes.
 */
using UnityEngine;
using ServerDataDefine;
using Constant;


public class PartsNyankoIcon0 : MonoBehaviour
{
	public enum eParts
	{
		None,
		NyankoIcon,
		NyankoRare,
		NyankoLevel,
		NyankoSetup,
		NyankoRareBig,
		NyankoIconBig,
		NyankoLevelImg,
		NyankoLimitedSkill
	}

	[SerializeField]
	private PartsRootNyankoIcon0 partsRoot;

	[SerializeField]
	private PartsNyankoIcon0.eParts partsId;

	/// <summary>
	/// Star position used by the two rarity roles, compared with the root's NyankoRarity and
	/// NyankoMaxRarity.
	/// </summary>
	[SerializeField]
	private int RarePatsNo;

	public void MSG_ChildApply()
	{
		if (this.partsRoot == null)
		{
			return;
		}
		UILabel label = base.GetComponent<UILabel>();
		UISprite sprite = base.GetComponent<UISprite>();
		UiSetupState setupState = base.GetComponent<UiSetupState>();
		switch (this.partsId)
		{
		case PartsNyankoIcon0.eParts.None:
			break;
		case PartsNyankoIcon0.eParts.NyankoIcon:
		{
			Icon.Icon icon = base.GetComponent<Icon.Icon>();
			// Proceeds only when MainCharacterId is non-zero, although the icon itself is built
			// from IconId. The placeholder sprite lends its depth (10 if there is none) and is
			// then hidden.
			if (icon != null && this.partsRoot.MainCharacterId != 0)
			{
				int depth = 10;
				if (sprite != null)
				{
					depth = sprite.depth;
					sprite.enabled = false;
				}
				icon.Initialize(Icon.Category.Character, this.partsRoot.IconId, Icon.Size.S, depth, 0);
			}
			break;
		}
		case PartsNyankoIcon0.eParts.NyankoRare:
			// Example: with rarity 3 and max rarity 5, positions 1–3 get the true variant,
			// positions 4–5 get the false variant, and positions 6 and above are hidden.
			if (this.partsRoot.Mode == PartsRootNyankoIcon0.eMode.IconOnly)
			{
				sprite.enabled = false;
			}
			else if (this.RarePatsNo <= this.partsRoot.NyankoRarity)
			{
				sprite.enabled = true;
				UIUtil.SetRarityStar(ref sprite, (int)this.partsRoot.NyankoElement, true, 0);
			}
			else if (this.RarePatsNo <= this.partsRoot.NyankoMaxRarity)
			{
				UIUtil.SetRarityStar(ref sprite, (int)this.partsRoot.NyankoElement, false, 0);
				sprite.enabled = true;
			}
			else
			{
				sprite.enabled = false;
			}
			break;
		case PartsNyankoIcon0.eParts.NyankoLevel:
			if (label != null)
			{
				if (this.partsRoot.Mode == PartsRootNyankoIcon0.eMode.IconOnly)
				{
					label.text = string.Empty;
				}
				else
				{
					label.text = this.partsRoot.NyankoLevel.ToString();
				}
			}
			break;
		case PartsNyankoIcon0.eParts.NyankoSetup:
			if (setupState != null)
			{
				if (this.partsRoot.Mode == PartsRootNyankoIcon0.eMode.IconOnly)
				{
					// IconOnly mode forces SetUpType.None instead of using the root's setup value.
					setupState.Setup = Data.SetUpType.None;
				}
				else
				{
					setupState.Setup = this.partsRoot.NyankoSetup;
				}
			}
			break;
		case PartsNyankoIcon0.eParts.NyankoRareBig:
			if (this.partsRoot.Mode == PartsRootNyankoIcon0.eMode.IconOnly)
			{
				sprite.enabled = false;
			}
			else if (this.RarePatsNo <= this.partsRoot.NyankoRarity)
			{
				sprite.enabled = true;
				// Same star logic as NyankoRare, differing only in passing 1 instead of 0 as the
				// last argument.
				UIUtil.SetRarityStar(ref sprite, (int)this.partsRoot.NyankoElement, true, 1);
			}
			else if (this.RarePatsNo <= this.partsRoot.NyankoMaxRarity)
			{
				UIUtil.SetRarityStar(ref sprite, (int)this.partsRoot.NyankoElement, false, 1);
				sprite.enabled = true;
			}
			else
			{
				sprite.enabled = false;
			}
			break;
		case PartsNyankoIcon0.eParts.NyankoIconBig:
		{
			Icon.Icon icon = base.GetComponent<Icon.Icon>();
			if (icon != null && this.partsRoot.MainCharacterId != 0)
			{
				int depth = 10;
				if (sprite != null)
				{
					depth = sprite.depth;
					sprite.enabled = false;
				}
				icon.Initialize(Icon.Category.Character, this.partsRoot.IconId, Icon.Size.L, depth, 0);
			}
			break;
		}
		case PartsNyankoIcon0.eParts.NyankoLevelImg:
			if (sprite != null)
			{
				if (this.partsRoot.Mode == PartsRootNyankoIcon0.eMode.IconOnly)
				{
					sprite.enabled = false;
				}
				else
				{
					sprite.enabled = true;
				}
			}
			break;
		case PartsNyankoIcon0.eParts.NyankoLimitedSkill:
			if (sprite != null)
			{
				if (this.partsRoot.Mode == PartsRootNyankoIcon0.eMode.IconOnly)
				{
					sprite.enabled = false;
				}
				else
				{
					// Outside IconOnly mode, the marker simply mirrors NyankoIsLimitedSkill.
					sprite.enabled = this.partsRoot.NyankoIsLimitedSkill;
				}
			}
			break;
		}
	}

	protected virtual void Start()
	{
		this.MSG_ChildApply();
	}
}
