using System.Collections.Generic;
using Network.Api.DataModel;

namespace Buff
{
	/// <summary>
	/// The presents waiting in the user's present box, as the last present list reply gave them.
	/// </summary>
	public class PresentBuff
	{
		private List<Present> list = new List<Present>();

		public PresentBuff()
		{
		}

		/// <summary>
		/// A null assignment leaves an empty list, so the badge count can always be read.
		/// </summary>
		public List<Present> dataList
		{
			get { return list; }
			set { list = (value != null) ? value : new List<Present>(); }
		}
	}
}
