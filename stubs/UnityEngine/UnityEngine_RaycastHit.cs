// Stand-in for the Unity engine: RaycastHit (3D query result).
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}
}
