/*
 * Holds one stage's master row as raw columns and derives typed views from them on read.
 * stage_type folds into the Type enum, the date strings become int times through Network.Utils,
 * and the two territory IDs resolve through the MasterData singleton. Nothing is cached, so each
 * getter recomputes or looks its value up again.
 */
namespace Data
{
	/// <summary>
	/// ステージデータ
	/// </summary>
	public class StageData
	{
		/// <summary>ステージの絶対ID</summary>
		public int id { get; set; }

		//! ステージタイプ
		public enum Type
		{
			Move = 0,           //!< すごろくモード
			Castle = 1,         //!< カステロモード
			TutorialMove	=	10,	//!< チュートリアル用すごろくモード
			TutorialCastle = 11,//!< チュートリアル用カステロモード

			EventBoss = 1001,	///< イベント用　　ボス専門

		};
		//! 曜日
		public enum WeekDay
		{
			Dummy = 0,  //!< ダミー
			Sunday = 1,	//!< 日曜日
			Monday = 2,	//!< 月曜
			Tuesday = 3,	//!< 火曜
			Wednesday = 4,	//!< 水曜
			Thursday = 5,   //!< 木曜
			Friday = 6,	//!< 金曜
			Saturday = 7    //!< 土曜日

		};

		//! ステージ名
		public string name { get; set; }
		//! ステージの説明
		public string description { get; set; }

		//! マップID
		public int map_id { get; set; }

		//! ステージの種類
		public int stage_type { get; set; }
		public Type StageType
		{
			get
			{
				// Only the last decimal digit picks the type: 11 gives 1 (Castle), 10 gives 0
				// (Move) and 1001 also gives Castle. TutorialMove, TutorialCastle and EventBoss
				// never come out of this getter, and a negative stage_type yields a negative,
				// unnamed value.
				return (Type)(stage_type % 10);
			}
		}

		//! スタート時のテリトリーID
		public int start_territory_id { get; set; }

		//! ゴール時のテリトリーID
		public int goal_territory_id { get; set; }

		//! ステージの距離
		public int distance { get; set; }

		//! 天気
		public int weather { get; set; }

		//! ステージプレイ開可能始日
		public string effective_period_from { get; private set; }
		public int EffectivePeriodFrom
		{
			get
			{
				// The converted value is cast to int, and EffectivePeriodTo, CreatedAt and
				// UpdatedAt below do the same.
				return (int)Network.Utils.MysqlDateTime2UnixTime( effective_period_from );
			}
		}
		//! ステージプレイ可能終了日
		public string effective_period_to { get; private set; }
		public int EffectivePeriodTo
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( effective_period_to );
			}
		}

		//! ステージプレイ可能曜日
		public int effective_day_of_week { get; set; }
		public WeekDay EffectiveDayOfWeek
		{
			get
			{
				// Any number outside 0 to 7 becomes an unnamed WeekDay value, because nothing
				// checks the range.
				return (WeekDay)effective_day_of_week;
			}
		}

		//! データ作成日時
		public string created_at { get; private set; }
		public int CreatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( created_at );
			}
		}
		//! データ更新日時
		public string updated_at { get; private set; }
		public int UpdatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( updated_at );
			}
		}

		public TerritoriesData StartTerritoryData
		{
			get
			{
				// The lookup runs again on every read.
				return SingletonBase< MasterData >.Instance.GetTerritoriesData( start_territory_id );
			}
		}
		public TerritoriesData GoalTerritoryData
		{
			get
			{
				return SingletonBase< MasterData >.Instance.GetTerritoriesData( goal_territory_id );
			}
		}
	}
}
