// Stand-in for the Unity engine: TileData (what a tile tells the tilemap when a cell is refreshed).
namespace UnityEngine.Tilemaps
{
	public partial struct TileData
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; }
		public TileFlags flags { get; set; }
	}
}
