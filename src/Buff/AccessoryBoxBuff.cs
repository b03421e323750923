namespace Buff
{
	/// <summary>
	/// One equipment slot (box) of the user: the box number and the sequence id of the equipment
	/// set in it (0 = empty slot). UserData.AccessoryBox holds one per filled box.
	/// </summary>
	public class AccessoryBoxBuff
	{
		public AccessoryBoxBuff()
		{
			ID = 0;
			SequenceId = 0;
		}

		// 装備枠ID
		public int ID { get; set; }

		// 装備しているアクセサリーのシーケンスID (0 = 空き)
		public int SequenceId { get; set; }
	}
}
