// Stand-in for the Unity engine: Sprite (a rectangle of a texture; its geometry is that rectangle, in units, around the pivot).
namespace UnityEngine
{
	public partial class Sprite : Object
	{
		private Vector2[] _vertices;
		private ushort[] _triangles;
		public virtual Texture2D texture { get; set; }
		public virtual Rect rect { get; set; }
		/// <summary>In pixels from the rectangle's corner, as Unity gives it.</summary>
		public virtual Vector2 pivot { get; set; }
		public virtual float pixelsPerUnit { get; set; } = 100f;
		public virtual Vector2[] vertices
		{
			get
			{
				if (_vertices != null) return _vertices;
				float ppu = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
				float x0 = -pivot.x / ppu, y0 = -pivot.y / ppu, x1 = (rect.width - pivot.x) / ppu, y1 = (rect.height - pivot.y) / ppu;
				return new[] { new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x0, y0), new Vector2(x1, y0) };
			}
		}
		public virtual ushort[] triangles => _triangles ?? new ushort[] { 0, 1, 3, 3, 2, 0 };
		public virtual Vector2[] uv
		{
			get
			{
				Vector2[] v = vertices;
				float ppu = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
				float tw = texture != null && texture.width > 0 ? texture.width : (rect.width > 0f ? rect.width : 1f);
				float th = texture != null && texture.height > 0 ? texture.height : (rect.height > 0f ? rect.height : 1f);
				var uv = new Vector2[v.Length];
				for (int i = 0; i < v.Length; i++)
					uv[i] = new Vector2((rect.x + pivot.x + v[i].x * ppu) / tw, (rect.y + pivot.y + v[i].y * ppu) / th);
				return uv;
			}
		}
		public virtual void OverrideGeometry(Vector2[] vertices, ushort[] triangles)
		{
			_vertices = vertices;
			_triangles = triangles;
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}
	}
}
