/*
 * An item type with category_id set to 8 and the how-to-get text empty by default.
 */
namespace Data
{
	public class EvolutionMaterialData : ItemDataBase
	{
		public string how_to_get_text
		{
			get;
			set;
		}

		public EvolutionMaterialData()
		{
			this.category_id = 8;
			this.how_to_get_text = string.Empty;
		}
	}
}
