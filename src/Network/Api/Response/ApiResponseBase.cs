using System.Collections.Generic;

namespace Network.Api.Response
{
    /// <summary>
    /// API共通レスポンス.
    /// </summary>
    public class ApiResponseBase
    {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public ApiResponseBase() { }

        /// <summary>
        /// Copies only the common header fields. prev must be non-null.
        /// </summary>
        public ApiResponseBase(ApiResponseBase prev)
        {
            result_code = prev.result_code;
            error_message = prev.error_message;
            server_time = prev.server_time;
            relogin_flg = prev.relogin_flg;
            data_version = prev.data_version;
        }

        /// <summary>
        /// リザルトコード.
        /// </summary>
        public ApiResultCode result_code { get; set; }

        /// <summary>
        /// エラーメッセージ.
        /// </summary>
        public string error_message { get; set; }

        /// <summary>
        /// サーバー時間.
        /// </summary> 
        public int server_time { get; set; }

        /// <summary>
        /// 再ログインフラグ.
        /// </summary>
        public int relogin_flg { get; set; }

        /// <summary>
        /// データバージョン(処理途中～).
        /// </summary>
        public string data_version { get; set; }
    }

    /// <summary>
    /// ログイン.
    /// </summary>
    public class UserLoginResponse : ApiResponseBase
    {
        /// <summary>
        /// Login result carrying the session id.
        /// </summary>
        public UserLoginResponse() { }

		/// <summary>
        /// セッションID.
        /// </summary>
        public string session_id { get; set; }

        /// <summary>
        /// アプリストアのレビュー審査判定.
        /// </summary>
        public bool ios_submitting { get; set; }
    }

    /// <summary>
    /// ユーザー情報取得.
    /// </summary>
    public class UserGetResponse : ApiResponseBase 
    {
        /// <summary>
        /// User data together with the ranking and grade update.
        /// </summary>
        public UserGetResponse() { }

		/// <summary>
        /// ユーザー情報.
        /// </summary>
        public Network.Api.DataModel.User user { get; set; }

        /// <summary>
        /// ランキング情報.
        /// </summary>
        public Network.Api.DataModel.RankingResult ranking_result { get; set; }
    }

    /// <summary>
    /// ユーザー名更新.
    /// </summary>
    public class UserSetNameResponse : ApiResponseBase
    {
        /// <summary>
        /// Values of register_status. 1 means the name was rewritten by the word filter, so
        /// registered_name can differ from the requested name.
        /// </summary>
        public const int RegisterStateOk = 0;
        public const int RegisterStateNgWordTrimmed = 1;

        public UserSetNameResponse() { }

		/// <summary>
        /// 登録されたユーザー名.
        /// </summary>
        public string registered_name { get; set; }

        /// <summary>
        /// 検閲状態 (0: 問題なし, 1: NGワードで名前が書き換えられた).
        /// </summary>
        public int register_status { get; set; }
    }

    /// <summary>
    /// ユーザー設定情報.
    /// </summary>
    public class UserGetSettingResponse : ApiResponseBase
    {
        /// <summary>
        /// Notification setting for the user.
        /// </summary>
        public UserGetSettingResponse() { }
        
        /// <summary>
        /// ユーザー設定情報.
        /// </summary>
        public Network.Api.DataModel.UserSetting setting { get; set; }
    }
    
    /// <summary>
    /// デイリーログイン.
    /// </summary>
    public class UserDailyLoginResponse : ApiResponseBase
    {
        /// <summary>
        /// Daily login payload. Any part may be absent when nothing applies that day.
        /// </summary>
        public UserDailyLoginResponse() { }

		/// <summary>
        /// ミッション情報.
        /// </summary>
        public List<Network.Api.DataModel.Mission> mission { get; set; }

        /// <summary>
        /// ログインボーナス・ログイン1日目に取得できる.
        /// </summary>
        public Network.Api.DataModel.LoginBonus login_bonus { get; set; }

        /// <summary>
        /// ログインボーナス報酬延長分.
        /// </summary>
        public List<Network.Api.DataModel.LoginStamp> login_stamp { get; set; }

        /// <summary>
        /// 占領報酬情報(日次).
        /// </summary>
        public Network.Api.DataModel.ConquestBonus castle_conquest_bonus { get; set; }

        /// <summary>
        /// 占領報酬情報(日次)・エリア占領率案件.
        /// </summary>
        public List<Network.Api.DataModel.ConquestBonus> area_conquest_bonus { get; set; }
    }

	/// <summary>
	/// ゲームに入る直前にキャラクターボックスを取得.
	/// </summary>
	public class MainCharacterListResponse : ApiResponseBase
	{
        /// <summary>
        /// Complete main character box.
        /// </summary>
        public MainCharacterListResponse() { }
		
		/// <summary>
        /// メインキャラクターボックス.
        /// </summary>
		public List<Network.Api.DataModel.MainCharacter> main_character { get; set; }
	}
	
	/// <summary>
	/// 猫の力を強化
	/// </summary>
	public class MainCharacterReinforceResponse : ApiResponseBase
	{
        /// <summary>
        /// Main character after reinforcement.
        /// </summary>
        public MainCharacterReinforceResponse() { }
		
		/// <summary>
        /// メインキャラクター.
        /// </summary>
		public Network.Api.DataModel.MainCharacter main_character { get; set; }		
	}

    /// <summary>
    /// 猫の力のレベル上限解放.
    /// </summary>
    public class MainCharacterUnlockLevelCapacityResponse : ApiResponseBase
    {
        /// <summary>
        /// Main character after its level cap is raised.
        /// </summary>
        public MainCharacterUnlockLevelCapacityResponse() { }

        /// <summary>
        /// メインキャラクター.
        /// </summary>
        public Network.Api.DataModel.MainCharacter main_character { get; set; }
    }
	
	/// <summary>
	/// 猫の力を強化-伝説.
	/// </summary>
	public class MainCharacterEvolutionResponse : MainCharacterReinforceResponse 
	{
        /// <summary>
        /// Inherits main_character and adds the resulting soul count.
        /// </summary>
        public MainCharacterEvolutionResponse() { }
		
        /// <summary>
        /// 魂.
        /// </summary>
		public int soul { get; set; }
	}
	
	/// <summary>
	/// ゲームに入る直前にキャラクターボックスを取得.
	/// </summary>
	public class SupportCharacterListResponse : ApiResponseBase
	{
        /// <summary>
        /// Complete support character box.
        /// </summary>
        public SupportCharacterListResponse() { }
		
		/// <summary>
        /// サポートキャラクターボックス.
        /// </summary>
		public List<Network.Api.DataModel.SupportCharacter> support_character { get; set; }
	}
	
	/// <summary>
	/// 祭りの力強化処理.
	/// </summary>
	public class SupportCharacterReinforceResponse : ApiResponseBase
	{
		/// <summary>
        /// サポートキャラクター呪い付きデータ.
        /// </summary>
		public Network.Api.DataModel.SupportCharacter support_character { get; set; }
		
		/// <summary>
        /// 成否.
        /// </summary>
		public bool success { get; set; }

        /// <summary>
        /// Defaults to true, so a payload without a success field reads as success.
        /// </summary>
        public SupportCharacterReinforceResponse()
        {
            this.success = true;
        }
	}
	/// <summary>
	/// 祭りの力強化ロックオプション.
	/// </summary>
	public class SupportCharacterReinforceWithoutFailResponse : ApiResponseBase
	{
        /// <summary>
        /// Reinforcement variant that carries no success flag.
        /// </summary>
        public SupportCharacterReinforceWithoutFailResponse() { }
		
		/// <summary>
        /// サポートキャラクターデータ.
        /// </summary>
		public Network.Api.DataModel.SupportCharacter support_character { get; set; }
	}
	/// <summary>
	/// 装備ボックス・装備ボックスデータ取得.
	/// </summary>
	public class EquipmentListResponse : ApiResponseBase
	{
        /// <summary>
        /// Equipment instances together with the box slot assignments.
        /// </summary>
        public EquipmentListResponse() { }
		
		/// <summary>
        /// 装備ボックスデータ.
        /// </summary>
		public List<Network.Api.DataModel.Equipment> equipment { get; set; }
		
		/// <summary>
        /// 装備ボックスデータ.
        /// </summary>
		public List<Network.Api.DataModel.EquipmentBox> equipment_box { get; set; }
	}
	
	/// <summary>
	/// 図鑑登録一覧.
	/// </summary>
	public class EquipmentGetCollectionResponse : ApiResponseBase
	{
        /// <summary>
        /// Collection entries for equipment ever obtained.
        /// </summary>
        public EquipmentGetCollectionResponse() { }
		
		/// <summary>
        /// 装備：図鑑コレクション.
        /// </summary>
		public Network.Api.DataModel.EquipmentCollection[] equipment_collection { get; set; }
	}
	
	/// <summary>
	/// 装備BOXセット.
	/// </summary>
	public class EquipmentSetBoxResponse : ApiResponseBase
	{
        /// <summary>
        /// The box slot that was just filled.
        /// </summary>
        public EquipmentSetBoxResponse() { }
		
		/// <summary>
        /// 格納された装備BOX.
        /// </summary>
		public Network.Api.DataModel.EquipmentBox equipment_box { get; set; }
	}
	
	/// <summary>
	/// 装備 - 強化
	/// </summary>
	public class EquipmentReinforceResponse : ApiResponseBase
	{
		/// <summary>
        /// 装備.
        /// </summary>
		public Network.Api.DataModel.Equipment equipment { get; set; }
		
		/// <summary>
		/// 成否
		/// </summary>
		public bool success { get; set; }

        /// <summary>
        /// Defaults to true, so a missing success field reads as success.
        /// </summary>
        public EquipmentReinforceResponse()
        {
            this.success = true;
        }
	}
	
	/// <summary>
	/// 装備BOX数拡張.
	/// </summary>
	public class EquipmentUnlockBoxResponse : ApiResponseBase
	{
        /// <summary>
        /// Box list after it is expanded.
        /// </summary>
        public EquipmentUnlockBoxResponse() { }
		
		/// <summary>
        /// 装備BOX.
        /// </summary>
		public List<Network.Api.DataModel.EquipmentBox> equipment_box { get; set; }
	}
	
	/// <summary>
	/// 装備売却.
	/// </summary>
	public class EquipmentSellResponse : ApiResponseBase
	{
        /// <summary>
        /// Equipment remaining after the sale.
        /// </summary>
        public EquipmentSellResponse() { }
		
		/// <summary>
		/// 装備.
		/// </summary>
		public List<Network.Api.DataModel.Equipment> equipment { get; set; }
	}
		
	/// <summary>
	/// 召喚素材リスト取得.
	/// </summary>
	public class SummonsMaterialListResponse : ApiResponseBase
	{
        /// <summary>
        /// Owned summons material counts.
        /// </summary>
        public SummonsMaterialListResponse() { }
		
		/// <summary>
		/// 召喚素材.
		/// </summary>
		public Network.Api.DataModel.SummonsMaterial[] summons_material { get; set; }
	}
	/// <summary>
	/// 召喚素材変換レシピリスト取得.
	/// </summary>
	public class SummonsRecipeListResponse : ApiResponseBase
	{
        /// <summary>
        /// Owned summons recipes.
        /// </summary>
        public SummonsRecipeListResponse() { }
		
		/// <summary>
		/// 召喚素材.
		/// </summary>
		public Network.Api.DataModel.SummonsRecipe[] summons_recipe { get; set; }
	}
	/// <summary>
	/// 強化素材一覧.
	/// </summary>
	public class EvolutionListResponse : ApiResponseBase
	{
        /// <summary>
        /// Owned evolution materials.
        /// </summary>
        public EvolutionListResponse() { }
		
		/// <summary>
		/// 強化素材.
		/// </summary>
		public Network.Api.DataModel.EvolutionMaterial[] evolution_material { get; set; }
	}
	/// <summary>
	/// 秘伝巻物一覧.
	/// </summary>
	public class CheatItemListResponse : ApiResponseBase
	{
        /// <summary>
        /// Owned cheat items.
        /// </summary>
        public CheatItemListResponse() { }
		
		/// <summary>
		/// 秘伝巻物.
		/// </summary>
		public Network.Api.DataModel.CheatItem[] cheat_item { get; set; }
	}

	/// <summary>
	/// 召喚実行.
	/// </summary>
	public class SummonsDoResponse : ApiResponseBase
	{
        /// <summary>
        /// One entry per draw.
        /// </summary>
        public SummonsDoResponse() { }
		
		/// <summary>
		/// 召喚結果.
		/// </summary>
		public System.Collections.Generic.List<SummonsData> summons_result { get; set; }
	}
    /// <summary>
    /// 抽選モデル
    /// </summary>
    public class SummonsData
    {
        /// <summary>
        /// 召喚結果.
        /// </summary>
        public int summons_result { get; set; }
        /// <summary>
        /// 取得したメインキャラクター.
        /// </summary>
        public Network.Api.DataModel.MainCharacter main_character { get; set; }
        /// <summary>
        /// 取得した祭りの力.
        /// </summary>
        public Network.Api.DataModel.SupportCharacter support_character { get; set; }
        /// <summary>
        /// 普通の装備の取得結果.
        /// </summary>
        public Network.Api.DataModel.Equipment equipment { get; set; }
        /// <summary>
        /// 秘伝の書取得結果.
        /// </summary>
        public Network.Api.DataModel.CheatItem cheat_item { get; set; }
        /// <summary>
        /// 取得した猫缶の量 .
        /// </summary>
        public int money { get; set; }

        /// <summary>
        /// 重複したキャラクターのマージ結果.
        /// </summary>
        public Network.Api.DataModel.MainCharacter merge_main_character { get; set; }    // オーバーラップした時
    
        /// <summary>
        /// 獲得したキャラクターを既に持っていた場合にオーバーラップ報酬がこの中に格納される.
        /// </summary>
        public Network.Api.DataModel.Reward[] overlap_reward { get; set; }
        public int soul { get; set; }            // 魂取得数

        /// <summary>
        /// Client-side flag.
        /// </summary>
        public bool isNew { get; set; }
    }
}
