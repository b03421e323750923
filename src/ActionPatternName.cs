/// <summary>
/// Boss actions; each name is the animation state the boss cross-fades to. The codes in the boss
/// pattern master data are these values, and the first four are the fallback when a grade has no
/// pattern.
/// </summary>
public enum ActionPatternName
{
	idle = 0,
	attack_s = 1,
	attack_m = 2,
	attack_l = 3,
}
