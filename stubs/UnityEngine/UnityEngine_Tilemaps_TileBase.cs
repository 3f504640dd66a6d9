// Stand-in for the Unity engine: TileBase (a tile asset; the tilemap asks it for its data when a cell is refreshed).
namespace UnityEngine.Tilemaps
{
	public abstract partial class TileBase : ScriptableObject
	{
		public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
	}
}
