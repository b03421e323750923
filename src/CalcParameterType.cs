/// <summary>
/// The stat a skill value changes.
/// </summary>
public enum CalcParameterType
{
	Attack,
	Defence,
}
