/// <summary>
/// The effects shown over the player when a defensive skill triggers.
/// </summary>
public class EffectWindow
{
	/// <summary>
	/// The effect ids; the values are common effect ids (CommonEffectID).
	/// </summary>
	public enum EffectID
	{
		Guts = (int)CommonEffectID.Guts,
		LatentEnergy = (int)CommonEffectID.LatentEnergy,
	}
}
