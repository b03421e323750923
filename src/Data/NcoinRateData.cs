namespace Data
{
	/// <summary>
	/// Coins shown for a store price.
	/// </summary>
	public class NcoinRateData
	{
		public int store_type { get; set; }
		public int price { get; set; }
		public int ncoin { get; set; }
	}
}
