using System;

namespace Network.Api.DataModel
{
	/// <summary>
	/// Login bonus awarded for the current day count.
	/// </summary>
	[Serializable()]
	public class LoginBonus
	{
		/// <summary>
		/// ログインボーナス発生数値 
		/// 仕様書には「総ログイン日数」とあるが実態は1以上からの連続ログイン数を指している.
		/// </summary>
		public int day;

		/// <summary>
		/// 周回ID.
		/// </summary>
		public int login_stamp_id;

		/// <summary>
		/// ログインボーナス報酬リスト.
        /// 種類は LoginStamp を参照された方がやりやすい.
		/// </summary>
		public Reward[] reward;
	}

	/// <summary>
	/// Reward set for one stamp day within a login_stamp_id cycle.
	/// </summary>
	[Serializable()]
	public class LoginStamp
	{
		public int login_stamp_id;

		/// <summary>
		/// 特定の日数ごとに発生する.
		/// </summary>
		public int day;

        /// <summary>
        /// 報酬の配列.
        /// </summary>
        public Reward[] reward;
    }

	/// <summary>
	/// Conquest reward unlocked at a given conquest percentage.
	/// </summary>
	[Serializable()]
	public class ConquestBonus
	{
		/// <summary>
		/// 報酬ID.
		/// </summary>
		public int conquest_id;
		/// <summary>
		/// 占領率.
		/// </summary>
		public int percent;

		/// <summary>
		/// 報酬.
		/// </summary>
		public Reward[] reward;
	}
}
