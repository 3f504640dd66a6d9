// Stand-in for the Unity engine: Rect, with containment and overlap.
namespace UnityEngine
{
	public partial struct Rect
	{
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
		public Vector2 position => new Vector2(x, y);
		public Vector2 size => new Vector2(width, height);
		public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
		public Vector2 min => new Vector2(Mathf.Min(x, x + width), Mathf.Min(y, y + height));
		public Vector2 max => new Vector2(Mathf.Max(x, x + width), Mathf.Max(y, y + height));
		public bool Contains(Vector2 point) { return point.x >= min.x && point.x < max.x && point.y >= min.y && point.y < max.y; }
		public bool Overlaps(Rect other) { return other.max.x > min.x && other.min.x < max.x && other.max.y > min.y && other.min.y < max.y; }
	}
}
