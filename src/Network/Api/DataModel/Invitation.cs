/*
 * Carries the inviting user's ID as a serializable string field.
 */
using System;

namespace Network.Api.DataModel
{
	[Serializable()]
	public class Invitation
	{
		/// <summary>
		/// 招待者ID.
		/// </summary>
		public string invitation_user_id;
	}
}
