/*
 * Tip entry: int id, name and description, all publicly settable.
 */
namespace Data
{
	public class TipsData
	{
		public TipsData ()
		{
		}


		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}
}
