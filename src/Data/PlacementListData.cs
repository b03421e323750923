namespace Data
{
	/// <summary>
	/// Ad placement name and the moment it is shown.
	/// </summary>
	public class PlacementListData
	{
		public int id { get; set; }
		public string placement { get; set; }
		public string ShowTiming { get; set; }
	}
}
