/*
 * Holds one reward entry for a stage and grade, ordered by reward_sequence_no, with a reward type,
 * four generic values and a drop rate. Only the timestamps are derived: each getter passes its
 * string through Network.Utils and casts the result to int.
 */
using UnityEngine;

namespace Data
{
	/// <summary>
	/// ステージ報酬
	/// </summary>
	public class StageRewardData
	{
		//! ステージID
		public int stage_id { get; set; }

		//! 難易度ID
		public int grade_id { get; set; }

		//! 報酬シーケンス番号
		public int reward_sequence_no { get; set; }

		//! 報酬タイプ
		public int reward_type { get; set; }

		//! 報酬値1
		public int reward_value_1 { get; set; }

		//! 報酬値2
		public int reward_value_2 { get; set; }

		//! 報酬値3
		public int reward_value_3 { get; set; }

		//! 報酬値4
		public int reward_value_4 { get; set; }

		//! ドロップ率
		public int drop_rate { get; set; }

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
	}
}
