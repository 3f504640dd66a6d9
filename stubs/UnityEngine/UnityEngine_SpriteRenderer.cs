// Stand-in for the Unity engine: SpriteRenderer (keeps its state; draws nothing).
namespace UnityEngine
{
	public partial class SpriteRenderer : Renderer
	{
		public virtual Sprite sprite { get; set; }
		public virtual Color color { get; set; } = Color.white;
		public virtual Vector2 size { get; set; } = Vector2.one;
		public virtual bool flipX { get; set; }
		public virtual bool flipY { get; set; }
	}
}
