// Stand-in for DOTween: Sequence, tweens played one after another on one clock.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed partial class Sequence : Tween
	{
		readonly List<(Tween tween, float start)> children = new List<(Tween, float)>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(Tween t, float at)
		{
			DOTween.Unregister(t);
			t.sequenceParent = this;
			children.Add((t, at));
			duration = Math.Max(duration, at + t.FullDuration);
		}

		internal override void Render(float easedProgress)
		{
			float time = easedProgress * duration;
			foreach (var (tween, start) in children.ToArray())
			{
				if (!active) return;
				if (time >= start) tween.Goto(time - start);
			}
		}

		internal override void OnLoopEnd()
		{
			for (int i = children.Count - 1; i >= 0; i--) children[i].tween.Rewind();
		}

		internal override void Rewind()
		{
			OnLoopEnd();
			base.Rewind();
		}
	}
}
