namespace Data
{
	/// <summary>
	/// Area kinds and the names of the per-kind map data files that MapData loads.
	/// </summary>
	public partial class AreaData
	{
		/// <summary>
		/// Kind of area; the value indexes MapData's arrangement sets and MapDataName.
		/// </summary>
		public enum Type
		{
			Normal = 0,
			Boss = 1,
			Fever = 2,
			EnemyLine = 3,
		}

		/// <summary>
		/// Kind of map data file of an arrangement; the value indexes MAP_DATATYPE_SUFFIX.
		/// </summary>
		public enum MapDataType
		{
			Shape = 0,
			ItemSet = 1,
		}

		/// <summary>
		/// File name part of each area kind, in Type order.
		/// </summary>
		public static readonly string[] MapDataName = new string[] { "normal", "boss", "fever", "enemyline" };

		/// <summary>
		/// File name suffix of each map data kind, in MapDataType order.
		/// </summary>
		public static readonly string[] MAP_DATATYPE_SUFFIX = new string[] { "_shape", "_itemset" };
	}
}
