/// <summary>
/// Small attack effect that adds nothing to the base AttackEffect behaviour.
/// </summary>
public class BossNekoguruma_attack_s_base : AttackEffect
{
}
