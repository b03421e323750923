/*
 * Holds text_before and text_after strings under an id.
 */
namespace Data
{
	public class GuidTweetTextData
	{
		public int id
		{
			get;
			set;
		}

		public string text_before
		{
			get;
			set;
		}

		public string text_after
		{
			get;
			set;
		}
	}
}
