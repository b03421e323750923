/*
 * Ties a score band, score_from to score_to, to a sequence of reward rates. RewardRates looks up
 * stage_reward_rate_sequence_id in the MasterData singleton on every read and returns the
 * StageRewardRateData list for that sequence. The timestamps convert to int through Network.Utils.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// ステージ報酬・個数明細
	/// </summary>
	public class StageRewardQuantityData
	{
		//! シーケンス番号
		public int	sequence_id { get; set; }

		//! 報酬裁定条件（スコア/開始）
		public int	score_from { get; set; }

		//! 報酬裁定条件（スコア/終了）
		public int	score_to { get; set; }

		//! 報酬倍率シーケンス番号
		public int	stage_reward_rate_sequence_id { get; set; }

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

		public List< StageRewardRateData >	RewardRates
		{
			get
			{
				return	SingletonBase< MasterData >.Instance.GetStageRewardRateDatas( stage_reward_rate_sequence_id );
			}
		}
	}
}
