using System.Collections.Generic;
using Network.Api.DataModel;

namespace Buff
{
	/// <summary>
	/// The user's friend list, as the last friend/list reply gave it (ApiReqFriendList).
	/// </summary>
	public class FriendBuff
	{
		private List<Friend> list = new List<Friend>();

		public FriendBuff()
		{
		}

		/// <summary>
		/// The list itself; a null assignment (reply without friends) leaves an empty list.
		/// </summary>
		public List<Friend> dataList
		{
			get { return list; }
			set { list = (value != null) ? value : new List<Friend>(); }
		}

		// フレンド数
		public int Count
		{
			get { return list.Count; }
		}

		public Friend this[int index]
		{
			get { return list[index]; }
		}

		public void Clear()
		{
			list = new List<Friend>();
		}
	}
}
