// Stand-in for the Unity engine: RaycastHit2D (2D query result; true when something was hit).
namespace UnityEngine
{
	public partial struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
}
