	
	/// <summary>
	/// Boss04's small attack effect, with all behaviour inherited from
	/// BossNekoguruma_attack_s_base.
	/// </summary>
	public class boss04_attack_s : BossNekoguruma_attack_s_base
	{
	}
