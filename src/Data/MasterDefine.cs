namespace Data
{
	/// <summary>
	/// Values shared by several master tables.
	/// </summary>
	public class MasterDefine
	{
		/// <summary>
		/// payment_type column of purchase_items.
		/// </summary>
		public static class PaymentType
		{
			/// <summary>Paid with real money in the store.</summary>
			public const int monetary = 1;
			/// <summary>Exchanged for jewels.</summary>
			public const int jewel = 2;
			/// <summary>Given free.</summary>
			public const int free = 3;
		}
	}
}
