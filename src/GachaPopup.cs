/// <summary>
/// The summon (gacha) result: what kind of thing a summon result carries.
/// </summary>
public class GachaPopup
{
	/// <summary>
	/// Kind of a summon result, checked in this order: character, bird, accessory, item, gold.
	/// </summary>
	public enum CategoryType
	{
		INVALID = 0,
		NYANKO = 1,	// ねこ
		TORI = 2,	// 狛神
		SOUBI = 3,	// 装備
		ITEM = 4,	// アイテム
		GOLD = 5,	// ゴールド
	}
}
