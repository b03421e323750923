namespace Data
{
	/// <summary>
	/// 課金: a shop item, keyed by store_type and purchase_item_id.
	/// </summary>
	public class PurchaseItemData
	{
		/// <summary>
		/// Shop section an item is listed in, from the shop_type column.
		/// </summary>
		public enum ShopTypes
		{
			None = 0,
			Jewel = 1,
			Zeny = 2,
		}

		/// <summary>
		/// Values of the payment_type column.
		/// </summary>
		public static class PaymentTypes
		{
			public const int Money = MasterDefine.PaymentType.monetary;
			public const int Jewel = MasterDefine.PaymentType.jewel;
			public const int Free = MasterDefine.PaymentType.free;
		}

		/// <summary>
		/// Values of the requirement_type column.
		/// </summary>
		public static class RequirementTypes
		{
			public const int None = 0;
			public const int Rookie = 1;
		}

		/// <summary>
		/// Values of the requirement column.
		/// </summary>
		public static class Requirements
		{
			public const int None = 0;
			public const int General = 1;
			public const int Limited = 2;
		}

		public int store_type { get; set; }
		public int purchase_item_id { get; set; }
		public int purchase_item_type { get; set; }
		public string product_id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int price { get; set; }
		public int quantity { get; set; }
		public int purchase_max { get; set; }
		public int priority { get; set; }
		public int payment_type { get; set; }
		public int shop_type { get; set; }
		public int requirement_type { get; set; }
		public int requirement { get; set; }

		public int PaymentType
		{
			get { return payment_type; }
		}

		public ShopTypes ShopType
		{
			get { return (ShopTypes)shop_type; }
		}

		public int RequirementType
		{
			get { return requirement_type; }
		}

		public string effective_period_from { get; private set; }
		public int EffectivePeriodFrom
		{
			get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_from); }
		}

		public string effective_period_to { get; private set; }
		public int EffectivePeriodTo
		{
			get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_to); }
		}
	}
}
