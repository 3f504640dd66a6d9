/*
 * Groups stateless static helpers. The cursor helpers all go through ScreenToWorld, which maps
 * pixels to world units from the main camera's orthographic size and aspect. The tile-space
 * variants then divide y by Constants.SQRT_TWO, and MousePositionInt floors that result to a tile.
 * The enemy and NPC queries share one circle query that collects each distinct parent component
 * once. The other helpers cover direction-to-transform tables, random picks, list helpers, debug
 * drawing, scene lookups and a UI open tween.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

namespace Wish
{
	public static class Utilities
	{
		// FNV-1a over the UTF-16 code units: the same on every run and machine.
		public static int GetStableHashCode(this string str)
		{
			unchecked
			{
				// FNV-1a offset basis; an empty string returns it, which as an int is -2128831035.
				uint hash = 2166136261;
				foreach (char c in str)
				{
					hash ^= c;
					// FNV prime; overflow wraps inside unchecked.
					hash *= 16777619;
				}
				// Hashes above int.MaxValue become negative ints.
				return (int)hash;
			}
		}

		public static bool Chance(float chance)
		{
			// Chance 0 is never true, and chance 1 or more is true unless value is exactly 1.
			return UnityEngine.Random.value < chance;
		}

		public static int Mod(int x, int m)
		{
			// C# % keeps the sign of x, so Mod(-1, 3) gives -1 here and then 2. An m of 0 throws.
			int r = x % m;
			return r < 0 ? r + m : r;
		}

		public static Vector2 MousePosition()
		{
			return MousePositionExact();
		}

		// Tile space: world y divided by sqrt(2).
		public static Vector2 MousePositionFloat()
		{
			Vector2 world = MousePositionExact();
			return new Vector2(world.x, world.y / Constants.SQRT_TWO);
		}

		// World point under the cursor, for an orthographic camera looking along z.
		public static Vector2 MousePositionExact()
		{
			return ScreenToWorld(Input.mousePosition);
		}

		private static Vector2 ScreenToWorld(Vector3 mouse)
		{
			Camera camera = Camera.main;
			// Without a main camera or a valid screen size, the raw pixel coordinates come back
			// unchanged.
			if (camera == null || Screen.width <= 0 || Screen.height <= 0)
				return new Vector2(mouse.x, mouse.y);
			Vector3 center = camera.transform.position;
			float halfHeight = camera.orthographicSize;
			float halfWidth = halfHeight * camera.aspect;
			// Pixels map to -1..1 around the camera. On a 1920-wide screen, x 960 gives center.x
			// and x 1920 gives center.x + halfWidth. Perspective cameras are not handled.
			return new Vector2(center.x + (mouse.x / Screen.width * 2f - 1f) * halfWidth,
				center.y + (mouse.y / Screen.height * 2f - 1f) * halfHeight);
		}

		public static Vector2Int MousePositionInt()
		{
			Vector2 pos = MousePositionFloat();
			// Floor rather than a cast, so -0.5 becomes tile -1 instead of 0.
			return new Vector2Int((int)Math.Floor(pos.x), (int)Math.Floor(pos.y));
		}

		public static List<EnemyAI> EnemyCast(Vector2 position, int radius)
		{
			return CircleCast<EnemyAI>(position, radius);
		}

		public static List<AI> NPCCast(Vector2 position, int radius)
		{
			return CircleCast<AI>(position, radius);
		}

		private static List<T> CircleCast<T>(Vector2 position, float radius)
		{
			List<T> found = new List<T>();
			// A zero direction makes this an overlap at position, and every collider of an object
			// is hit.
			foreach (RaycastHit2D hit in Physics2D.CircleCastAll(position, radius, Vector2.zero))
			{
				if (hit.collider == null) continue;
				T component = hit.collider.GetComponentInParent<T>();
				// Contains deduplicates objects that own several colliders; each check is linear
				// in the result size.
				if (component != null && !found.Contains(component))
					found.Add(component);
			}
			return found;
		}

		// The box is approximated by the circle that fits inside it.
		public static bool BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			// The angle is ignored, and the circle's diameter is the smaller side of the box.
			return Physics2D.CircleCast(origin, Mathf.Min(size.x, size.y) / 2f, direction, distance, layerMask).collider != null;
		}

		public static Quaternion RotationFromDirection(Direction direction)
		{
			switch (direction)
			{
				// North and South rotate a quarter turn; East, West and any other value keep
				// identity, with West flipped by ScaleFromDirection instead.
				case Direction.North: return Quaternion.Euler(0, 0, 90);
				case Direction.South: return Quaternion.Euler(0, 0, -90);
				default: return Quaternion.identity;
			}
		}

		// West mirrors the east-facing sprite.
		public static Vector3 ScaleFromDirection(Direction direction)
		{
			return direction == Direction.West ? new Vector3(-1, 1, 1) : new Vector3(1, 1, 1);
		}

		public static Vector3 OffsetFromDirection(Direction direction)
		{
			switch (direction)
			{
				case Direction.North: return new Vector3(0, 1, 0);
				case Direction.South: return new Vector3(0, -1, 0);
				case Direction.East: return new Vector3(1, 0, 0);
				case Direction.West: return new Vector3(-1, 0, 0);
				// Any value other than the four compass points gives no offset.
				default: return Vector3.zero;
			}
		}

		// Degrees from the positive x axis of the vector from 'from' to 'to'.
		public static float Angle(Vector2 to, Vector2 from)
		{
			return AngleFromOffset(new Vector2(to.x - from.x, to.y - from.y));
		}

		public static float AngleFromOffset(Vector2 offset)
		{
			// Result lies in -180..180 degrees; a zero offset gives 0.
			return MathF.Atan2(offset.y, offset.x) * (180f / MathF.PI);
		}

		public static float DirectionFrom(Vector2 location, Vector2 from)
		{
			// Same as Angle(location, from).
			return Angle(location, from);
		}

		public static void DrawBox(Vector3 position, Vector2 size)
		{
			// Corners run anticlockwise from bottom-left; the lines last one frame and show only
			// where debug lines are drawn.
			Vector3 a = position + new Vector3(-size.x / 2f, -size.y / 2f);
			Vector3 b = position + new Vector3(size.x / 2f, -size.y / 2f);
			Vector3 c = position + new Vector3(size.x / 2f, size.y / 2f);
			Vector3 d = position + new Vector3(-size.x / 2f, size.y / 2f);
			Debug.DrawLine(a, b, Color.red);
			Debug.DrawLine(b, c, Color.red);
			Debug.DrawLine(c, d, Color.red);
			Debug.DrawLine(d, a, Color.red);
		}

		// A descendant of parent with the given name, inactive ones included.
		public static GameObject FindObject(GameObject parent, string name)
		{
			if (parent == null) return null;
			// GetComponentsInChildren includes parent itself, so the parent matches too; the first
			// match in that order wins.
			foreach (Transform t in parent.transform.GetComponentsInChildren<Transform>(true))
			{
				if (t.name == name) return t.gameObject;
			}
			return null;
		}

		public static string RemoveWhitespace(string str)
		{
			// A null str throws from Where.
			return new string(str.Where(c => !char.IsWhiteSpace(c)).ToArray());
		}

		public static T RandomItem<T>(this List<T> list)
		{
			// The int Range excludes its maximum. An empty list gets index 0 and throws.
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		public static List<T> Clone<T>(this List<T> list)
		{
			// Shallow copy; the elements are shared.
			return new List<T>(list);
		}

		// Every loaded behaviour that implements or derives from T.
		public static List<T> Find<T>()
		{
			// FindObjectsOfType skips inactive objects.
			return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<T>().ToList();
		}

		public static void Shuffle<T>(List<T> list)
		{
			// Fisher–Yates: j may equal i, so an element can stay in place.
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				(list[i], list[j]) = (list[j], list[i]);
			}
		}

		public static Vector2 ToVector2(this Vector2Int v)
		{
			return new Vector2(v.x, v.y);
		}

		public static Vector2 ToVector2(this Vector3Int v)
		{
			return new Vector2(v.x, v.y);
		}

		// Detaches the transform from its holder so it stays in the world, in the player's scene.
		public static void SetToPlayerScene(this Transform transform)
		{
			// World position is kept; with no player, the transform moves to the scene root.
			transform.SetParent(Player.Instance != null ? Player.Instance.transform.parent : null, true);
		}

		public static void DOUIOpen(this Transform transform)
		{
			// Starts at 90% and tweens to full size over 0.15 s with an overshoot.
			transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f).SetEase(Ease.OutBack);
		}

		// Unit vector in tile space from the point 'from' to the cursor.
		public static Vector2 DirectionFromMouse(Vector3 mousePosition, Vector3 from)
		{
			Vector2 mouse = ScreenToWorld(mousePosition);
			// y is scaled into tile space as in MousePositionFloat; a zero offset normalizes to
			// zero.
			Vector2 offset = new Vector2(mouse.x - from.x, (mouse.y - from.y) / Constants.SQRT_TWO);
			return offset.normalized;
		}
	}
}
