namespace Network.Api.DataModel
{
    /// <summary>
    /// Notice header. The from and to fields bound when the notice is shown.
    /// </summary>
    [System.SerializableAttribute()]
	public class Informations 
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
		/// タイトル.
		/// </summary>
		public string title;

        /// <summary>
        /// 優先度
        /// </summary>
        public int priority;
		
		/// <summary>
		/// 有効期間 from.
		/// </summary>
		public int effective_period_from;
		
		/// <summary>
		/// 有効期間 to.
		/// </summary>
		public int effective_period_to;
	} 
}
