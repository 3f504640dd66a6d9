// Stand-in for the Unity engine: BoxCollider2D (an axis-aligned box of size × the world scale).
namespace UnityEngine
{
	public partial class BoxCollider2D : Collider2D
	{
		public virtual Vector2 size { get; set; } = Vector2.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(WorldCenter, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0f));
			}
		}
	}
}
