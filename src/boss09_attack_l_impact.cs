using UnityEngine;

/// <summary>
/// Impact effect that adds nothing to AttackEffect; both overrides only call the base.
/// </summary>
public class boss09_attack_l_impact : AttackEffect {
    /// <summary>
    /// 呼び出し。
    /// </summary>
    protected override void init() {
		base.init();
    }

	protected override void normalProc()
	{
		base.normalProc();
	}
}
