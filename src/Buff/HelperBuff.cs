using System.Collections.Generic;
using Network.Api.DataModel;

namespace Buff
{
	/// <summary>
	/// The helpers offered before a quest, as the last quest/list_helper reply gave them.
	/// </summary>
	public class HelperBuff
	{
		private List<HelperFriend> list = new List<HelperFriend>();

		public HelperBuff()
		{
		}

		/// <summary>
		/// A null assignment leaves an empty list, so readers can always take Count.
		/// </summary>
		public List<HelperFriend> dataList
		{
			get { return list; }
			set { list = (value != null) ? value : new List<HelperFriend>(); }
		}
	}
}
