namespace Network.Api.DataModel
{
    /// <summary>
    /// Help entry header with the same shape as Informations.
    /// </summary>
    [System.SerializableAttribute()]
	public class Helps 
	{
		/// <summary>
		/// お知らせID.
		/// </summary>
		public int id;

        /// <summary>
        /// お知らせ種別.
        /// </summary>
        public int type;

        /// <summary>
        /// 優先度
        /// </summary>
        public int priority;

		/// <summary>
		/// タイトル.
		/// </summary>
		public string title;
		
		/// <summary>
		/// 有効期限 from.
		/// </summary>
		public int effective_period_from;
		
		/// <summary>
		/// 有効期限 to.
		/// </summary>
		public int effective_period_to;
	} 
}
