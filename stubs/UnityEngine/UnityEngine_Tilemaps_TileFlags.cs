// Stand-in for the Unity engine: TileFlags (a locked colour or transform ignores SetColor / SetTransformMatrix).
namespace UnityEngine.Tilemaps
{
	[System.Flags]
	public enum TileFlags
	{
		None = 0,
		LockColor = 1,
		LockTransform = 2,
	}
}
