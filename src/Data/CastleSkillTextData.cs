/*
 * Pairs a castle skill message id string with its text.
 */
namespace Data
{
	public class CastleSkillTextData
	{
		public string SkillMsgID
		{
			get;
			set;
		}

		public string Text
		{
			get;
			set;
		}
	}
}
