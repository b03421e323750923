	
	/// <summary>
	/// Boss02's small attack effect, with all behaviour inherited from
	/// BossNekoguruma_attack_s_base.
	/// </summary>
	public class boss02_attack_s : BossNekoguruma_attack_s_base
	{
	}
