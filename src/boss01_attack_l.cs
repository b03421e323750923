	
	/// <summary>
	/// Boss01's large attack effect, with all behaviour inherited from
	/// BossNekoguruma_attack_l_base.
	/// </summary>
	public class boss01_attack_l : BossNekoguruma_attack_l_base
	{
	}
