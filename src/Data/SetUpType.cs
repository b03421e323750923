namespace Data
{
	/// <summary>
	/// Where a character is placed; stored as the position number of the character.
	/// </summary>
	public enum SetUpType
	{
		None = 0,
		Shutujin = 1,
		Castellan = 3,
		Battle = 2,
	}
}
