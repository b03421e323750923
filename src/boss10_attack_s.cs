using UnityEngine;

public class boss10_attack_s : AttackEffect {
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
