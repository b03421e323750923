/*
 * Drives the cost labels and button visibility of one Nyanko screen from a shared
 * PartsRootNyankoButtonState0. Start first registers the widget with the root through AddList and
 * then applies its role once. MSG_ChildApply is public, so it can be re-run later.
 */
using UnityEngine;
using ServerDataDefine;
using Constant;


public class PartsNyankoButtonState0 : MonoBehaviour
{
	public enum Parts
	{
		None,
		KyoukaCost,
		SkillKyoukaCost,
		KyoukaButton,
		KyoukaMaxButton,
		SkillKyoukaButton,
		SkillKyoukaMaxButton,
		ShinkaButton
	}

	[SerializeField]
	private PartsRootNyankoButtonState0 m_partsRoot;

	[SerializeField]
	private Parts m_parts;

	public Parts Roll
	{
		get
		{
			return this.m_parts;
		}
	}

	private void Start()
	{
		if (this.m_partsRoot != null)
		{
			this.m_partsRoot.AddList(this);
		}
		this.MSG_ChildApply();
	}

	public void MSG_ChildApply()
	{
		if (this.m_partsRoot == null)
		{
			return;
		}
		switch (this.m_parts)
		{
		case Parts.KyoukaCost:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.KyoukaCost.ToString();
			}
			break;
		}
		case Parts.SkillKyoukaCost:
		{
			UILabel label = base.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = this.m_partsRoot.SkillKyoukaCost.ToString();
			}
			break;
		}
		case Parts.KyoukaButton:
			// Each button and its Max counterpart get opposite active states from the same flag,
			// so exactly one of the pair is shown. Because SetActive is called with the flag's
			// value, a later call can also bring a hidden button back.
			base.gameObject.SetActive(this.m_partsRoot.IsValidKyouka);
			break;
		case Parts.KyoukaMaxButton:
			base.gameObject.SetActive(!this.m_partsRoot.IsValidKyouka);
			break;
		case Parts.SkillKyoukaButton:
			base.gameObject.SetActive(this.m_partsRoot.IsValidSkillKyouka);
			break;
		case Parts.SkillKyoukaMaxButton:
			base.gameObject.SetActive(!this.m_partsRoot.IsValidSkillKyouka);
			break;
		case Parts.ShinkaButton:
			break;
		}
	}
}
