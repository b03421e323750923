/// <summary>
/// How a skill value changes a stat: Add adds it, Mul adds that percent of the default stat.
/// </summary>
public enum CalcType
{
	Add,
	Mul,
}
