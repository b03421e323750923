// Stand-in for Unity (UnityEditor): src/RoadCreater.cs imports the namespace `UnityEditor` and uses none of its
// members; a namespace exists only through a type in it, so this file holds one empty internal class.
namespace UnityEditor
{
	internal static class EditorNamespaceAnchor
	{
	}
}
