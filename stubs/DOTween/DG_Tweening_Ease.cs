// Stand-in for DOTween: Ease, the easing curves the game names, and their formulas.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// Only the curves listed are declared, and their order differs from DOTween's Ease, which
	/// starts with Unset and Linear, so their numeric values do not match it.
	/// </summary>
	public enum Ease
	{
		Linear,
		OutBounce,
		InQuad,
		InCubic,
		OutBack,
		OutExpo,
		OutSine,
		InSine,
		InExpo,
		OutQuad,
		OutCubic,
		InOutSine,
		InQuint,
		InOutBounce,
		InBack,
	}

	internal static class EaseCurves
	{
		const float Overshoot = 1.70158f;

		/// <summary>Eased progress for a time progress t in 0..1.</summary>
		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
				case Ease.InExpo: return MathF.Pow(2f, 10f * (t - 1f));
				case Ease.OutExpo: return 1f - MathF.Pow(2f, -10f * t);
				case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) * 0.5f : OutBounce(2f * t - 1f) * 0.5f + 0.5f;
				default: return -t * (t - 2f);
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
