// Stand-in for the Unity engine: Collider2D (bounds from the transform; the body is the Rigidbody2D on it or a parent).
namespace UnityEngine
{
	public partial class Collider2D : Behaviour
	{
		public virtual Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		public virtual bool isTrigger { get; set; }
		public virtual Vector2 offset { get; set; }
		public virtual Bounds bounds => new Bounds(WorldCenter, Vector3.zero);

		internal Vector3 WorldCenter
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
			}
		}
	}
}
