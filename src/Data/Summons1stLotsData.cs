/*
 * One weighted entry in a summon lottery. summons_id groups the entries, encounter_rate weights
 * them, and summons_object_id and result_rank describe the outcome. Every setter is private, so
 * outside code can only read a row, and the date strings convert to int through Network.Utils.
 */
using UnityEngine;

namespace Data
{
	/// <summary>
	/// 召喚抽選データ
	/// </summary>
	public class Summons1stLotsData
	{
		/// <summary>召喚ID</summary>
		public int summons_id { get; private set; }
		/// <summary>出現率</summary>
		public int encounter_rate { get; private set; }
		//! 報酬
		public int summons_object_id { get; private set; }
		//!< リザルトレア度
		public int result_rank { get; private set; }
		//! 有効期間開始日時
		public string effective_period_from { get; private set; }
		public int EffectivePeriodFrom
		{
			get
			{
				// Converted again on every read and cast to int.
				return (int)Network.Utils.MysqlDateTime2UnixTime( effective_period_from );
			}
		}
		//! 有効期間終了日時
		public string effective_period_to { get; private set; }
		public int EffectivePeriodTo
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( effective_period_to );
			}
		}
		//! ガチャ被排出間隔
		public int effective_period { get; private set; }
		//! 制作日時
		public string created_at { get; private set; }
		public int CreatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( created_at );
			}
		}
		//! 更新日時
		public string updated_at { get; private set; }
		public int UpdatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( updated_at );
			}
		}
	}
}
