namespace Data
{
	/// <summary>
	/// One thing a shop item gives: object_type says what, object_id which, quantity how many.
	/// </summary>
	public class PurchaseItemContentsData
	{
		public int purchase_item_id { get; set; }
		public int object_type { get; set; }
		public int object_id { get; set; }
		public int quantity { get; set; }
	}
}
