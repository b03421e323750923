/// <summary>
/// サウンドのIDを管理するクラス
/// </summary>
public class SoundID
{
    // =============== BGMのID ===============
    public const int ID_BGM_STANDBY = 1;        // 待機画面のBGM
    public const int ID_BGM_RUNGAME = 2;        // 走るBGM
    public const int ID_BGM_FEVER = 3;          // フィーバーモード
    public const int ID_BGM_ATTACK = 4;         // 戦闘BGM
    public const int ID_BGM_MINIGAME = 5;       // ミニゲーム

    // =============== SEのID ===============
    public const int ID_SE_GET_ZENY = 101;		//　ゼニー取得
    public const int ID_SE_GET_ITEM = 102;      // アイテム取得
    public const int ID_SE_BREAK_ENEMY = 103;   // 敵を倒す
    public const int ID_SE_BREAK_BARRIER = 104; // バリアを壊す
    public const int ID_SE_DAMAGE = 105;		// ダメージ
    public const int ID_SE_ITEM_SPEED = 106;	// 加速アイテム
    public const int ID_SE_ITEM_GIANT = 107;    // 巨大化アイテム
    public const int ID_SE_ITEM_MAGNET = 108;	// 磁石アイテム
    public const int ID_SE_JUMP = 109;          // ジャンプ
    public const int ID_SE_PET_SKILL = 110;		// ペットのスキル
    public const int ID_SE_SETON_SKILL = 111;	// 折れ曲がるセトンのスキル
    public const int ID_SE_TRANSFORM = 112;		// 赤いフライングモード
    public const int ID_SE_FIRE = 113;			// 炎弾
    public const int ID_SE_THUNDER = 114;		// 雷弾
    public const int ID_SE_WOOD = 115;			// 木の葉
    public const int ID_SE_WATER = 116;			// 水弾
    public const int ID_SE_BOMBARD = 117;		// 爆撃
    public const int ID_SE_EXCHANGE_FEVER = 118;// フィーバー戦闘モード変更
    public const int ID_SE_HEAL = 119;          // 回復（はちみつ）
    public const int ID_SE_RESURRECTION = 120;	// 復活ネコの復活
    public const int ID_SE_DAMAGEVOID = 121;	// ゲーム終了地点のダメージ
    public const int ID_SE_POWERUP = 122;		// 攻撃力アップアイテム
    public const int ID_SE_ITEM_SIELD = 123;	// シールドアイテム
    public const int ID_SE_FIREWORKS = 124;		// 花火
    public const int ID_SE_HORAGAI = 125;		// ほら貝
    public const int ID_SE_JUMP2 = 126;         // 2段ジャンプ
    public const int ID_SE_SPECIAL_ATTACK = 127;// 特殊攻撃
    public const int ID_SE_GAMEOVER_VOICE = 128;// にゃんぱすーのゲームオーバーボイス
    public const int ID_SE_CATVOICE_JUMP = 129; // にゃんこボイス（はねる）

    // =============== UIのSE ===============
    public const int ID_SE_DECISION = 201;		// 決定
    public const int ID_SE_SELECT = 202;		// 選んだ
    public const int ID_SE_CANCEL = 203;		// キャンセル
    public const int ID_SE_POPUP = 204;			// ポップアップ
    public const int ID_SE_CONGRATULATION = 205;// ゴホウビ
    public const int ID_SE_COUNTUP = 208;		// カウントアップ

    public const int ID_SE_REWARD_ROLL = 209;	// ガラポン
    public const int ID_SE_REWARD_BREAK = 210;	// 球が割れる
    public const int ID_SE_REWARD_GET = 211;	// 獲得
    public const int ID_SE_REWARD_OPEN = 212;	// 空くじ

    public const int ID_SE_CATVOICE1 = 213;		// ねこの声
    public const int ID_SE_CATVOICE2 = 214;		// ねこの声
    public const int ID_SE_CATVOICE3 = 215;		// ねこの声
    public const int ID_SE_COUNT_FINISH = 216;	// カウント終わり
    public const int ID_SE_CATVOICE_GO = 217;	// Go!!
    public const int ID_SE_JINGLE = 301;		// ジングル

    public const int ID_SE_RANKUP = 302;        // ネコのランクアップ
    public const int ID_SE_ATTACK_FINISHED = 303;// にゃんぱすーを倒した!!
    public const int ID_SE_FORGE_SUCCESS = 304; // 鍛冶成功
    public const int ID_SE_FORGE_FAILED = 305;	// 鍛冶失敗
    public const int ID_SE_GACHA_COMPO = 306;   // 進化のSE
    public const int ID_SE_GACHA_SUCCESS = 307; // 進化：成功
    public const int ID_SE_GACHA_FAILED = 308;	// 進化：失敗

    /// <summary>
    /// 206 and 207 belong to the UI block's numbering even though they are battle sounds.
    /// </summary>
    public const int ID_SE_ATTACK02 = 206;      // にゃんぱすー戦のぴょにゃ
    public const int ID_SE_KOUGEKIDAMA = 207;   // 光弾

    public const int ID_SE_MOVE_L = 810;        // モンスター移動（大）
    public const int ID_SE_MOVE_M = 811;        // モンスター移動（中）
    public const int ID_SE_MOVE_S = 812;        // モンスター移動（小）
    public const int ID_SE_CHARGE_L = 813;      // モンスターチャージ（大）
    public const int ID_SE_CHARGE_M = 814;      // モンスターチャージ（中）
    public const int ID_SE_CHARGE_S = 815;      // モンスターチャージ（小）
    public const int ID_SE_DEATH_S = 820;       // 死亡（小）
    public const int ID_SE_DEATH_E = 821;       // 死亡（大）
    public const int ID_SE_ESCAPE = 822;        // 逃走
    public const int ID_SE_FAINT = 823;         // 気絶
    public const int ID_SE_FIRE_L = 830;        // 火属性攻撃（大）
    public const int ID_SE_FIRE_M = 831;        // 火属性攻撃（中）
    public const int ID_SE_FIRE_S = 832;        // 火属性攻撃（小）
    public const int ID_SE_WATER_L = 840;       // 水属性攻撃（大）
    public const int ID_SE_WATER_M = 841;       // 水属性攻撃（中）
    public const int ID_SE_WATER_S = 842;       // 水属性攻撃（小）
    public const int ID_SE_TSUNAMI = 843;       // 津波
    public const int ID_SE_THUNDER_L = 850;     // 雷属性攻撃（大）
    public const int ID_SE_THUNDER_M = 851;     // 雷属性攻撃（中）
    public const int ID_SE_THUNDER_S = 852;     // 雷属性攻撃（小）
    public const int ID_SE_TREE_L = 860;        // 森属性攻撃（大）
    public const int ID_SE_TREE_M = 861;        // 森属性攻撃（中）
    public const int ID_SE_TREE_S = 862;        // 森属性攻撃（小）
    /// <summary>
    /// 853 falls between the thunder and tree groups, so ids are not in order within each group.
    /// </summary>
    public const int ID_SE_TYPHOON = 853;       // 台風

    public const int ID_SE_BIWA1 = 871;     // 琵琶1
    public const int ID_SE_BIWA2 = 872;     // 琵琶2

    public const int ID_SE_GLARE = 873;     // 魔王戦の開始時に出る嘶き

    /// <summary>
    /// SEs of the run-game skills, on the SE ids of the same effect: a blocked or survived hit
    /// (ガッツ, ダメージ無効) and the attack boost of 潜在エネルギー.
    /// </summary>
    public enum SE
    {
        SkillGuts = ID_SE_DAMAGEVOID,   // 121
        SkillLatent = ID_SE_POWERUP,    // 122
    }
}
