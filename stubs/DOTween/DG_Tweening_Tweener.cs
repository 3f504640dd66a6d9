// Stand-in for DOTween: Tweener, a tween of one value from a start to an end through a getter and a setter.
using System;

namespace DG.Tweening
{
	public abstract partial class Tweener : Tween
	{
		internal bool isFrom;
		/// <summary>Makes the tween play from its end value (or the given one) to the current value, jumping there at once.</summary>
		internal abstract void SetFrom(bool relative);
		internal virtual void SetFromValue(object value) => SetFrom(false);
	}

	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		T start, end;

		public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal override void Startup()
		{
			if (isFrom) return;
			start = getter();
			if (isRelative) end = add(start, end);
		}

		internal override void Render(float easedProgress) => setter(lerp(start, end, easedProgress));

		internal override void SetFrom(bool relative)
		{
			T current = getter();
			start = relative ? add(current, end) : end;
			end = current;
			isFrom = true;
			setter(start);
		}

		internal override void SetFromValue(object value)
		{
			T current = getter();
			start = value is T v ? v : Convert(current, value);
			end = isRelative ? add(current, end) : end;
			isFrom = true;
			setter(start);
		}

		/// <summary>A float given as the from value of a colour tween is its alpha.</summary>
		static T Convert(T current, object value)
		{
			if (current is UnityEngine.Color c && value is float a)
			{
				c.a = a;
				return (T)(object)c;
			}
			throw new ArgumentException("DOTween: unsupported From value " + value);
		}
	}

	/// <summary>A tween whose rendering is given by the caller (shakes, blendable moves, rotations).</summary>
	internal sealed class CustomTweener : Tweener
	{
		readonly Action startup;
		readonly Action<float> render;

		public CustomTweener(float duration, Action startup, Action<float> render)
		{
			this.duration = duration;
			this.startup = startup;
			this.render = render;
		}

		internal override void Startup() => startup?.Invoke();
		internal override void Render(float easedProgress) => render(easedProgress);
		internal override void SetFrom(bool relative) { }
	}
}
