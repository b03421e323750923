/*
 * Pairs a castle skill id string with its text.
 */
namespace Data
{
	public class CastleSkillData
	{
		public string SkillID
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
