// Stand-in for Forge networking: BMSUnityExtensions (closeness of two values within a threshold).
using System;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public static partial class BMSUnityExtensions
	{
		public static bool UnityNear<T>(this T self, T other, float threshold)
		{
			object a = self, b = other;
			switch (a)
			{
				case float f: return Math.Abs(f - (float)b) <= threshold;
				case double d: return Math.Abs(d - (double)b) <= threshold;
				case Vector2 v: return (v - (Vector2)b).magnitude <= threshold;
				case Vector3 v: return (v - (Vector3)b).magnitude <= threshold;
				default: return Equals(a, b);
			}
		}
	}
}
