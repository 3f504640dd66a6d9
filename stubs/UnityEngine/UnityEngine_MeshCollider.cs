// Stand-in for the Unity engine: MeshCollider (its box is the mesh's, placed by the transform).
namespace UnityEngine
{
	public partial class MeshCollider : Collider
	{
		public virtual Mesh sharedMesh { get; set; }
		public override Bounds bounds
		{
			get
			{
				if (sharedMesh == null) return base.bounds;
				Bounds local = sharedMesh.bounds;
				Vector3 scale = transform.lossyScale;
				Vector3 size = Vector3.Scale(local.size, scale);
				return new Bounds(transform.position + Vector3.Scale(local.center, scale), new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z)));
			}
		}
	}
}
