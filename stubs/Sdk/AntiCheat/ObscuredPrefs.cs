// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.Storage): src only imports the namespace (TitleScene.cs); the game's own prefs wrapper is Data.Extensions.ObscuredPrefs.
namespace CodeStage.AntiCheat.Storage
{
	/// <summary>
	/// The namespace's prefs class; no file calls any member of it.
	/// </summary>
	public static class ObscuredPrefs
	{
	}
}
