/// <summary>
/// Shared definitions of the game's core data.
/// </summary>
public class CoreInfoData
{
	/// <summary>
	/// object_type of a purchase item's contents (purchase_item_contents).
	/// </summary>
	public enum PurchaseObjType
	{
		TYPE_NONE = 0,
		/// <summary>Initial party slot.</summary>
		TYPE_PARTY = 1,
		/// <summary>Item.</summary>
		TYPE_ITEM = 6,
		/// <summary>Helper (CPU) character.</summary>
		TYPE_CPU = 7,
		/// <summary>Jewels bought for real money.</summary>
		TYPE_JEWEL = 6,
	}
}
