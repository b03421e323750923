/*
 * Text message entry keyed by a string id rather than a number.
 */
namespace Data
{
	public class TextMessageData
	{
		public TextMessageData ()
		{
		}


		public string id { get; set; }
		public string msg { get; set; }
	}
}
