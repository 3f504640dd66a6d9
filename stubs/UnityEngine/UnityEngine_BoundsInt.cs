// Stand-in for the Unity engine: BoundsInt (a box of cells, min inclusive, max exclusive).
namespace UnityEngine
{
	public partial struct BoundsInt
	{
		public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }
		public Vector3Int position { get; set; }
		public Vector3Int size { get; set; }
		public Vector3Int min => position;
		public Vector3Int max => position + size;
		public bool Contains(Vector3Int p)
		{
			return p.x >= min.x && p.y >= min.y && p.z >= min.z && p.x < max.x && p.y < max.y && p.z < max.z;
		}
	}
}
