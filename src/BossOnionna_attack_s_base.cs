/// <summary>
/// Small bullet that uses the shared arc-then-slide movement unchanged.
/// </summary>
public class BossOnionna_attack_s_base : BossOnionna_attack_base
{
}
