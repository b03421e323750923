/*
 * Pairs a summon recipe ID with a material ID and a quantity. Outside the class the row is
 * read-only, and CreatedAt and UpdatedAt convert its date strings to int through Network.Utils.
 */
using UnityEngine;

namespace Data
{
	public class SummonsConditionData
	{
		/// <summary>召喚レシピID</summary>
		public int summons_recipe_id { get; private set; }
		/// <summary>召喚素材ID</summary>
		public int summons_material_id { get; private set; }
		/// <summary>総量</summary>
		public int quantity { get; private set; }
		/// <summary>作成日時</summary>
		public string created_at { get; private set; }
		/// <summary>修正日時</summary>
		public string updated_at { get; private set; }

		public int CreatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( created_at );
			}
		}
		public int UpdatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( updated_at );
			}
		}
	}
}
