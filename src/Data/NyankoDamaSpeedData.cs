namespace Data
{
	/// <summary>
	/// Run speed of a speed id at one grade.
	/// </summary>
	public class NyankoDamaSpeedData
	{
		public int id { get; set; }
		public int grade { get; set; }
		public int speed { get; set; }
		public int bonus { get; set; }
		public int damage_scale { get; set; }
	}
}
