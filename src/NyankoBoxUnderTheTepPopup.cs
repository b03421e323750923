/*
 * Shows one character's details in the forced-sortie popup. The param carries a MainCharacter and
 * two button callbacks. Setup first lights the rarity stars from the character's base data, then
 * fills the large, small and name icons, the element, the stats, the skill and a message built
 * from the name. The buttons only invoke their callbacks, so hiding the popup is left to whatever
 * the callers pass in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Icon;
using Network.Api.DataModel;
using Network.Api;

/// <summary>
/// 強制出陣ポップアップのパラメータ
/// </summary>
public class ForcedShutsujinPopupParam : PopupParamBase {
    /// <summary> NYANKOのデータ </summary>
    public Network.Api.DataModel.MainCharacter NyankoData { get; set; }

    /// <summary> 出陣ボタンのコールバック </summary>
    public Action CallbackShutsujinButton { get; set; }
    
    /// <summary> 閉じるボタンのコールバック </summary>
    public Action CallbackCloseButton { get; set; }

    /// <summary>
    /// Clearing sets the character and both callbacks to null, so a cleared param keeps nothing
    /// from earlier use.
    /// </summary>
    public override void Clear() {
        base.Clear();
        NyankoData = null;
        CallbackShutsujinButton = null;
        CallbackCloseButton = null;
    }
}

/// <summary>
/// 強制出陣ポップアップ
/// </summary>
public class ForcedShutsujinPopup : PopupBase {

    /// <summary>
    /// Indexed by star position, and it needs at least as many entries as the character's
    /// max_evolve.
    /// </summary>
    [SerializeField] private List<UISprite> rarityStars;

	/// <summary>
	/// NyankoBoxと同じ立ち絵表示部分を取り出して入れているプレハブの場所(L)
	/// </summary>
	[SerializeField] private GameObject nyankoIconL;

    /// <summary>
    /// NyankoBoxと同じ立ち絵表示部分を取り出して入れているプレハブの場所(S)
    /// </summary>
    [SerializeField]private GameObject nyankoIconS;


    /// <summary>
    /// NyankoBoxと同じ立ち絵表示部分を取り出して入れているプレハブの場所(NameLabel)
    /// </summary>
    [SerializeField]private GameObject nyankoNameLabel;
	/// <summary>
	/// ねこの属性
	/// </summary>
	[SerializeField] private UISprite nyankoZokusei;
	
	/// <summary>
	/// 特技のアイコン
	/// </summary>
	[SerializeField] private UISprite tokugiIcon;

	/// <summary>
	/// 能力値
	/// </summary>
	[SerializeField] private UILabel powerValueText;

	/// <summary>
	/// 攻撃力値
	/// </summary>
	[SerializeField] private UILabel attackValueText;
	
	/// <summary>
	/// 跳躍力値
	/// </summary>
	[SerializeField] private UILabel jumpValueText;
	
	/// <summary>
	/// 得点ボーナス値
	/// </summary>
	[SerializeField] private UILabel scoreValueText;
		
	/// <summary>
	/// 特技データ
	/// </summary>
	[SerializeField] private UILabel tokugiName;
	
	/// <summary>
	/// 特技効果
	/// </summary>
	[SerializeField] private UILabel tokugiDescription;

    /// <summary>
    /// ポップアップの説明文
    /// </summary>
    [SerializeField] private UILabel popupDescription;

    /// <summary>
    /// パラメーター
    /// </summary>
    private ForcedShutsujinPopupParam Param;

    /// <summary>
    ///  スタート関数
    /// </summary>
    protected override void OnAwake()
    {
        // A missing reference only logs one error; execution goes on, and later use of that field
        // would fail.
        base.OnAwake();
        //必須なオブジェクトの確認
        if(rarityStars == null
            || nyankoIconL == null
            || nyankoIconS == null
            || nyankoNameLabel == null
            || nyankoZokusei == null
            || powerValueText == null
            || attackValueText == null
            || jumpValueText == null
            || scoreValueText == null
            || tokugiName == null
            || tokugiDescription == null
            || popupDescription == null
            )
        {
            Debug.LogError("There is not a necessary object.");
        }
    }

    /// <summary>
    /// 本体画像とデータをセットする
    /// </summary>
    /// <param name="param">パラメータ</param>
	public override void Setup(PopupParamBase param){
		// Param.NyankoData must be set, because the very next line reads its BaseData.
		Param = param as ForcedShutsujinPopupParam;

		// initial_evolve is the number of lit stars and max_evolve is the total number shown.
		SetRarityStar(Param.NyankoData.BaseData.initial_evolve, Param.NyankoData.BaseData.max_evolve, Param.NyankoData.BaseData.element);
		SetNyankoData(Param.NyankoData);
	}

    /// <summary>
    /// ねこちゃんのデータを元に、App固有の画像を取って表示する
    /// </summary>
    /// <param name="nyanko">表示するねこちゃんデータ</param>
    private void SetNyankoData(MainCharacter nyanko){
		//ねこ画像(L)
		Icon.Icon img_L = nyankoIconL.GetComponent<Icon.Icon>();
		// All three icons share this fixed depth.
		int curDepth = 10;
		img_L.Initialize(Icon.Category.Character, nyanko.SeriesId, Size.L, curDepth);

        //ねこ画像(S)
        Icon.Icon img_S = nyankoIconS.GetComponent<Icon.Icon>();
        img_S.Initialize(Icon.Category.Character, nyanko.SeriesId, Size.S, curDepth);

		//ねこ名
		Icon.Icon img_Name = nyankoNameLabel.GetComponent<Icon.Icon>();
		// The name label uses the Label size and also receives main_character_id.
		img_Name.Initialize(Icon.Category.Character, nyanko.SeriesId, Size.Label, curDepth, nyanko.main_character_id);

        //特技アイコン
		//特技アイコンも種類が少ないためApp固有の処理として入れてしまう
		if(!string.IsNullOrEmpty(getSkillIconName((SkillManager.CheckType)nyanko.SkillData.SkillData.type))) {
			// An empty name from getSkillIconName hides the skill icon.
			tokugiIcon.spriteName = getSkillIconName((SkillManager.CheckType)nyanko.SkillData.SkillData.type);
			tokugiIcon.enabled = true;
		} else {
			tokugiIcon.enabled = false;
		}
		
		//属性
        UIUtil.SetElement(ref nyankoZokusei, nyanko.BaseData.element);
						
		//能力値
		powerValueText.text = nyanko.LvData.hp.ToString();
		// The labels show the LvData values, with hp displayed in the power label.
		attackValueText.text = nyanko.LvData.attack.ToString();
		jumpValueText.text = nyanko.LvData.jump.ToString();
		scoreValueText.text = nyanko.LvData.score_bonus.ToString();
		
		//特技名前
		tokugiName.text = nyanko.SkillData.SkillData.name;
		
		//特技効果
		tokugiDescription.text = DataUtil.GetSkillDescription(nyanko.SkillData.skill_id, nyanko.SkillData.skill_level);
		
        //ポップアップに表示するメッセージ
        //タイトルと各メッセージは一つにまとめる
        popupDescription.text = string.Format("新しく手に入れたキャラクター\n「{0}」で\nさっそくランに出かけよう！", nyanko.BaseData.name);
	}
    

	/// <summary>
	/// ねこ画像の下に表示させる外部ファイル内のイメージの名前を返す処理
	/// </summary>
	private string getSkillIconName(SkillManager.CheckType type){
		// Types 1 to 5 map to two-digit names, so type 3 gives "skill_icon_03". Type 0, negative
		// types and types of 6 or more return an empty string.
		string iconName = string.Empty;
		
		//1～5の特技のみアイコンを表示する
		if((int)type > 0 && (int)type < 6){
			//各スキルごとでD2（2文字）で文字列を作成し
			iconName = "skill_icon_" + string.Format("{0:D2}", (int)type);
		}
		
		return iconName;
	}
	
	/// <summary>
	/// レアリティセットメソッド
	/// </summary>
    /// <param name="curLv">現在のレアリティ</param>
    /// <param name="maxLv">レアリティの最大値</param>
    private void SetRarityStar( int curLv, int maxLv, int element )
    {
        // The loop enables the first maxLv stars and lights the first curLv of them, with element
        // passed through for styling. For example, curLv 2 and maxLv 4 light stars 0 and 1 and
        // leave stars 2 and 3 unlit. Stars at index maxLv and above are not touched.
        for ( int inc = 0; inc < maxLv; ++inc )
        {
            UISprite sprite = rarityStars[inc];
            sprite.enabled = true;
            if ( inc < curLv )
            {
                UIUtil.SetRarityStar( ref sprite, element, true );
            }
            else
            {
                UIUtil.SetRarityStar( ref sprite, element, false );
            }
        }
	}

    /// <summary>
    /// 出陣ボタンのイベント
    /// </summary>
    public void OnTouchShutsujinBtn()
    {
        // Only runs the optional callback; the popup is not hidden here.
        if(Param.CallbackShutsujinButton != null)
        {
            Param.CallbackShutsujinButton();
        }
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    public void OnTouchCloseBtn()
    {
        // Like the sortie button, this only invokes the optional close callback.
        if(Param.CallbackCloseButton != null)
        {
            Param.CallbackCloseButton();
        }
    }
}
