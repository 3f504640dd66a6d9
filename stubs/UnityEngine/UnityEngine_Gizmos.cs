// Stand-in for the Unity engine: Gizmos (editor drawing; nothing to draw here).
namespace UnityEngine
{
	public static partial class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
