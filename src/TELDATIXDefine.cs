/// <summary>
/// Engine-side definitions shared by the game's objects.
/// </summary>
public class TELDATIXDefine
{
	/// <summary>
	/// Renderer sorting layers; the names are the engine's sorting layer names.
	/// </summary>
	public enum SortingLayer
	{
		Default,
		Background,
		Field,
		Character,
		Effect,
		UI,
		Popup,
	}
}
