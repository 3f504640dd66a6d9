// Stand-in for the Unity engine: Physics2D. Queries over the active colliders of the loaded objects;
// each physics step moves the bodies and sends OnTriggerEnter2D/Stay2D/Exit2D for overlapping pairs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		private static List<(Collider2D a, Collider2D b)> _touching = new List<(Collider2D, Collider2D)>();
		private static readonly Dictionary<(Type, string), MethodInfo> Handlers = new Dictionary<(Type, string), MethodInfo>();

		static Physics2D() { StandIn.FixedStep += Step; }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return CircleCast(origin, 0f, direction, distance, layerMask);
		}

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = Cast(origin, radius, direction, distance, layerMask);
			return hits.Count > 0 ? hits[0] : default;
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction)
		{
			return Cast(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers).ToArray();
		}

		private static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				// Each collider is treated as its axis-aligned bounds widened by radius on every
				// side, so a circle cast can report hits at box corners that Unity, testing the
				// real shapes, would miss.
				Vector2 lo = (Vector2)b.min - new Vector2(radius, radius), hi = (Vector2)b.max + new Vector2(radius, radius);
				float t;
				if (dir == Vector2.zero || distance <= 0f)
				{
					Vector2 p = b.ClosestPoint(origin);
					if ((p - origin).sqrMagnitude > radius * radius) continue;
					t = 0f;
				}
				else if (!RayBox(origin, dir, lo, hi, out t) || t > distance) continue;
				hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + dir * t });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		private static bool RayBox(Vector2 o, Vector2 d, Vector2 lo, Vector2 hi, out float t)
		{
			float tMin = 0f, tMax = float.PositiveInfinity;
			t = 0f;
			for (int i = 0; i < 2; i++)
			{
				float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, a = i == 0 ? lo.x : lo.y, b = i == 0 ? hi.x : hi.y;
				if (Math.Abs(di) < 1E-9f)
				{
					if (oi < a || oi > b) return false;
					continue;
				}
				float t1 = (a - oi) / di, t2 = (b - oi) / di;
				if (t1 > t2) (t1, t2) = (t2, t1);
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}

		private static List<Collider2D> ActiveColliders()
		{
			var list = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c != null && c.isActiveAndEnabled) list.Add(c);
			return list;
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
		}

		private static void Step()
		{
			float dt = Time.fixedDeltaTime > 0f ? Time.fixedDeltaTime : 0.02f;
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
				if (body != null) body.Simulate(dt);

			List<Collider2D> cols = ActiveColliders();
			var now = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					// Pairs with no trigger are skipped, so OnCollisionEnter2D and the other
					// collision messages are never sent here, unlike in Unity.
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					if (Overlap(a.bounds, b.bounds))
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
				}
			}
			var current = new HashSet<(Collider2D, Collider2D)>(now);
			var previous = new HashSet<(Collider2D, Collider2D)>(_touching);
			foreach (var pair in _touching)
				if (!current.Contains(pair)) SendPair(pair, "OnTriggerExit2D");
			foreach (var pair in now)
				SendPair(pair, previous.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			_touching = now;
		}

		private static void SendPair((Collider2D a, Collider2D b) pair, string message)
		{
			if (pair.a != null) Send(pair.a, pair.b, message);
			if (pair.b != null) Send(pair.b, pair.a, message);
		}

		private static void Send(Collider2D self, Collider2D other, string message)
		{
			var targets = new List<MonoBehaviour>(self.GetComponents<MonoBehaviour>());
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) targets.AddRange(body.GetComponents<MonoBehaviour>());
			foreach (MonoBehaviour mb in targets)
			{
				// Disabled behaviours are skipped, whereas Unity also sends trigger messages to
				// disabled MonoBehaviours.
				if (mb == null || !mb.isActiveAndEnabled) continue;
				MethodInfo m = FindHandler(mb.GetType(), message);
				if (m == null) continue;
				try
				{
					m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { other } : null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
			}
		}

		private static MethodInfo FindHandler(Type type, string name)
		{
			if (Handlers.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Collider2D))))
					{
						found = m;
						break;
					}
				}
			}
			Handlers[(type, name)] = found;
			return found;
		}
	}
}
