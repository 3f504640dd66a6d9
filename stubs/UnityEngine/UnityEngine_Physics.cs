// Stand-in for the Unity engine: Physics (3D queries against the boxes of the loaded colliders).
namespace UnityEngine
{
	public static partial class Physics
	{
		public static bool queriesHitTriggers { get; set; } = true;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return BoxCast(ray.origin, Vector3.zero, ray.direction, out hitInfo, Quaternion.identity, maxDistance, layerMask);
		}

		/// <summary>
		/// Tests each collider's axis-aligned bounds, and ignores orientation and
		/// queriesHitTriggers, unlike Unity.
		/// </summary>
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask)
		{
			hitInfo = default;
			bool hit = false;
			var ray = new Ray(center, direction);
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				b.extents += halfExtents;
				if (!b.IntersectRay(ray, out float d) || d > maxDistance || (hit && d >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				hit = true;
			}
			return hit;
		}
	}
}
