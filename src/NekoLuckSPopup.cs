/*
 * Reuses NekoTokugiSPopup's Setup, then changes the title and the level-up direct's two logo
 * sprites to the luck variants. The direct is shown after the appear transition, but only when
 * objExpBar evaluates true and the direct exists.
 */
using UnityEngine;

/// <summary>
/// ネコ幸運Susume画面
/// </summary>
public class NekoLuckSPopup : NekoTokugiSPopup
{
	private UISprite logo;
	private UISprite lightLogo;

	public override void Setup(PopupParamBase param)
	{
		base.Setup(param);

		if (m_uiTitle != null)
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(25);
		}

		logo = this.transform.FindChild( "LevelUpDirect(Clone)/LevelUpPanel/LevelUp/LevelUp_logo" ).gameObject.GetComponent<UISprite>();
		lightLogo = this.transform.FindChild( "LevelUpDirect(Clone)/LevelUpPanel/LevelUp/LevelUp_logo/light" ).gameObject.GetComponent<UISprite>();
		if( logo != null )
		{
			logo.spriteName = "logo_luck";
		}
		if( lightLogo != null )
		{
			lightLogo.spriteName = "logo_luck_wh";
		}
	}

	protected override void OnFinishedTranslateAppear()
	{
		if (objExpBar && m_objDirect != null)
		{
			m_objDirect.SetActive( true );
		}
	}
}
