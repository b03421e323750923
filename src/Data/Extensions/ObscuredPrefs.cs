namespace Data.Extensions
{
	/// <summary>
	/// Preference store for values kept on the device; the callers only import it by name.
	/// </summary>
	public static class ObscuredPrefs
	{
	}
}
