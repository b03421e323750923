/// <summary>
/// Base of the rules a reward can be given by. Their ids are passed to Icon.Initialize as
/// plain numbers.
/// </summary>
public class RuleBase
{
	/// <summary>Rule ids; NONE is no rule.</summary>
	public static class eParam_ID
	{
		public const int NONE = 0;
	}

	public RuleBase()
	{
		ParamId = eParam_ID.NONE;
	}

	public RuleBase(int paramId)
	{
		ParamId = paramId;
	}

	public int ParamId { get; protected set; }
}
