// Stand-in for the Unity engine: ITilemap (the tilemap as a tile sees it while giving its data).
namespace UnityEngine.Tilemaps
{
	public partial class ITilemap
	{
		internal ITilemap(Tilemap tilemap) { this.tilemap = tilemap; }
		internal Tilemap tilemap { get; }
		public TileBase GetTile(Vector3Int position) { return tilemap.GetTile<TileBase>(position); }
	}
}
