/*
 * Pairs a leftovers quantity with a cost; both are settable only within the class.
 */
namespace Data
{
	public class SummonsSoulCostData
	{

		public SummonsSoulCostData ()
		{
		}


		public int leftovers_quantity { get; private set; }
		public int cost { get; private set; }
	}
}
