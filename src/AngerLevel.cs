/// <summary>
/// How a boss grade gets angry (BossGradeData.anger_type): None never angers; Anger30PerLow
/// angers at once when its health is at or below 30 percent, besides the normal gauge.
/// </summary>
public enum AngerLevel
{
	None = 0,
	Normal = 1,
	Anger30PerLow = 2,
}
