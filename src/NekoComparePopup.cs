/*
 * Compares two of the player's characters. It shows full details for MyId and the attack, defence
 * and life differences against AnotherId, each coloured by sign. Setup fills the detail panel,
 * picks the visible button from the character's setup state, then computes the differences, with
 * each step fetching characters from UserData itself. The button handlers call the param's
 * callbacks without null checks, so every callback must be set.
 */
using UnityEngine;
using System.Collections.Generic;
using Belvonix;
using Network.Api.DataModel;

public class NekoComparePopupParam : PopupParamBase
{
    public int MyId { get; set; }
    public int AnotherId { get; set; }
    public System.Action CallbackSelectButton { get; set; }
    public System.Action CallbackJousyuButton { get; set; }
    public System.Action CallbackCloseButton { get; set; }
}

public class NekoComparePopup : PopupBase
{
    [SerializeField]
    private UIButton m_ShutsugekiButton = null;
    [SerializeField]
    private UIButton m_JoushuButton = null;

    [SerializeField]
    private UISprite m_NekoElement = null;
    [SerializeField]
    private UILabel m_NekoCurLv = null;
    [SerializeField]
    private UILabel m_NekoMaxLv = null;
    [SerializeField]
    private UILabel m_NekoAtkDef = null;
    [SerializeField]
    private UILabel m_NekoLife = null;
    [SerializeField]
    private UILabel m_TokugiCurLv = null;
    [SerializeField]
    private UILabel m_TokugiMaxLv = null;
    [SerializeField]
    private UILabel m_TokugiDesc = null;
    [SerializeField]
    private List<UISprite> m_Stars = null;
    [SerializeField]
    private UILabel m_AttackDiff = null;
    [SerializeField]
    private UILabel m_DefenceDiff = null;
    [SerializeField]
    private UILabel m_LifeDiff = null;
    [SerializeField]
    private Color m_GreaterColor = Color.white;
    [SerializeField]
    private Color m_EqualColor = Color.white;
    [SerializeField]
    private Color m_LessColor = Color.white;
    [SerializeField]
    private UILabel m_Luck = null;

    [SerializeField]
    private GameObject prefabNyankoIconB = null;

    private NekoComparePopupParam Param { get; set; }
    private UIButton ShutsujinButton { get { return m_ShutsugekiButton; } }
    private UIButton JoushuButton { get { return m_JoushuButton; } }
    private UISprite NekoElement { get { return m_NekoElement; } }
    private UILabel NekoCurLv { get { return m_NekoCurLv; } }
    private UILabel NekoMaxLv { get { return m_NekoMaxLv; } }
    private UILabel NekoAtkDef { get { return m_NekoAtkDef; } }
    private UILabel NekoLife { get { return m_NekoLife; } }
    private UILabel TokugiCurLv { get { return m_TokugiCurLv; } }
    private UILabel TokugiMaxLv { get { return m_TokugiMaxLv; } }
    private UILabel TokugiDesc { get { return m_TokugiDesc; } }
    private List<UISprite> Stars { get { return m_Stars; } }
    private UILabel LifeDiff { get { return m_LifeDiff; } }
    private UILabel AttackDiff { get { return m_AttackDiff; } }
    private UILabel DefenceDiff { get { return m_DefenceDiff; } }
    private Color GreaterColor { get { return m_GreaterColor; } }
    private Color EqualColor { get { return m_EqualColor; } }
    private Color LessColor { get { return m_LessColor; } }
    private UILabel Luck { get { return m_Luck; } }

    protected override void OnStart()
    {
        // Initialize takes the from and to of a TweenPosition on the same object, so the popup
        // needs that component.
        var up = GetComponent<TweenPosition>();

        Initialize(up.from, up.to);
    }

    public override void Setup ( PopupParamBase param )
	{
        Param = param as NekoComparePopupParam;

        SetupMyNeko( Param.MyId );
        SetupButton( Param.MyId );
        SetupComparizon( Param.MyId, Param.AnotherId );
    }

    // 自分（比較対象）ねこのデータを設定する
    private void SetupMyNeko( int nekoId )
    {
        MainCharacter mainChar = SingletonBase<Data.UserData>.Instance.GetMainCharacter( nekoId );

        UIUtil.SetElement( ref m_NekoElement, mainChar.BaseData.element );

        // ねこアイコンをセットする
        var parent = transform.FindChild( "windowbase/IconPanel/Icon" );
        // Each Setup call adds a new icon instance under the Icon node, matched to that node's
        // layer and placed at its origin at unit scale.
        var obj = Instantiate( prefabNyankoIconB ) as GameObject;
        UIUtil.SetLayerRecursively( obj, parent.gameObject.layer );
        obj.transform.parent = parent.transform;
        obj.transform.localScale = new Vector3( 1f, 1f, 1f );
        obj.transform.localPosition = new Vector3( 0f, 0f, 0f );
        obj.transform.FindChild("hosi").gameObject.SetActive(false);
        // The icon receives a new MainCharacter holding only the id, level and skill level copied
        // from the user's record.
        MainCharacter mainCharacter = new MainCharacter
            {
            main_character_id = mainChar.main_character_id,
            level = mainChar.level,
            skill_level = mainChar.skill_level
        };
        if (mainCharacter != null)
        {
            var root = obj.GetComponent<PartsRootNyankoIcon0>();
            root.NyankoData = mainCharacter;
        }


        var collabo = transform.FindChild("windowbase/label/font_nyanpei");
        var icon = collabo.GetComponent<Icon.Icon>();

        // The label icon is only set up when font_nyanpei carries an Icon component.
        if (icon != null)
        {
            const int Depth = 30;
            icon.Initialize( Icon.Category.Character, mainChar.SeriesId, Icon.Size.Label, Depth, mainChar.main_character_id );
            icon.ReleaseOnDestroy = true;
        }


        NekoCurLv.text = mainChar.Lv.ToString();
        NekoMaxLv.text = mainChar.max_level.ToString();
        NekoAtkDef.text = Belvonix.Formatter.FormatAttackAndDef( mainChar.LvData.attack, mainChar.LvData.defence );
        NekoLife.text = Belvonix.Formatter.FormatLife( mainChar.LvData.hp);
        TokugiCurLv.text = mainChar.SkillLv.ToString();
        TokugiMaxLv.text = DataUtil.GetSkillMaxLevelByMainCharacter( mainChar ).ToString();
        TokugiDesc.text = DataUtil.GetSkillDescription( mainChar.SkillData.skill_id, mainChar.SkillData.skill_level );

        // Lights initial_evolve stars out of max_evolve, styled by element.
        SetRarityStar( mainChar.BaseData.initial_evolve, mainChar.BaseData.max_evolve, mainChar.BaseData.element );
        Luck.text = mainChar.luck.ToString();
    }

    // 自分（比較対象）と相手（比較される側）のステータス差分を設定する
    private void SetupComparizon( int myId, int anotherId )
    {
        MainCharacter my = SingletonBase<Data.UserData>.Instance.GetMainCharacter( myId );
        MainCharacter another = SingletonBase<Data.UserData>.Instance.GetMainCharacter( anotherId );

        // Each difference is mine minus the other's. For example, attack 120 against 100 gives 20,
        // shown in GreaterColor.
        int attackDiff = my.LvData.attack - another.LvData.attack;
        int defenceDiff = my.LvData.defence - another.LvData.defence;
        int lifeDiff = my.LvData.hp - another.LvData.hp;

        AttackDiff.text = Formatter.FormatDiff( attackDiff );
        DefenceDiff.text = Formatter.FormatDiff( defenceDiff );
        LifeDiff.text = Formatter.FormatDiff( lifeDiff );
        AttackDiff.color = GetFontColor( attackDiff );
        DefenceDiff.color = GetFontColor( defenceDiff );
        LifeDiff.color = GetFontColor( lifeDiff );

    }

    /// <summary>
    /// A positive difference maps to GreaterColor, a negative one to LessColor and zero to
    /// EqualColor.
    /// </summary>
    private Color GetFontColor( int diff )
    {
        if ( diff > 0 )
        {
            return GreaterColor;
        }
        else if ( diff < 0 )
        {
            return LessColor;
        }
        else
        {
            return EqualColor;
        }
    }

    // レア度の星を設定する
    private void SetRarityStar( int curLv, int maxLv, int element )
    {
        // Enables the first maxLv stars and fills those below curLv. For example, curLv 2 and
        // maxLv 4 gives stars 0 and 1 filled, 2 and 3 empty, and leaves later stars untouched.
        // Stars must hold at least maxLv sprites.
        for ( int i = 0; i < maxLv; i++ )
        {
            UISprite sprite = Stars[ i ];
            sprite.enabled = true;
            if ( i < curLv )
            {
                UIUtil.SetRarityStar( ref sprite, element, true );
            }
            else
            {
                UIUtil.SetRarityStar( ref sprite, element, false );
            }
        }
    }

    // ボタン表示の設定
    private void SetupButton( int nekoId )
    {
        MainCharacter mainChar = SingletonBase<Data.UserData>.Instance.GetMainCharacter( nekoId );

        // Only the Battle and Castellan states switch the buttons; any other state leaves both as
        // they were.
        if ( mainChar.SetUp == Data.SetUpType.Battle )
        {
            // 出撃済みなので「出撃する」ボタン
            ShutsujinButton.gameObject.SetActive( true );
            JoushuButton.gameObject.SetActive( false );
        }
        else if ( mainChar.SetUp == Data.SetUpType.Castellan )
        {
            // 城主なので「城主にする」ボタン
            ShutsujinButton.gameObject.SetActive( false );
            JoushuButton.gameObject.SetActive( true );
        }
    }

    // 「選択する」ボタン
    public void OnTouchSelectButton()
    {
        // The button handlers invoke their callbacks directly, so a null callback throws.
        Param.CallbackSelectButton();
    }

    // 「城主にする」ボタン
    public void OnTouchLordButton()
    {
        Param.CallbackJousyuButton();
    }

    // 「比較に戻る」ボタン
    public void OnTouchCloseButton()
    {
        Param.CallbackCloseButton();
    }
}
