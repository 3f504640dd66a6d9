// Stand-in for DOTween: TweenSettingsExtensions, the settings and callbacks chained on a new tween, and Sequence.Append.
namespace DG.Tweening
{
	public static partial class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		/// <summary>The stand-in's AnimationCurve has no curve to evaluate, so the default ease stands in for it.</summary>
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween => t.SetEase(Ease.OutQuad);

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.sequenceParent == null) t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && !t.started) t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && !t.started) t.loopType = loopType;
			return t.SetLoops(loops);
		}

		public static T SetRelative<T>(this T t) where T : Tween => t.SetRelative(true);

		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
		{
			if (t != null && !t.started) t.isRelative = isRelative;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
		{
			if (t != null) t.updateType = updateType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onUpdate = action;
			return t;
		}

		public static Tweener From(this Tweener t) => t.From(false);

		public static Tweener From(this Tweener t, bool isRelative)
		{
			if (t != null && !t.started) t.SetFrom(isRelative);
			return t;
		}

		public static Tweener From(this Tweener t, float fromAlphaValue)
		{
			if (t != null && !t.started) t.SetFromValue(fromAlphaValue);
			return t;
		}

		public static Tweener From(this Tweener t, Vector3 fromValue)
		{
			if (t != null && !t.started) t.SetFromValue(fromValue);
			return t;
		}

		/// <summary>
		/// Puts the tween at the sequence's current end, as DOTween does, but this stub checks only
		/// for null, while DOTween refuses a killed tween or one already in a sequence.
		/// </summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && t != null) s.Add(t, s.duration);
			return s;
		}
	}
}
