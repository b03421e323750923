namespace Network.Api.DataModel
{
	/// <summary>
	/// Summon (召喚) values of the replies.
	/// </summary>
	public class Summon
	{
		/// <summary>
		/// The summon kinds as the recipe ids that summon with them (SummonPopup: 1 normal,
		/// 2 high, 3 special), so the value can be handed to DataUtil.getSummonPlayNum.
		/// </summary>
		public enum SummonType
		{
			ONE_KIND = 1,		// 通常召喚
			ONE_TIME_ONLY = 2,	// 高級召喚
			ANY_TIME = 3,		// 特別召喚
		}
	}
}
