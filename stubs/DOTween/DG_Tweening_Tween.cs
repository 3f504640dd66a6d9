// Stand-in for DOTween: Tween, the base of every tween; its clock, delay, loops and callbacks.
using System;

namespace DG.Tweening
{
	public abstract partial class Tween
	{
		public TweenCallback onComplete;
		internal TweenCallback onStart, onUpdate, onStepComplete;
		internal object target;
		internal float delay, duration;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal UpdateType updateType = UpdateType.Normal;
		internal bool ignoreTimeScale, isRelative, autoKill = true;
		internal bool active = true, playing = true, started, isComplete;
		internal Sequence sequenceParent;
		internal float elapsed;
		internal int completedLoops;

		/// <summary>Time of one full play, delay included (infinite loops count once).</summary>
		internal float FullDuration => delay + duration * (loops < 0 ? 1 : loops);

		/// <summary>Sets the start values, once, when the delay has passed.</summary>
		internal virtual void Startup() { }
		/// <summary>Shows the tween at the eased progress (0..1) of its current loop.</summary>
		internal abstract void Render(float easedProgress);
		/// <summary>Called when a loop ends and another starts.</summary>
		internal virtual void OnLoopEnd() { }

		internal void Advance(float dt) => Goto(elapsed + dt);

		/// <summary>Moves the clock to the given time since the tween began (delay included).</summary>
		internal void Goto(float time)
		{
			if (!active || isComplete) return;
			elapsed = time;
			if (elapsed < delay) return;
			if (!started)
			{
				started = true;
				Startup();
				onStart?.Invoke();
				if (!active) return;
			}
			float t = elapsed - delay;
			int loopsDone = duration <= 0 ? (loops < 0 ? 1 : loops) : (int)(t / duration);
			while (completedLoops < loopsDone)
			{
				completedLoops++;
				bool last = loops >= 0 && completedLoops >= loops;
				if (duration <= 0 && loops < 0) last = true;
				RenderLoop(1f, completedLoops - 1);
				onUpdate?.Invoke();
				onStepComplete?.Invoke();
				if (!active) return;
				if (last)
				{
					isComplete = true;
					playing = false;
					onComplete?.Invoke();
					if (autoKill && sequenceParent == null) active = false;
					return;
				}
				OnLoopEnd();
			}
			RenderLoop((t - completedLoops * duration) / duration, completedLoops);
			onUpdate?.Invoke();
		}

		void RenderLoop(float progress, int loopIndex)
		{
			if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) progress = 1f - progress;
			Render(EaseCurves.Evaluate(ease, progress));
		}

		/// <summary>Puts the tween back to its start, as when it was created, ready to play again.</summary>
		internal virtual void Rewind()
		{
			elapsed = 0;
			completedLoops = 0;
			isComplete = false;
			if (started) RenderLoop(0f, 0);
		}

		internal void Kill(bool complete)
		{
			if (!active) return;
			if (complete && !isComplete)
			{
				if (loops < 0) loops = completedLoops + 1;
				Goto(FullDuration);
			}
			active = false;
			playing = false;
		}

		/// <summary>True when the target is a Unity object that was destroyed.</summary>
		internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;
	}
}
