// Stand-in for DOTween: DOVirtual, tweens with no target (delayed calls and plain values).
namespace DG.Tweening
{
	public static partial class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			var t = new CustomTweener(delay, null, _ => { });
			t.ease = Ease.Linear;
			t.ignoreTimeScale = ignoreTimeScale;
			t.onStepComplete = callback;
			return DOTween.Register(t);
		}

		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return DOTween.Register(new CustomTweener(duration, null, p => onVirtualUpdate(from + (to - from) * p)));
		}
	}
}
