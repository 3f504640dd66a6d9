// Stand-in for DOTween: DOTween, the manager that advances every live tween each frame, and its factories.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public static partial class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static float lastUnscaledDelta = 1f / 60f;

		static DOTween()
		{
			StandIn.FrameUpdate += () => UpdateAll(false);
			StandIn.FixedStep += () => UpdateAll(true);
		}

		public static Sequence Sequence() => Register(new Sequence());

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			Color end = default;
			end.a = endValue;
			return Register(new TweenerCore<Color>(getter, setter, end, duration, (a, b, t) =>
			{
				Color c = a;
				c.a = a.a + (b.a - a.a) * t;
				return c;
			}, (a, b) =>
			{
				Color c = a;
				c.a = a.a + b.a;
				return c;
			}));
		}

		internal static T Register<T>(T t) where T : Tween
		{
			tweens.Add(t);
			return t;
		}

		internal static void Unregister(Tween t) => tweens.Remove(t);

		/// <summary>Kills every tween whose target is the given object; the count killed.</summary>
		internal static int KillTarget(object target, bool complete)
		{
			int count = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && ReferenceEquals(t.target, target))
				{
					t.Kill(complete);
					count++;
				}
			}
			tweens.RemoveAll(t => !t.active);
			return count;
		}

		/// <summary>Drops every tween without callbacks, so a test starts afresh (for StandIn.Reset).</summary>
		internal static void Clear()
		{
			foreach (Tween t in tweens) t.active = false;
			tweens.Clear();
		}

		static void UpdateAll(bool fixedStep)
		{
			float scaled = fixedStep ? Time.fixedDeltaTime : Time.deltaTime;
			float unscaled;
			// Unscaled time is worked out from the scaled delta here. At a time scale of zero,
			// frame tweens reuse the last such value and fixed-step tweens get none, whereas
			// DOTween reads Unity's real unscaled time.
			if (Time.timeScale > 0f)
			{
				unscaled = scaled / Time.timeScale;
				if (!fixedStep) lastUnscaledDelta = unscaled;
			}
			else unscaled = fixedStep ? 0f : lastUnscaledDelta;

			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || !t.playing || (t.updateType == UpdateType.Fixed) != fixedStep) continue;
				if (t.TargetDestroyed)
				{
					t.active = false;
					continue;
				}
				try
				{
					t.Advance(t.ignoreTimeScale ? unscaled : scaled);
				}
				catch (Exception e)
				{
					t.active = false;
					Debug.LogError("DOTween: a tween was killed by an error in it: " + e);
				}
			}
			tweens.RemoveAll(t => !t.active);
		}
	}
}
