using UnityEngine;
using Data;


/// <summary>
/// Shared tuning constants, resource paths and asset names for the run game.
/// </summary>
public class RunGameDefine {
	//	-----------------------------------------------------------------------	//
	//	パス																	//
	//	-----------------------------------------------------------------------	//
	// リソースパス
	/// <summary> キャラデータ </summary>
	public const string NYANKO_3DDATA_PATH = "GamePrefabs/CharaData/";

	/// <summary> キャラデータ </summary>
	public const string TORI_3DDATA_PATH = "GamePrefabs/PetData/";

	/// <summary> マップの3Dデータパス </summary>
	public const string MAP_3DDATA_PATH = "GamePrefabs/FieldMapData/";
	/// <summary> 道の3Dデータbundle作る用フォーマット引数idは2桁にしておく</summary>
	public const string MAP_3DDATA_BUNDLE_FORMAT = MAP_3DDATA_PATH + "map_{0:D2}/";

	/// <summary> ボスの3Dデータパス </summary>
	public const string BOSS_3DDATA_PATH = "GamePrefabs/BossData/";

	/// <summary> ボス3Dデータ bundle作った時の名前やパスを作るための文字列</summary>
	public const string BOSS_3DDATA_BUNDLE_FORMAT = BOSS_3DDATA_PATH + "{0}/{0}";

	/// <summary>  ボスごとのあたり判定の矩形情報 </summary>
	public const string BOSS_ADJUSTMENT_DATA_PATH = "GamePrefabs/BossAdjustment/";

	/// <summary> アイテムパスパス </summary>
	public const string ITEM_PREFAB_PATH = "GamePrefabs/Items/";	// アイテムパスパス

	/// <summary> マップアイテムパスパス </summary>
	public const string MAP_ITEM_PREFAB_PATH = "GamePrefabs/MapItems/mapItem_{0}/";	// マップアイテムパスパス

	/// <summary> エフェクトパス </summary>
	public const string EFFECT_PREFAB_PATH = "GamePrefabs/Effects/";	// エフェクトパスパス

	/// <summary> SEパス </summary>
	public const string SE_PATH = "Sounds/SE/";

	/// <summary> ステージパス </summary>
	public const string STAGE_PREFAB_PATH = "GamePrefabs/Stages/";	// ステージパス
	/// <summary>
	/// These shadow bundle paths sit under the stage prefab path, e.g.
	/// "GamePrefabs/Stages/Shadow/Shadow".
	/// </summary>
	public const string SHADOW_BUNDLE_PATH = STAGE_PREFAB_PATH + "Shadow/Shadow";
	public const string CHARASHADOW_BUNDLE_PATH = STAGE_PREFAB_PATH + "Shadow/CharacterShadow";
	/// <summary>
	/// Loaded with Resources.Load by RunGameScene.unpause to show the resume countdown.
	/// </summary>
	public const string COUNTDOWN = STAGE_PREFAB_PATH + "countdown";

	/// <summary> データパス </summary>
	public const string DATA_PATH = "Datas/";

	/// <summary> マスターデーターパス </summary>
	public const string MASTER_PATH = "Datas/master/";

	/// <summary> 各ステージ内容パス </summary>
	public const string STAGE_PATH = "Datas/area/";

	/// <summary> UIパス </summary>
	public const string UI_GAME_PREFAB_PATH = "GamePrefabs/UIs/";	// UIパス

	/// <summary> UIパス </summary>
	public const string UI_PREFAB_PATH = "UIs/";	// UIパス

	/// <summary> 広告画像格納パス </summary>
	public const string BANNER_PATH =  UI_PREFAB_PATH + "Banners";

	//	-----------------------------------------------------------------------	//
	//	外部から参照する用で用意しておくもの									//
	//	-----------------------------------------------------------------------	//
	/// <summary> ジャンプ力 デフォルト値 </summary>
	public const float JUMP_DEF_METER = 8;

	/// <summary> ２段ジャンプ力 デフォルト値 </summary>
	public const float DOUBLE_JUMP_DEF_METER = 9.6f;

	/// <summary> ジャンプ距離 デフォルト値 </summary>
	public const float JUMP_DEF_HEIGHT =  3.7f;

	//	-----------------------------------------------------------------------	//
	//	アセットおよびオブジェクト名											//
	//	-----------------------------------------------------------------------	//
	/// <summary> キャラクターASSET名 </summary>
	public const string NYANKO_ASSET_NAME = "player";	// キャラクターASSET名
	public static string GetNyankoAssetName( NyankoDamaBaseData data ) {
		return "chara_" + data.series_id;
	}

	/// <summary>  ユーティリティーASSET名 </summary>
	public const string TORI_ASSET_NAME = "supporter";	// ユーティリティーASSET名
	public static string GetToriGunshiAssetName( ToriGunshiBaseData data ) {
		return "pet_" + data.id;
	}

	/// <summary> ボールASSET名 </summary>
	public const string BOSSBALL_ASSET_NAME =  "BossBall";	// ボスのボールASSET名

	/// <summary> ボスの基地アイコンアセット名 </summary>
	public const string BOSSBASE_ICON_ASSET_NAME =  "boss_base_icon";	// ボスの基地アイコンアセット名
	/// <summary> ラベルアセット名 </summary>
	public const string BOSS_START_LABEL_ASSET_NAME =  "BossStartLabel";	// ラベルアセット名
	/// <summary> ラベルアセット名 </summary>
	public const string BOSS_END_LABEL_ASSET_NAME =  "BossEndLabel";	// ラベルアセット名

	/// <summary> マップスタートアセット名 </summary>
	public const string MAP_START_ASSET_NAME =  "start";	// マップスタートアセット名
	/// <summary> マップエンドアセット名 </summary>
	public const string MAP_END_ASSET_NAME =  "end";	// マップエンドアセット名

	/// <summary> 天候素材アセット名 </summary>
	public const string WEATHER_MATERIAL_NAME = "RoadMaterialManager";	// 天候素材アセット名

	/// <summary> ThroughMark アセット名 </summary>
	public const string THROUGH_MARK_NAME = "ThroughMark";	// ThroughMark アセット名

	/// <summary> UIルートのヒエラルキーパス </summary>
	public const string HIERARCHY_UI_ROOT = "UI Root (2D)";
	/// <summary> UIカメラのヒエラルキーパス </summary>
	public const string HIERARCHY_UI_CAMERA = HIERARCHY_UI_ROOT + "/Camera";
	/// <summary> UI中央のヒエラルキーパス </summary>
	public const string HIERARCHY_UI_CENTER = HIERARCHY_UI_CAMERA + "/Center";
	/// <summary> UI下部のヒエラルキーパス </summary>
	public const string HIERARCHY_UI_BOTTOM = HIERARCHY_UI_CAMERA + "/Bottom";
	/// <summary> UI左下のヒエラルキーパス </summary>
	public const string HIERARCHY_UI_BOTTOM_LEFT = HIERARCHY_UI_CAMERA + "/BottomLeft";

	/// <summary> カメラを補正をするためにキャラ位置を数値を変更する</summary>
	public const float TREECAMERA_HEIGHT = -0.23f;

	/// <summary> カメラを補正をするためにキャラ位置を数値を変更する</summary>
	public const float TREECAMERA_UP = 0f;

	/// <summary> リーフ天候時のカメラのX軸角度 </summary>
	public const int LEAFCAMERA_ANGLE_X = 27;

	/// <summary> ゲーム中のデフォルト視野角 </summary>
	public const int DEFAULT_FIELD_OF_VIEW = 90;
	/// <summary> ゲーム中のダッシュ中視野角</summary>
	public const int DASH_FIELD_OF_VIEW = 110;

	/// <summary> ゲーム中のダッシュ速度</summary>
	public const int DASH_SPEED = 200;
	/// <summary> ゲーム中の特殊カメラ演出時速度</summary>
	public const int EVENT_SPEED = 120;
	/// <summary> ゲーム中の移動終了時速度</summary>
	public const int MOVE_END_SPEED = 100;
	/// <summary> ゲーム中の特殊攻撃時速度</summary>
	public const int SPECIAL_ATTACK_SPEED = 200;

	/// <summary> 地面のダメージ /1秒間に</summary>
	public const float RUN_DAMAGE_TO_ONE_SECOND = 0.3f;

	/// <summary> スキルの値にかかる倍率の最大値 </summary>
	public const int SKILL_VALUE_SCALE_MAX = 999;

	/// <summary> 特殊ゲージの最大値 </summary>
	public const int SPECIAL_GAUGE_MAX = 200;

	/// <summary> ルールに記載してある城の時間切れになるまでの時間 </summary>
	public const float RECOVER_CASTLERUN_TIME = 2*60f;

	/// <summary> ボスキラーの制限時間 </summary>
	public const float BOSS_TIMER_DEFAULT = 2*60f;

	/// <summary> ルールに記載してあるボスのタイマーが減少する時間</summary>
	public const float RECOVER_BOSSKILL_TIME = 30f;

	/// <summary> スタートダッシュの時間 </summary>
	public const decimal START_DASH_TIME = 12.5m;

	/// <summary> ボスボーナスの除算値 </summary>
	public const int BOSS_BONUS_DIVISION_VALUE = 60;

	/// <summary> コンボ成功でスピードアップ </summary>
	public const int COMBO_SUCCESS_SPEEDUP = 5;

	/// <summary> コンボ成功でダッシュ状態 </summary>
	public const int COMBO_SUCCESS_DASH = 10;

	/// <summary> コンボ成功で終了ボーナス加算 </summary>
	public const int COMBO_SUCCESS_BONUS = 5;

	/// <summary> コンボ成功のダッシュ状態のタイム </summary>
	public const float COMBO_SUCCESS_DASH_TIME = 1.0f;

	/// <summary> 落下死する高さ </summary>
	public const float FALL_DEATH_HEIGHT = -1;

	/// <summary> 移動を丸めた時に誤差で発生する再接続距離 </summary>
	public const float MOVE_ROUNDING_VAL = 0.02f;

	/// <summary> HPゲージの黄色に切り替わるパーセント </summary>
	public const float HP_GAUGE_YELLOW_PERCENT = 0.45f;
	/// <summary> HPゲージの赤色に切り替わる切り替わるパーセント </summary>
	public const float HP_GAUGE_ALERT_PERCENT = 0.25f;

	/// <summary> 通常演出の暗転速度 </summary>
	public const float ALERT_NORMAL_SPEED = 0.5f;
	/// <summary> ラスト演出の時間 </summary>
	public const float ALERT_LAST_TIME = 3.0f;
	/// <summary> ラスト演出の暗転速度 </summary>
	public const float ALERT_LAST_SPEED = 6.0f;
	/// <summary> ラスト演出の表示時間 </summary>
	public const float ALERT_LAST_VIEWTIME = 3.0f;

	///<summary> 得点が加算されていく、描画の加算する分量 </summary>
	public const int SCORE_EFFECT_STEP = 1000;

	///<summary> メートルが加算されていく、描画の加算する分量 </summary>
	public const int METER_EFFECT_STEP = 1000;

	/// <summary>
	/// Level boundary used elsewhere. The value is 10.
	/// </summary>
	public const int ROOKIE_LEVEL_BORDER = 10;

	/// <summary> 移動可能X軸上限値 </summary>
	public const float MOVE_AREA_TOP = 28.0f;
	/// <summary> 移動可能X軸下限値 </summary>
	public const float MOVE_AREA_BOTTOM = -100.0f;

	/// <summary> ライナー移動の移動幅 </summary>
	public const float LINERMOVE_WIDTH = 4.0f;
	/// <summary> フリック移動の移動幅 </summary>
	public const float FLICKMOVE_WIDTH = 2.5f;
	/// <summary> フリック移動の判定に使うX方向の距離</summary>
	public const int FLICK_JUDGE_DISTANCE_X = 10;
	/// <summary> フリック移動の判定に使うY方向の距離</summary>
	public const int FLICK_JUDGE_DISTANCE_Y = 35;
	/// <summary> フリック移動の判定に使うもの、スライドしたときの距離 </summary>
	public const float PRESS_JUMP_DISTANCE = 5f;

	/// <summary> ２段ジャンプ力のオフセット </summary>
	public const float SECOND_JUMP_ADD_HEIGHT = 1.5f;
	///<summary> 2段ジャンプで届く補正 </summary>
	public const float SECOND_JUMP_HOSEI = 3f;
	/// <summary> 2段ジャンプの入力受付を開始する割合 </summary>
	public const float SECOND_JUMP_INPUT_START_PER = 0.35f;
	/// <summary> 2段ジャンプの入力受付を終了する割合 </summary>
	public const float SECOND_JUMP_INPUT_END_PER = 2f;

	//	-----------------------------------------------------------------------
	public enum MapKind {
		/// <summary>
		/// Order matters: values convert to ints, and Random is a pseudo-entry rather than a real
		/// map.
		/// </summary>
		Forest		,	//	Forest
		Battlefield	,	//	Battlefield
		Mountain	,	//	Mountain
		Castle		,	//	Castle
		Random		,	//	Random
	}

	/// <summary>
	/// This has 11 entries ("_0" to "_9" plus "_out") and must match MAP_BONE_NUM.
	/// </summary>
	public static readonly string[] MAP_BONE_NAME = { "_0", "_1", "_2", "_3", "_4", "_5", "_6", "_7", "_8", "_9", "_out" };

	/// <summary> マップ上のボーンの数 </summary>
	public const int MAP_BONE_NUM = 11;

	//	-----------------------------------------------------------------------	//
	//	ゲームシステムで必要なもの												//
	//	-----------------------------------------------------------------------	//

	///<summary> セットボーナスの数 </summary>
	public const int SET_BOUNUS_NUM = 36;

	///<summary> フィーバーアイテムの数 </summary>
	public const int FEVER_ITEM_NUM = 4;

	///<summary> 道アイテムの数 </summary>
	public const int ROAD_ITEM_NUM = 8;

	///<summary> スピードグレードの最小値 </summary>
	public const int SPEED_GRADE_MIN = 1;

	///<summary> スピードグレードの最大値 </summary>
	public const int SPEED_GRADE_MAX = 10;

	///<summary> お金での復活の最大回数 </summary>
	public const int MONEY_RESURRECTION_MAX = 1;

	///<summary> フェードのデフォルト時間 </summary>
	public const float FADE_DEFAULT_TIME = 0.5f;

	///<summary> 拡張で回復するHP </summary>
	public const float RECOVER_EXTEND_HP = 15f;

	///<summary> 拡張で回復する時間 </summary>
	public const float RECOVER_EXTEND_TIME = 30f;

	///<summary> コンティニューに必要な宝石の数 </summary>
	public const int CONTINUE_JEWEL_NUM = 10;

	///<summary> 大砲の終了ボーナス </summary>
	public const int CANNON_END_BONUS = 2;

	///<summary> 拡張アイテムのリカバー時間 </summary>
	public const decimal EXTEND_ITEM_TIME = 1.5m;

	///<summary> マップのアイテムの行数 </summary>
	public const int MAP_ITEM_ROW_NUM = 4;

	///<summary> マップのアイテムの最大数 </summary>
	public const int MAP_ITEM_NUM = 44;

	///<summary> マップのアイテムの列数 </summary>
	public const int MAP_ITEM_COLUMN_NUM = 17;

	///<summary> マップのパターンの種類数 </summary>
	public const int MAP_PATTERN_NUM = 3;

	///<summary> マップを制作するタイミング </summary>
	public const int MAP_LOAD_COUNT = 30;

	///<summary> ランダムに出すフィーバーまたはダッシュアイテムID </summary>
	public const int RUNDAM_FEVER_ITEM_ID = 100;

	/// <summary> ランダムに出す道アイテムID </summary>
	public const int RUNDAM_ROAD_ITEM_ID = 110;

	///<summary> 大砲アイテムID </summary>
	public const int ITEM_ID_CANNON = 123;

	///<summary> ランダムに出す天気で晴れになるパーセンテージ </summary>
	public const int FINE_WEATHER_PERCENT = 50;

	///<summary> ボスマップ </summary>
	public const MapKind BOSS_MAP_ID = MapKind.Castle;

	/// <summary> 影アセットのインデックス </summary>
	public enum ShadowAssetIndex {
		/// <summary>
		/// Length is only the count of the entries above, so new kinds go before it.
		/// </summary>
		Character,
		Item,
		Length
	};
}
