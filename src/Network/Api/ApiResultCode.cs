using Network.Api.DataModel;
using Network.Api;
using Network;
using Miscellaneous;


namespace Network.Api
{
    /// <summary>
    /// Values must equal the server's numbers, so never renumber a member. Codes are grouped by
    /// hundreds per area: 100s user, 200s nyanko, 300s support, 400s equipment, 500s summons, 700s
    /// castle, 800s friend, 900s block, 1000s quest, up to 2000 maintenance. Numbers such as 109,
    /// 201 or 600 have no member here.
    /// </summary>
    public enum ApiResultCode
    {
        /// <summary>
        /// Casting an unlisted int to this enum keeps that raw number rather than becoming Unknown,
        /// so code that reads results must map unlisted values to Unknown itself.
        /// </summary>
        Unknown = -1,           //!< 未知のコード（API追加があるため、暫定対応）
        ResultErrorLocalizedOnly = -2,  //!< クライアント用: エラーは呼び出し側で表示済み (失敗コールバックの戻り値, 共通エラーダイアログを出さない)
        /// <summary>
        /// Ok is 0, which is also the enum's default, so an unset ApiResultCode field reads as
        /// success.
        /// </summary>
        Ok = 0,			        //!< 正常終了
        ApiError = 1,		    //!< API リクエストが未定義
        UserNone = 100,	        //!< 存在不明の user_id のリクエスト
        UserBAN = 101,	        //!< ユーザー情報取得で対象ユーザーが凍結対象
        UserRegisterd = 102,	//!< ユーザー登録済み
        UserNameIliegal = 103,	//!< ユーザー名に使用禁止の文字列
        ShortOfJewel = 104,	    //!< クリスタル不足
        ShortOfMoney = 105,	    //!< 小判不足
        ShortOfStamina = 106,	//!< スタミナ不足
        SoulNotExhausted = 107,	//!< ソウル未消費
        ItemNotExhausted = 108,	//!< アイテム未消費
        UserItemNone = 110,	    //!< 存在不明のユーザーアイテム
        StaminaNotExhausted = 111,	//!< スタミナ未消費
        CheatItemNone = 112,	    //!< 存在不明のイベントアイテム

        /// <summary>
        /// General limit code, shared by features that have no dedicated limit code of their own.
        /// </summary>
        LimitOver = 113,	        //!< 上限オーバー（一般用）

        NyankoNone = 200,	        //!< 存在不明の nyanko_id のリクエスト
        ShortOfLevel = 202,	        //!< にゃんこランクアップ不足
        LevelMax = 203,	            //!< にゃんこレベル上限指定
        NyankoLevelMax = 204,	    //!< にゃんこランク上限指定
        ShortOfSoul = 205,	        //!< にゃんこソウル不足
        AttackerCannotSelectBaton = 207,	//!< アタッカーはにゃんレイスにできない
        KingCannotSelect = 208,	            //!< 支配者をにゃんレイスにできない
        NyankoEvolutionMax = 209,	//!< にゃんこ形態進化不可
        NyankoCanGiveLevel = 210,	//!< 譲渡可能
        EvolutionMaterialShortage = 211,	//!< 進化用素材不足
        KickoffCannotSelect = 212,          //!< 枠済みメンバー進化不可

        SupportCharacterNone = 300,	        //!< 存在不明の support_character_id のリクエスト
        SupportCharacterLevelMax = 303,	    //!< 支援キャラレベル上限
        SupportCharacterLevelNone = 305,	//!< 支援にゃんこレベルが未設定

        EquipmentNone = 400,		//!< 存在不明の equipment_id のリクエスト
        EquipmentBoxLocked = 401,	//!< 開放されていないセットスロットのリクエスト
        EquipmentLevelMax = 402,	//!< 装備レベル上限指定
        EquipmentLevelNone = 403,	//!< 装備レベルが指定されていない
        EquipmentNow = 404,		    //!< 他機能で使用中の装備アイテム
        EquipmentBoxNone = 405,		//!< 装備枠がない
        EquipmentBoxUnlocked = 406,	//!< 装備枠を解放済み

        SummonsTypeNone = 500,		    //!< 存在不明の召喚種別
        SummonsRecipeNone = 501,		//!< 存在不明の summons_id のリクエスト
        SummonsTargetNone = 502,		//!< 存在不明の target_iid のリクエスト
        SummonsMaterialShortage = 503,	//!< 欠片不足
        SummonsRecipeShortage = 504,	//!< レシピ不足
        SummonsRecipeLimitOver = 505,	//!< レシピ保持上限
        SummonsRecipeTypeLimitOver = 506,	//!< レシピ種類上限

        CastleNone = 700,	                //!< 城未入手
        MapDiscode = 701,	                //!< 不正値

        FriendDataNone = 800,				    //!< 存在不明のフレンドのユーザーデータ
        FriendRequestNone = 801,			    //!< 存在不明のフレンドのリクエストデータ
        FriendRequestNow = 802,			        //!< 申請中
        FriendApprove = 804,				    //!< 申請承認
        FriendReject = 805,				        //!< 申請取り消し
        FriendRelease = 806,				    //!< フレンド解除
        FriendRequestOneself = 807,		        //!< 自分へのフレンド申請
        FriendRequestNotRequest = 808,	        //!< 申請者が存在しない申請
        FriendRequestNotOkay = 809,		        //!< 申請が無い画面への直接申請
        FriendRequestNotRequestAndOkay = 810,   //!< 申請者、受領者共に存在しない申請
        MyFriendLimitOver = 811,				//!< 自分のフレンド申請上限
        OtherFriendLimitOver = 812,			    //!< 相手のフレンド承認上限
        FriendRequestNG = 813,				    //!< フレンド申請拒否
        BlockUserNone = 900,		            //!< 存在不明のブロックユーザー
        FriendBlock = 901,		                //!< フレンドブロック

        StageNone = 1000,	                //!< 存在不明の stage_id のリクエスト
        BossNone = 1001,	                //!< 存在不明の boss_nyanko_id のリクエスト
        HelpUserNone = 1002,	            //!< 存在不明の help_user_id のリクエスト
        NeverBeenAttackedCastle = 1003,	    //!< 一度も侵略されたことの無い城
        CastleNotSet = 1004,	            //!< 城防衛データ未設定
        RightToRevengeNone = 1005,	        //!< リベンジの権利が存在しない
        RightToRevengeLost = 1006,	        //!< リベンジの権利が失われている
        RevengeOnRoad = 1007,	            //!< リベンジ待ちの報復中はリベンジ不可
        PlayFair = 1008,	                //!< フェアプレイ
        KickoffSettingNone = 1009,	        //!< 選抜メンバー設定がない
        SequenceIdMissmatch = 1010,	        //!< 連携不正検知（中間クリア保存以前の最終判定前に再送防止）
        StaminaUnused = 1011,	            //!< 支払い過多（リクエスト場合により正常）
        LevelUpBonusNone = 1012,	        //!< レベルアップボーナス未達成
        AwayFromCastle = 1013,	            //!< 本拠地からは開始不可
        AwayFromRoad = 1014,	            //!< 出撃ルートではない
        EventTermShortage = 1015,           //!< 開催期間が足りない
        EventWeekError = 1016,              //!< 週イベントエラー

        AreaNone = 1100,	                //!< 存在不明の area_id のリクエスト
        RankingGroup = 1101,	            //!< 同一リーグ参戦中にリーグに参戦可能

        MissionNone = 1200,	                //!< 存在不明の mission_id のリクエスト

        StoreError = 1300,	                //!< プラットフォーム購入ミス
        ShopItemNone = 1301,	            //!< 存在不明の item_id のリクエスト
        ShopItemTermOver = 1302,	        //!< 販売期限切れ
        ShopItemPurchaseFinished = 1303,	//!< 初回限定アイテム提供済み
        ShopItemError = 1304,	            //!< 商品購入エラー
        ShopItemSaleLimitOver = 1305,	    //!< 数量限定アイテム完売

        PresentError = 1400,	            //!< 存在不明のプレゼントIDをリクエスト
        PresentLimitOver = 1401,	        //!< プレゼント受け取り上限

        SerialCodeMissmatch = 1500,	        //!< 引き継ぎコード間違え
        SerialCodeFinished = 1501,	        //!< 引き継ぎコード使用済み
        SerialCodeExpired = 1502,	        //!< 引き継ぎコード期限切れ

        InfomationDataNotFound = 1600,	    //!< お知らせデータなし
        HelpDataNotFound = 1700,	        //!< ヘルプデータなし

        VersionUnKnown = 1800,	            //!< バージョン情報なし
        /// <summary>
        /// Per the HttpStatusCode notes, this code has been seen with HTTP 426 UpgradeRequired,
        /// while other codes came with 200, so check it even when the HTTP status is not 200.
        /// </summary>
        VersionUp = 1801,	                //!< アップバージョンのお知らせ

        Maintenance = 2000,	                //!< メンテナンス中
    }
}
