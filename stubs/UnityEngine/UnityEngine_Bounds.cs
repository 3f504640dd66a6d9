// Stand-in for the Unity engine: Bounds (an axis-aligned box), with containment and intersection.
namespace UnityEngine
{
	public partial struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}
		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
		}
		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}
		/// <summary>Distance along the ray to the box, or false if the ray misses it.</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float a = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, b = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (System.Math.Abs(d) < 1E-9f)
				{
					if (o < a || o > b) { distance = 0f; return false; }
					continue;
				}
				float t1 = (a - o) / d, t2 = (b - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				tMin = System.Math.Max(tMin, t1);
				tMax = System.Math.Min(tMax, t2);
				if (tMin > tMax) { distance = 0f; return false; }
			}
			if (tMax < 0f) { distance = 0f; return false; }
			distance = System.Math.Max(tMin, 0f);
			return true;
		}
	}
}
