/// <summary>
/// Boss grade (BossLevelData.grade); higher grades use stronger pattern sets.
/// </summary>
public enum Grade
{
	None = 0,
	Low = 1,
	Medium = 2,
	High = 3,
	Highest = 4,
}
