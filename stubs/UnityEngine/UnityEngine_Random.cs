// Stand-in for the Unity engine: Random, over System.Random.
namespace UnityEngine
{
	public static partial class Random
	{
		private static System.Random _rng = new System.Random();
		/// <summary>
		/// The same seed gives a different sequence from Unity's, which uses its own generator.
		/// </summary>
		public static void InitState(int seed) { _rng = new System.Random(seed); }
		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive) return minInclusive;
			return minInclusive < maxExclusive ? _rng.Next(minInclusive, maxExclusive) : maxExclusive + 1 + _rng.Next(minInclusive - maxExclusive);
		}
		public static float value => (float)(_rng.Next(0, 16777217) / 16777216.0);
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = _rng.NextDouble() * System.Math.PI * 2, radius = System.Math.Sqrt(_rng.NextDouble());
				return new Vector2((float)(System.Math.Cos(angle) * radius), (float)(System.Math.Sin(angle) * radius));
			}
		}
		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
		{
			Color c = Color.HSVToRGB(Mathf.Lerp(hueMin, hueMax, value), Mathf.Lerp(saturationMin, saturationMax, value), Mathf.Lerp(valueMin, valueMax, value));
			c.a = Mathf.Lerp(alphaMin, alphaMax, value);
			return c;
		}
	}
}
