/// <summary>
/// Prefab names of the common effects, indexed by effect id (CommonEffectID), and where the
/// effect prefabs are loaded from.
/// </summary>
public class EffectDefine
{
	/// <summary>Resources folder of the common effect prefabs.</summary>
	public const string CommonEffectPath = "GamePrefabs/Effects/";

	/// <summary>Resources path of a boss's own effects: boss name, then effect name.</summary>
	public const string BossEffectPathFormat = "GamePrefabs/BossData/{0}/{1}";

	/// <summary>Boss effects take the ids from 100 on (100 + 10 * enemy id).</summary>
	public const int SpecialEffectTopId = 100;

	private static readonly string[] commonEffects = createCommonEffects();

	/// <summary>
	/// The name of each common effect; the index is its id. The names are the CommonEffectID
	/// names, so a prefab's file name matches its id.
	/// </summary>
	public static string[] CommonEffects
	{
		get { return commonEffects; }
	}

	private static string[] createCommonEffects()
	{
		string[] names = new string[(int)CommonEffectID.Num];
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = ((CommonEffectID)i).ToString();
		}
		return names;
	}
}
