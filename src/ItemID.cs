/// <summary>
/// アイテムカテゴリID
/// </summary>
public class ItemCategoriesID
{
    public const int ID_POINT_ITEM = 1;		    // ポイントアイテム
    public const int ID_CHARACTER = 2;		    // どうぶつ
    public const int ID_PET = 3;		        // ペット
    public const int ID_ACCESSORY = 4;		    // アクセサリー
    public const int ID_TITLE = 5;		        // 称号
    public const int ID_CHEAT_ITEM = 6;		    // 道具
    public const int ID_SUMMON_MATERIAL = 7;    // 召喚素材
    public const int ID_EVOLUTION_MATERIAL = 8; // 進化素材
    public const int ID_SUMMONS_RECIPE = 9;     // 特殊合成
    /// <summary>
    /// 999 lies well outside the 1 to 9 range used by the ordinary categories.
    /// </summary>
    public const int ID_BILLING_ITEM = 999;     // 課金アイタ
}

/// <summary>
/// アイテムID
/// </summary>
public class ItemID
{
    public const int ID_FREE_JEWEL = 1;             // 無料ジェム
    public const int ID_MONEY = 3;                  // ゼニー
    public const int ID_HEART = 4;                  // ハート
    public const int ID_SOUL = 5;                   // 魂
    /// <summary>
    /// Paid jewels have two ids; only ID_JEWEL_A is restored from the backup.
    /// </summary>
    public const int ID_JEWEL_I = 101;              // 有料ジェムI
    public const int ID_JEWEL_A = 102;              // 有料ジェムA

    /// <summary>
    /// These ids are filled from CheatItem in createItemList; ID_CAT_EXP_X3 is 30, apart from the 6
    /// to 11 run.
    /// </summary>
    public const int ID_START_DASH = 6;	            //  ダッシュ
    public const int ID_EXP_X2 = 7;                 //  二倍経験値
    public const int ID_START_SHIELD = 8;	        //　カンオケ
    public const int ID_ITEM_EX = 9;                //  アイテム効果2倍
    public const int ID_HP_UP = 10;                 //  ハートサプリ
    public const int ID_BATON = 11;                 //  たすきバトン
    public const int ID_CAT_EXP_X3 = 30;            //  どうぶつ三倍経験値

    public const int ID_SUMMONS_PARTS = 18;         // 召喚石の部品
    public const int ID_SUMMONING_STONE = 19;       // 召喚石
    public const int ID_SUMMONING_SPHERE_FIRE = 20; // 魔法球　炎
    public const int ID_SUMMONING_SPHERE_WATER = 21;// 魔法球　水
    public const int ID_SUMMONING_SPHERE_THUNDER = 22;// 魔法球　光
    public const int ID_SUMMONING_SPHERE_WOOD = 23; // 魔法球　木
    public const int ID_SUMMONING_JEWEL_FIRE = 24;  // 召喚ジュエル　炎
    public const int ID_SUMMONING_JEWEL_WATER = 25; // 召喚ジュエル　水
    public const int ID_SUMMONING_JEWEL_THUNDER = 26; // 召喚ジュエル　光
    public const int ID_SUMMONING_JEWEL_WOOD = 27;  // 召喚ジュエル　木
    public const int ID_SUMMONING_GOD_JEWEL = 28;   // 女神の宝石（ゴッドジュエル）
    /// <summary>
    /// Ids 12 to 17 sit below the summoning ids 18 to 28 even though they are listed after them.
    /// </summary>
    public const int ID_N_SUMMONS_RECIPE = 12;      // ノーマル特殊合成
    public const int ID_H_SUMMONS_RECIPE = 13;      // ハード召喚合成
    public const int ID_TOUGRASHI = 14;             // トウガラシ

    public const int ID_KATUOBUSHI = 15;            // カツオブシ
    public const int ID_ONIGIRI = 16;               // ネコおにぎり
    public const int ID_OSAKE = 17;                 // おさけ
}
