/*
 * Shows one support character's details and compares its attack, defence and life with a second
 * character, coloring each difference. Setup casts the param and then fills the detail area, sets
 * the buttons and computes the differences, in that order. Each of these steps looks up its
 * characters by id through Data.UserData.Instance.GetSupportCharacter. The touch handlers forward
 * to callbacks stored on Param, so Setup must run before any button is pressed.
 */
using UnityEngine;

/// <summary>
/// トリ比較ポップアップ
/// </summary>
public class ToriComparePopup : PopupBase
{
	#region Unity inspectors

	[SerializeField]
	private UIButton m_ShutsugekiButton;

	[SerializeField]
	private UIButton m_JoushuButton;

	[SerializeField]
	private UISprite m_ToriName;

	[SerializeField]
	private UISprite m_ToriIcon;

	[SerializeField]
	private UILabel m_ToriCurLv;

	[SerializeField]
	private UILabel m_ToriMaxLv;

	[SerializeField]
	private UILabel m_ToriAtkDef;

	[SerializeField]
	private UILabel m_ToriLife;

	[SerializeField]
	private System.Collections.Generic.List<UISprite> m_Stars;

	[SerializeField]
	private UILabel m_AttackDiff;

	[SerializeField]
	private UILabel m_DefenceDiff;

	[SerializeField]
	private UILabel m_LifeDiff;

	[SerializeField]
	private Color m_GreaterColor;

	[SerializeField]
	private Color m_EqualColor;

	[SerializeField]
	private Color m_LessColor;

	[SerializeField]
	private ToriOrganizeComponent m_toriOrganizeFlow;

	#endregion


	#region Properties

	private ToriComparePopupParam Param{ get; set; }

	private UIButton ShutsujinButton { get { return m_ShutsugekiButton; } }

	private UIButton JoushuButton { get { return m_JoushuButton; } }

	private UISprite ToriName { get { return m_ToriName; } }

	private UISprite ToriIcon { get { return m_ToriIcon; } }

	private UILabel ToriCurLv { get { return m_ToriCurLv; } }

	private UILabel ToriMaxLv { get { return m_ToriMaxLv; } }

	private UILabel ToriAtkDef { get { return m_ToriAtkDef; } }

	private UILabel ToriLife { get { return m_ToriLife; } }

	private System.Collections.Generic.List<UISprite> Stars { get { return m_Stars; } }

	private UILabel LifeDiff { get { return m_LifeDiff; } }

	private UILabel AttackDiff { get { return m_AttackDiff; } }

	private UILabel DefenceDiff { get { return m_DefenceDiff; } }

	private Color GreaterColor { get { return m_GreaterColor; } }

	private Color EqualColor { get { return m_EqualColor; } }

	private Color LessColor { get { return m_LessColor; } }

	#endregion


	#region PopupBase

	protected override void OnStart()
	{
		// A TweenPosition must sit on the same object, because its from and to values are passed
		// to Initialize.
		var tweenPosition = GetComponent<TweenPosition>();
		Initialize(tweenPosition.@from,tweenPosition.to);
	}

	public override void Setup(PopupParamBase param)
	{
		// The caller must pass a ToriComparePopupParam, because any other type leaves Param null
		// and the next line dereferences it.
		Param = param as ToriComparePopupParam;

		SetupMyTori(Param.MyId);

		SetupButton(Param.MyId);

		// Differences are computed as this character minus the other, so a positive value means
		// the shown character is stronger.
		SetupComparizon(Param.MyId,Param.AnotherId);
	}

	#endregion

	private void SetupMyTori(int toriId)
	{
		var toriData = Data.UserData.Instance.GetSupportCharacter(toriId);

		ToriName.spriteName = Icon.IconDefine.GetSpriteName(Icon.Category.Pet,toriData.support_character_id,toriData.support_character_id,Icon.Size.Label);
		ToriIcon.spriteName = Icon.IconDefine.GetSpriteName(Icon.Category.Pet,toriData.support_character_id,toriData.support_character_id,Icon.Size.L);
		ToriCurLv.text = toriData.level.ToString();
		var maxLv = 0;
		if(toriData != null)
		{
			maxLv = toriData.BaseData.max_level;
		}
		ToriMaxLv.text = maxLv.ToString();
		// Attack and defence share one label and are formatted together.
		ToriAtkDef.text = Belvonix.Formatter.FormatAttackAndDef(toriData.SkillLvData.attack,toriData.SkillLvData.defence);
		ToriLife.text = Belvonix.Formatter.FormatLife(toriData.SkillLvData.hp);
		// Rarity is passed as both the current and the maximum value, so every star up to the
		// rarity is drawn filled. For example, rarity 3 fills Stars[0] through Stars[2].
		SetRarityStar(toriData.BaseData.rarity,toriData.BaseData.rarity);
	}

	private void SetupComparizon(int myId,int anotherId)
	{
		var myTori = Data.UserData.Instance.GetSupportCharacter(myId);
		var anotherTori = Data.UserData.Instance.GetSupportCharacter(anotherId);
		// Example: an attack of 120 against 100 gives +20, which GetFontColor turns into
		// GreaterColor.
		var attackDiff = myTori.SkillLvData.attack - anotherTori.SkillLvData.attack;
		var defenceDiff = myTori.SkillLvData.defence - anotherTori.SkillLvData.defence;
		var lifeDiff = myTori.SkillLvData.hp - anotherTori.SkillLvData.hp;

		AttackDiff.text = Belvonix.Formatter.FormatDiff(attackDiff);
		DefenceDiff.text = Belvonix.Formatter.FormatDiff(defenceDiff);
		LifeDiff.text = Belvonix.Formatter.FormatDiff(lifeDiff);

		AttackDiff.color = GetFontColor(attackDiff);
		DefenceDiff.color = GetFontColor(defenceDiff);
		LifeDiff.color = GetFontColor(lifeDiff);
	}

	/// <summary>
	/// Only the sign of diff matters: positive gives GreaterColor, negative gives LessColor and
	/// zero gives EqualColor.
	/// </summary>
	private Color GetFontColor(int diff)
	{
		if(0 < diff)
		{
			return GreaterColor;
		}
		else if(diff < 0)
		{
			return LessColor;
		}
		return EqualColor;
	}

	/// <summary>
	/// レア度の星を表示する
	/// </summary>
	/// <param name="curLv">レア度</param>
	/// <param name="maxLv">最大レア度</param>
	private void SetRarityStar(int curLv,int maxLv)
	{
		// Enables the first maxLv stars, fills the first curLv of them and leaves the rest empty.
		// Stars past maxLv are not touched, and Stars must hold at least maxLv entries.
		for(int i = 0;i < maxLv;i++)
		{
			var star = Stars[i];
			star.enabled = true;
			if(i < curLv)
			{
				UIUtil.SetToriRarityStar(ref star,true,1);
			}
			else
			{
				UIUtil.SetToriRarityStar(ref star,false,1);
			}
		}
	}

	private void SetupButton(int toriId)
	{
		// The sortie button is always shown and the lord button always hidden, whatever toriId is.
		ShutsujinButton.gameObject.SetActive(true);
		JoushuButton.gameObject.SetActive(false);
	}

	#region event handler

	/// <summary>
	/// These handlers call Param's callbacks without a null check, so each callback must be
	/// assigned.
	/// </summary>
	public void OnTouchSelectButton()
	{
		Param.CallbackSelectButton();
	}

	public void OnTouchLordButton()
	{
		Param.CallbackJousyuButton();
	}

	public void OnTouchCloseButton()
	{
		Param.CallbackCloseButton();
	}

	public void OnTouchShukumeiBonusButton()
	{
		Param.CallbackShukumeiBonusButton();
	}

	#endregion
}
