/*
 * Stores the stamina cost of moving in a stage and grade, plus an extra cost given as category,
 * item ID and quantity. StageEventControlsData.GetPotencyText fetches this row and compares
 * stamina_cost with its cost_adjust. The timestamps convert to int through Network.Utils.
 */
using UnityEngine;

namespace Data
{
	/// <summary>
	/// 移動モード用ステージスタミナ消費データ
	/// </summary>
	public class StageStaminaCostData
	{
		/// <summary>ステージID</summary>
		public int stage_id { get; set; }
		/// <summary>難易度ID</summary>
		public int grade_id { get; set; }
		/// <summary>移動スタミナ消費コスト</summary>
		public int stamina_cost { get; set; }
		/// <summary>補正消費カテゴリ</summary>
		public int other_cost_category { get; set; }
		/// <summary>補正アイテムID</summary>
		public int other_cost_id { get; set; }
		/// <summary>補正消費アイテム数</summary>
		public int other_cost_quantity { get; set; }

		/// <summary>Created at</summary>
		public string created_at { get; private set; }
		public int CreatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( created_at );
			}
		}

		/// <summary>Updated at</summary>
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
