// Stand-in for DOTween: TweenExtensions, the controls of a tween (kill, restart, state queries).
namespace DG.Tweening
{
	public static partial class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			t.Kill(complete);
			DOTween.Unregister(t);
		}

		public static void Restart(this Tween t)
		{
			if (t == null || !t.active) return;
			t.Rewind();
			t.playing = true;
		}

		public static bool IsActive(this Tween t) => t != null && t.active;

		/// <summary>As in DOTween, a killed tween (auto-killed at its end too) is no longer valid and answers false.</summary>
		public static bool IsComplete(this Tween t) => t != null && t.active && t.isComplete;
	}
}
