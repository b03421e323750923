/*
 * Holds one balance-adjustment row for a stage and grade, and judges against Controller's current
 * time whether the row applies and how to describe it. IsActive tests the period, then the
 * weekday, then a daily time window. GetTimeLeft counts down to whichever window end comes first.
 * GetPotencyText compares the adjust factors with MasterData rows and picks one message.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// ステージ関連のバランス調整データ
	/// </summary>
	public class StageEventControlsData
	{
        public int id { get; set; }

        public int stage_id { get; set; }

        public int grade_id { get; set; }

        /// <summary>パネル移動時のスタミナ消費のアジャストファクター</summary>
        public int cost_adjust { get; set; }

        /// <summary>ボスのLotアジャストファクター</summary>
        public int lot_adjust { get; set; }

        /// <summary>ゲーム内レアスキル書のアジャストファクター</summary>
        public int reward_adjust_2 { get; set; }

        /// <summary>ゲーム内スキル書のアジャストファクター</summary>
        public int reward_adjust_3 { get; set; }

        /// <summary>ゲーム内武具書のアジャストファクター</summary>
        public int reward_adjust_4 { get; set; }

        /// <summary>覚醒ルーンのアジャストファクター</summary>
        public int reward_adjust_5 { get; set; }

        /// <summary>ゲーム内ゼニーのアジャストファクター</summary>
        public int zeny_adjust { get; set; }

        /// <summary>下級スキル巻物のアジャストファクター</summary>
        public int scroll_adjust_1 { get; set; }

        /// <summary>中級スキル巻物のアジャストファクター</summary>
        public int scroll_adjust_2 { get; set; }

        /// <summary>高級スキル巻物のアジャストファクター</summary>
        public int scroll_adjust_3 { get; set; }

        /// <summary>応援券のアジャストファクター</summary>
        public int scroll_adjust_4 { get; set; }

        /// <summary>イベント開始プレイ日</summary>
        public string effective_period_from { get; set; }

        /// <summary>イベント終了プレイ日</summary>
        public string effective_period_to { get; set; }

        /// <summary>開催曜日</summary>
        public		int		effective_day_of_week		{ get; set; }		

        /// <summary>イベント開始時刻</summary>
        public string effective_time_of_day_from { get; set; }

        /// <summary>イベント終了時刻</summary>
        public string effective_time_of_day_to { get; set; }

        /// <summary>データ作成日時</summary>
        public string created_at { get; set; }

        /// <summary>データ更新日時</summary>
        public string updated_at { get; set; }
        public int EffectivePeriodFrom
        {
            get
            {
                // The period bounds are full date-time strings, converted and cast to int so that
                // IsActive can compare them with CurrentUnixTime.
                return (int)Network.Utils.MysqlDateTime2UnixTime( effective_period_from );
            }
        }
        public int EffectivePeriodTo
        {
            get
            {
                return (int)Network.Utils.MysqlDateTime2UnixTime( effective_period_to );
            }
        }

        public int EffectiveTimeOfDayFrom
        {
            get
            {
				// The time-of-day columns hold only a clock time, so today's date in yyyy-MM-dd
				// form is joined to them with a space. A from value of 10:00:00 becomes today's
				// date followed by 10:00:00, rebuilt on each read.
				string strDate = Controller.getInstance().CurrentTime.ToString("yyyy-MM-dd");
				return (int)Network.Utils.MysqlDateTime2UnixTime( strDate + ' ' + effective_time_of_day_from );
            }
        }
        public int EffectiveTimeOfDayTo
        {
            get
            {
				string strDate = Controller.getInstance().CurrentTime.ToString("yyyy-MM-dd");
				return (int)Network.Utils.MysqlDateTime2UnixTime( strDate + ' ' + effective_time_of_day_to );
            }
        }

		public bool IsActive()
		{
			long unixTime = Controller.getInstance().CurrentUnixTime;
			Debug.Log( EffectivePeriodFrom + " < " + unixTime +" < " + EffectivePeriodTo );
			// Both bounds are exclusive, so a current time exactly at the start or end counts as
			// inactive; the daily window below works the same way.
			if( EffectivePeriodFrom < unixTime && unixTime < EffectivePeriodTo )
			{
				//曜日チェック
				int weekDay	=	(int)Controller.getInstance().CurrentTime.DayOfWeek;
				// DayOfWeek runs from Sunday=0 to Saturday=6, while StageData.WeekDay starts
				// Sunday at 1, so Tuesday (2) becomes 3.
				weekDay	++;	//Sun 開始なので調整

				Debug.Log( effective_day_of_week + " == " + weekDay );
				// A stored 0 means no weekday limit; any other value must equal today's adjusted
				// number.
				if( effective_day_of_week == 0 || effective_day_of_week == weekDay )
				{
					//時間チェック
					Debug.Log( EffectiveTimeOfDayFrom + " < " + unixTime +" < " + EffectiveTimeOfDayTo );
					if( EffectiveTimeOfDayFrom < unixTime && unixTime < EffectiveTimeOfDayTo )
					{
						return	true;
					}
				}
			}
			return	false;
		}

		public string	GetTimeLeft()
		{
			// Only the exact strings 0:00:00 and 23:59:59 count as the all-day default, so a row
			// written as 00:00:00 falls through to the window logic.
			bool	isDefaultWeekDay	=	effective_day_of_week == 0;
			bool	isDefaultTime		=	effective_time_of_day_from == "0:00:00" && effective_time_of_day_to == "23:59:59"; 

			// Every result starts with master message 1000 and a space.
			string	strText	=	SingletonBase< MasterData >.Instance.GetMessagText( 1000 ) + " ";
			Debug.Log( stage_id +"_" + grade_id + " :: " + effective_day_of_week + " : " + effective_time_of_day_from + " : " + effective_time_of_day_to + " :: " + isDefaultWeekDay + ", " + isDefaultTime );
			if( isDefaultWeekDay  )
			{
				if( isDefaultTime )
				{
					return	strText + DataUtil.getDiffTimeText( EffectivePeriodTo, true );
				}
			}

			// Otherwise the countdown targets the earlier end. If the period ends at 1000 and
			// today's window closes at 1200, the period end is used; if the period ends later,
			// today's window close is used.
			if( EffectivePeriodTo < EffectiveTimeOfDayTo )
			{
				return	strText + DataUtil.getDiffTimeText( EffectivePeriodTo, true );
			}
			return	strText + DataUtil.getDiffTimeText( EffectiveTimeOfDayTo, true );
		}

		public string	GetPotencyText()
		{
			StageStaminaCostData	stageData	=	SingletonBase< MasterData >.Instance.GetStageStaminaCost( stage_id, grade_id );
			List< StageEnemyData >	enemyData	=	SingletonBase< MasterData >.Instance.GetStageEnemyDatass( stage_id, grade_id );

			// Checks stop at the first match, so stamina comes before boss lot, then rewards, zeny
			// and scrolls. Message 266 appears when the stage's own stamina cost exceeds
			// cost_adjust, and a missing cost row skips this test.
			if( stageData != null && stageData.stamina_cost > cost_adjust )
			{
				return	SingletonBase< MasterData >.Instance.GetMessagText( 266 );				
			}

			foreach(StageEnemyData enemy in enemyData)
			{ 
				BossLevelData bossData	=	SingletonBase< MasterData >.Instance.GetBossLevelData( enemy.enemy_id, enemy.level );	

				// A single boss whose lot_count is below lot_adjust is enough to select message
				// 267.
				if( bossData.lot_count < lot_adjust )
				{
					return	SingletonBase< MasterData >.Instance.GetMessagText( 267 );
				}
			}
			// A factor of 1 or less counts as no boost; only values above 1 select message 268,
			// 269 or 270.
			if( reward_adjust_2 > 1 || reward_adjust_3 > 1 || reward_adjust_4 > 1 || reward_adjust_5 > 1 )
			{
				return	SingletonBase< MasterData >.Instance.GetMessagText( 268 );
			}
			if( zeny_adjust > 1 )
			{
				return	SingletonBase< MasterData >.Instance.GetMessagText( 269 );
			}
			if( scroll_adjust_1 > 1 || scroll_adjust_2 > 1 || scroll_adjust_3 > 1 || scroll_adjust_4 > 1 )
			{
				return	SingletonBase< MasterData >.Instance.GetMessagText( 270 );
			}

			// When no factor triggers a message, the result is an empty string rather than a
			// default message.
			return	string.Empty;
		}
	}
}
