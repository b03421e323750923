using Data;

namespace Network.Api.DataModel
{
	/// <summary>
	/// Shop product entry. effective_limit is an expiry value.
	/// </summary>
	[System.SerializableAttribute()]
	public class PurchaseItem 
	{
		/// <summary>
		/// Purchase items that code names directly (RunGame's continue offer); the value is the
		/// purchase_item_id handed to PurchaseManager.Activate. The sources name no id for the
		/// 3000-jewel pack, so it is listed under id 3000 and the master data must use that id.
		/// </summary>
		public enum Identify
		{
			Jewel3000 = 3000,
		}

		/// <summary>
		/// 商品タイプ
		/// </summary>
		public int purchase_item_type;
		/// <summary>
		/// 商品ID
		/// </summary>
		public int purchase_item_id;
		/// <summary>
		/// 商品名
		/// </summary>
		public string name;
		/// <summary>
		/// 商品数量
		/// </summary>
		public int quantity;
		/// <summary>
		/// 購入可能回数
		/// </summary>
		public int purchase_max;
		/// <summary>
		/// 価格
		/// </summary>
		public int price;
		/// <summary>
		/// 表示優先度
		/// </summary>
		public int priority;
		/// <summary>
		/// 有効期限
		/// </summary>
		public int effective_limit;
	}
}
