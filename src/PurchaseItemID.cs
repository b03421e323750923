/// <summary>
/// 課金アイテムID
/// </summary>
public class PurchaseItemID
{
    //  ハートID
    public const int ID_HEART5 = 1001;
    /// <summary>
    /// The leading digit groups the ids by kind: 1xxx hearts, 2xxx zeny, 3xxx magatama, 4xxx sets,
    /// 5xxx tickets and materials, 9xxx direct purchases. Ids are not in pack-size order, because
    /// the 7-heart pack is 1006 while the 5-heart pack is 1001, so a pack's size can't be derived
    /// from its id.
    /// </summary>
    public const int ID_HEART7 = 1006;
    public const int ID_HEART20 = 1002;
    public const int ID_HEART55 = 1003;
    public const int ID_HEART112 = 1004;
    public const int ID_HEART280 = 1005;

    //  ゼニーID
    public const int ID_ZENY5000 = 2001;
    public const int ID_ZENY27500 = 2002;
    public const int ID_ZENY60000 = 2003;
    public const int ID_ZENY190000 = 2004;
    public const int ID_ZENY390000 = 2005;

    // 魔玉1以降
    public const int ID_MAGADAMA_FIRST_UP = 3101;
    /// <summary>
    /// Each id in this series is the matching id of the series below plus 100, for example 3001 →
    /// 3101.
    /// </summary>
    public const int ID_MAGADAMA_SECOND_UP = 3102;
    public const int ID_MAGADAMA_THIRD_UP = 3103;
    public const int ID_MAGADAMA_FOURTH_UP = 3104;
    public const int ID_MAGADAMA_FIFTH_UP = 3105;
    /// <summary>
    /// The sixth step is 3107, not 3106, so the series can't be walked by adding one.
    /// </summary>
    public const int ID_MAGADAMA_SIXTH_UP = 3107;

    // 魔玉1以下
    public const int ID_MAGADAMA_FIRST = 3001;
    public const int ID_MAGADAMA_SECOND = 3002;
    public const int ID_MAGADAMA_THIRD = 3003;
    public const int ID_MAGADAMA_FOURTH = 3004;
    public const int ID_MAGADAMA_FIFTH = 3005;
    /// <summary>
    /// As in the series above, the sixth id jumps from 3005 to 3007.
    /// </summary>
    public const int ID_MAGADAMA_SIXTH = 3007;

    //  おすすめアイテムセット
    public const int ID_SPECIALROOKIEITEM = 4001;           // 初めてのルーキー
    public const int ID_SPECIALROOKIEMATERIAL = 4002;       // 初めてのルーキー素材

    //　絆召喚チケット
    public const int ID_SPECIALNORMAL1 = 5001;              // 絆ノーマル召喚11連結縁チケット
    public const int ID_SPECIALNORMAL10 = 5002;             // 絆ノーマル召喚10連結縁チケット
    public const int ID_SPECIALHIGHCLASS1 = 5003;           // 絆ハイクラス召喚10連結縁チケット
    public const int ID_SPECIALHIGHCLASS5 = 5004;           // 絆ハイクラス召喚5連結縁チケット
    public const int ID_SPECIALHIGHCLASS10 = 5005;          // 絆ハイクラス召喚11連結縁チケット

    //  ノーマル召喚Pt
    public const int ID_SPECIALMATERIALSET1 = 5006;         // ノーマル召喚Ptセット1
    public const int ID_SPECIALMATERIALSET2 = 5007;         // ノーマル召喚Ptセット2

    //  ハイクラス召喚Pt
    public const int ID_SPECIALHIGHCLASSMATERIALSET1 = 5008;// ハイクラス召喚Ptセット1
    public const int ID_SPECIALHIGHCLASSMATERIALSET2 = 5009;// ハイクラス召喚Ptセット2

    //  希少素材
    public const int ID_SPECIALMATERIALID16 = 5010;         // 伝説の女神の宝石
    /// <summary>
    /// The numeric suffix in these names does not match the id order: ID16 is 5010 and ID14 is
    /// 5012.
    /// </summary>
    public const int ID_SPECIALMATERIALID17 = 5011;         // 光の魔法球セット
    public const int ID_SPECIALMATERIALID14 = 5012;         // 合成100%の種
    public const int ID_SPECIALMATERIALID15 = 5013;         // 我慢の証

    //  ダイレクト
    public const int ID_DIRECTHEARTRECOVER = 9001;          // ハート最大回復
    public const int ID_DIRECTRESURRECTION = 9002;          // デジカ復活
    public const int ID_DIRECTKAGOMOVE = 9003;              // デジかごアイテム移動
    public const int ID_DIRECTINSTANTSUMMON_N1 = 9004;      // ノーマル即時召喚
    /// <summary>
    /// The suffixed entries have no comment of their own. Each sits right after the single-summon
    /// id of the same kind, in the 9004–9008 range.
    /// </summary>
    public const int ID_DIRECTINSTANTSUMMON_N11 = 9005;
    public const int ID_DIRECTINSTANTSUMMON_H1 = 9006;      // ハード即時召喚
    public const int ID_DIRECTINSTANTSUMMON_H11 = 9007;
    public const int ID_DIRECTINSTANTSUMMON_H10 = 9008;
}
