// Stand-in for DOTween: TweenExtensions_Placeholder (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public static partial class TweenExtensions_Placeholder
	{
		public static void Kill(this Tween t, bool complete = false) { throw new System.NotImplementedException(); }
		public static void Restart(this Tween t) { throw new System.NotImplementedException(); }
		public static bool IsActive(this Tween t) { throw new System.NotImplementedException(); }
		public static bool IsComplete(this Tween t) { throw new System.NotImplementedException(); }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { throw new System.NotImplementedException(); }
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { throw new System.NotImplementedException(); }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { throw new System.NotImplementedException(); }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { throw new System.NotImplementedException(); }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { throw new System.NotImplementedException(); }
		public static T SetRelative<T>(this T t) where T : Tween { throw new System.NotImplementedException(); }
		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { throw new System.NotImplementedException(); }
		public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { throw new System.NotImplementedException(); }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { throw new System.NotImplementedException(); }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { throw new System.NotImplementedException(); }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { throw new System.NotImplementedException(); }
		public static Tweener From(this Tweener t) { throw new System.NotImplementedException(); }
		public static Tweener From(this Tweener t, float fromAlphaValue) { throw new System.NotImplementedException(); }
		public static Tweener From(this Tweener t, bool isRelative) { throw new System.NotImplementedException(); }
		public static Tweener From(this Tweener t, Vector3 fromValue) { throw new System.NotImplementedException(); }
		public static Sequence Append(this Sequence s, Tween t) { throw new System.NotImplementedException(); }
	}
}
