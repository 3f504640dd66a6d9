/*
 * The lattice cell comes from the floored coordinates wrapped to 0..255. The fractional parts are
 * eased by a quintic fade. Gradients at the eight cell corners, picked through a shuffled
 * permutation table, are blended trilinearly. The two-argument form samples the z = 0 slice.
 */
using System;

namespace Wish
{
	/// <summary>
	/// Smooth gradient (Perlin-style) noise in 0..1, the same on every run for the same point.
	/// </summary>
	public static class Noise
	{
		private static readonly int[] Perm = BuildPermutation();

		private static int[] BuildPermutation()
		{
			int[] p = new int[256];
			for (int i = 0; i < 256; i++) p[i] = i;
			// A fixed seed of 1 and a Fisher–Yates shuffle fix the table's order.
			Random random = new Random(1);
			for (int i = 255; i > 0; i--)
			{
				int j = random.Next(i + 1);
				(p[i], p[j]) = (p[j], p[i]);
			}
			// The table is doubled to 512 entries because indices reach 511 (255 + 255 + 1) with
			// no wrap.
			int[] perm = new int[512];
			for (int i = 0; i < 512; i++) perm[i] = p[i & 255];
			return perm;
		}

		public static float GetNoise(float x, float y)
		{
			return GetNoise(x, y, 0f);
		}

		public static float GetNoise(float x, float y, float z)
		{
			int xi = (int)MathF.Floor(x) & 255, yi = (int)MathF.Floor(y) & 255, zi = (int)MathF.Floor(z) & 255;
			x -= MathF.Floor(x);
			y -= MathF.Floor(y);
			z -= MathF.Floor(z);
			float u = Fade(x), v = Fade(y), w = Fade(z);

			int a = Perm[xi] + yi, aa = Perm[a] + zi, ab = Perm[a + 1] + zi;
			int b = Perm[xi + 1] + yi, ba = Perm[b] + zi, bb = Perm[b + 1] + zi;

			float result = Lerp(w,
				Lerp(v, Lerp(u, Grad(Perm[aa], x, y, z), Grad(Perm[ba], x - 1, y, z)),
					Lerp(u, Grad(Perm[ab], x, y - 1, z), Grad(Perm[bb], x - 1, y - 1, z))),
				Lerp(v, Lerp(u, Grad(Perm[aa + 1], x, y, z - 1), Grad(Perm[ba + 1], x - 1, y, z - 1)),
					Lerp(u, Grad(Perm[ab + 1], x, y - 1, z - 1), Grad(Perm[bb + 1], x - 1, y - 1, z - 1))));
			// The raw result lies roughly in -1..1. Every lattice point gives 0, because all
			// corner offsets are zero there, which maps to 0.5.
			return Math.Clamp((result + 1f) / 2f, 0f, 1f);
		}

		private static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

		private static float Lerp(float t, float a, float b) => a + t * (b - a);

		// Dot product with one of 12 edge gradients picked by the hash.
		private static float Grad(int hash, float x, float y, float z)
		{
			int h = hash & 15;
			float u = h < 8 ? x : y;
			float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
			// For h = 5, u = x and v = z; bit 0 negates u, giving -x + z.
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}
	}
}
