/*
 * Holds app-wide constants and enums: identifiers, screen size, panel depth, ranking and
 * castle-attack limits, resource path patterns, element and rarity types, sorting layers, and
 * tutorial IDs, progress bits and page numbers. Every member is a constant, a static field, a
 * static property or a nested enum, so callers reach them through the type name rather than an
 * instance.
 */
using System;
using System.Runtime.CompilerServices;

public class NKBDefine
{
    /// <summary>
    /// Empty; instances carry no state.
    /// </summary>
    public NKBDefine()
    {
        
    }

    public const string VERSION = "1.1.0";
    public const string APP_VERSION = "a.1.1.0";
    public const string APP_ID = "com.example.android_10001";

    /// <summary>
    /// Each read builds a new Uri from the literal and returns its AbsoluteUri form.
    /// </summary>
    public static string STORE_URL 
    {
        get
        {
            string storeUrl = "https://play.google.com/store/apps/details?id=com.example.android_10001&hl=ja";
            System.Uri url = new System.Uri(storeUrl);
            return url.AbsoluteUri;
        } 
    }

    public const string REVIEW_URL = "https://play.google.com/store/apps/details?id=com.example.android_10001&amp;hl=ja";

    public const string BUNDLE_IDENTIFIER = "com.example.android_10001";

    public const int WIDTH = 480;
    public const int HEIGHT = 854;

    /** エフェクト用パネルの深度 */
    public const int EffectPanelDepth = 900;

    /// <summary>
    /// Matches the four entries of CASTLE_ATTACK_GRADE_NAMES.
    /// </summary>
    public const int CASTLE_ATTACK_NUM = 4;

    /// <summary>
    /// Grades run from 1 to 5 inclusive.
    /// </summary>
    public const int RANKING_GRADE_HIGHEST = 1;
    public const int RANKING_GRADE_LOWEST = 5;

    public const int SCROLL_EFFECTIVE_LIMIT_MAX = 365;
    public const string SCROLL_EFFECTIVE_LIMIT_OVER = "-";

    public static readonly string[] CASTLE_ATTACK_GRADE_NAMES = new string[] { "【初級】", "【中級】", "【上級】", "【超級】" };

    public const string BGM_BASE_PATH = "Sounds/BGM/";

    /// <summary>
    /// Format pattern; an event ID of 7 yields EventPrefabs/event_0007.
    /// </summary>
    public const string EVENT_PREFAB_PATH = "EventPrefabs/event_{0:D4}";

    public static readonly string EVENTBOSS_ATTACK_NAME = "限定ボスバトル";


    /**
	 * 属性
	 */
    [FlagsAttribute()]
    public enum ElementType
    {
        /// <summary>
        /// Each element holds one bit, so elements combine: Fire | Water is 3, and None is 0.
        /// </summary>
        None = 0,
        Fire = 1 << 0,
        Water = 1 << 1,
        Thunder = 1 << 2,
        Tree = 1 << 3
    }

    public enum RarityType
    {
        Common,
        UnCommon,
        Rare,
        SuperRare,
        /// <summary>
        /// Num is 4, the count of the rarities declared before it.
        /// </summary>
        Num
    }

    /** 描画順管理用のSortingLayerの定義 */
    public enum SortingLayer
    {
        /// <summary>
        /// Declaration order gives Default the value 0 through System the value 4.
        /// </summary>
        Default,
        Popup,
        Effect,
        Fader,
        System,
    }

    /// <summary>
    /// ステータス表示のスクロールのスクロール上限値
    /// </summary>
    public const int ExStatusScrollMaxValue = 100;

    /** 通常出撃のチュートリアルID */
    public enum RungameGuidWithTutorialProgres
    {
        /// <summary>ダッシュ</summary>
        LINER = 0,

        /// <summary>ジャンプ</summary>
        JUMP = 1,

        /// <summary>コンボ</summary>
        COMBO = 2,

        /// <summary>砲撃</summary>
        ATTACK = 3,

        /// <summary>迎撃</summary>
        ENEMY_LINE = 4,
        /// <summary>ラッシュ</summary>
        FEVER = 5,
        /// <summary>ブロック説明</summary>
        SPECIAL = 10
    }

    /** チュートリアルフラグ */
    // フラグ
    // 01:LINER(ブラウザミニゲームでのチュートリアルに到達した）
    // 02:JUMP（ブラウザミニゲームでのチュートリアルで、2個目のブロック出現時のチュートリアルに到達した）
    // 04:COMBO（ブラウザミニゲームでのチュートリアルで、リストの上の4個のブロックを出し切るチュートリアルに到達した）
    // 08:ATTACK（ブラウザミニゲームでのチュートリアルで、砲撃チュートリアルに到達した）
    // 10:SPECIAL（ブラウザミニゲームでのチュートリアルで、SPブロックの説明チュートリアルに到達した）
    // 20:ENEMY_LINE（ブラウザミニゲームでのチュートリアルで、迎撃ゲージ説明チュートリアルに到達した）
    // 40:FEVER（ブラウザミニゲームでのチュートリアルで、ラッシュゲージ説明チュートリアルに到達した）
    // 80:GAME_MAIN（ギルドを通してお城に戻る、あるいは、トップページの各種ボタンからトップページに戻る際のチュートリアルに到達した）
    // 100:ORGANIZE（編成画面でのチュートリアルに到達した）
    // 200:ACHIEVEMENT（就任の儀の誓約チュートリアルに到達した）
    // 400:SUMMON（召喚パスポート紹介チュートリアルに到達した）
    // 800:SHOP（マネーの購入チュートリアルに到達した）
    /// <summary> TutorialのPageタグのPageIndexを利用しています </summary>
    public enum TutorialProgres
    {
        /// <summary>ダッシュ</summary>
        LINER = 1,
        /// <summary>ジャンプ</summary>
        JUMP = 2,
        /// <summary>コンボ</summary>
        COMBO = 4,
        /// <summary>砲撃</summary>
        ATTACK = 8,
        /// <summary>ブロック説明</summary>
        SPECIAL = 16,
        /// <summary>迎撃</summary>
        ENEMY_LINE = 32,
        /// <summary>ラッシュ</summary>
        FEVER = 64,
        /// <summary>メインゲーム</summary>
        GAME_MAIN = 128,
        /// <summary>編成メニュー</summary>
        ORGANIZE = 256,
        /// <summary>貢物</summary>
        ACHIEVEMENT = 512,
        /// <summary>召喚メニュー</summary>
        SUMMON = 1024,
        /// <summary>ショップ</summary>
        SHOP = 2048,

        /// <summary>
        /// Sum of all twelve progress bits, 1 + 2 + … + 2048 = 4095, so a progress value equal to
        /// it has every basic tutorial step set. The step order here differs from TutorialPageNo,
        /// where ENEMY_LINE is 5 and SPECIAL is 7.
        /// </summary>
        BASIC_TUTORIAL_END = 4095
    }
    /// <summary> TutorialPanelに登録しているPageのパスのIDと合致させています </summary>
    public enum TutorialPageNo
    {
        /// <summary>ダッシュ</summary>
        LINER = 1,
        /// <summary>ジャンプ</summary>
        JUMP = 2,
        /// <summary>コンボ</summary>
        COMBO = 3,
        /// <summary>砲撃</summary>
        ATTACK = 4,
        /// <summary>迎撃</summary>
        ENEMY_LINE = 5,
        /// <summary>ラッシュ</summary>
        FEVER = 6,
        /// <summary>ブロック説明</summary>
        SPECIAL = 7,
        /// <summary>メインゲーム</summary>
        GAME_MAIN = 8,
        /// <summary>編成メニュー</summary>
        ORGANIZE = 9,
        /// <summary>貢物</summary>
        ACHIEVEMENT = 10,
        /// <summary>召喚メニュー</summary>
        SUMMON = 11,
        /// <summary>ショップ</summary>
        SHOP = 12,
    }
}
