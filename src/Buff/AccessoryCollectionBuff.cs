namespace Buff
{
	/// <summary>
	/// One entry of the accessory collection (図鑑): the accessory id as the master-data key
	/// (zero-padded to five digits) and the unix time it was first obtained.
	/// </summary>
	public class AccessoryCollectionBuff
	{
		public AccessoryCollectionBuff()
		{
			ID = string.Empty;
			Date = 0;
		}

		// アクセサリーID (マスターデータのキー)
		public string ID { get; set; }

		// 入手日時 (unix time)
		public int Date { get; set; }
	}
}
