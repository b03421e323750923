/*
 * One row of a reward-rate sequence, pairing a quantity with its encounter_rate;
 * StageRewardQuantityData.RewardRates reaches these rows, and the timestamp getters convert the
 * stored strings to int.
 */
using UnityEngine;

namespace Data
{
	/// <summary>
	/// ステージ報酬・倍率データ
	/// </summary>
	public class StageRewardRateData
	{
		//! ID
		public		int 	id					{ get; set; }

		//! 個数
		public		int 	quantity			{ get; set; }

		//! 出現率
		public		int 	encounter_rate		{ get; set; }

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
