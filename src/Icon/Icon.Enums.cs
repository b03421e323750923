namespace Icon
{
	public enum Category
	{
		Character,
		Pet,
		Accessory,
		Boss,
		Item,
		SummonsRecipe,
		Shop,
		/// <summary>
		/// Length counts the categories before it (7), so it must stay last.
		/// </summary>
		Length,
		/// <summary>
		/// Enemy labels (SummonName) have no icon of their own, so Enemy sits after Length, outside the
		/// icon tables.
		/// </summary>
		Enemy,
	}
	
	public enum Size
	{
		L,
		S,
		Label,
        SS,
        SS2,
		/// <summary>
		/// Length counts the sizes before it (5), so it must stay last.
		/// </summary>
		Length,
	}
}
