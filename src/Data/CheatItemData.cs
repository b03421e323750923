/*
 * An item type whose constructor sets the inherited category_id to 6.
 */
namespace Data
{
	public class CheatItemData : ItemDataBase
	{
		public CheatItemData()
		{
			this.category_id = 6;
		}
	}
}
