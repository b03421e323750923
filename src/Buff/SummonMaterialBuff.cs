namespace Buff
{
	/// <summary>
	/// The user's summon materials (召喚素材, ids 12 to 17) by item id. Filled by
	/// ApiReqSummonsMaterialList and spent by ApiReqSummonsDo.
	/// </summary>
	public class SummonMaterialBuff : ItemNumBuff
	{
		public SummonMaterialBuff()
		{
		}
	}
}
