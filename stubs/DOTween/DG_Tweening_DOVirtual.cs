// Stand-in for DOTween: DOVirtual (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public static partial class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) { throw new System.NotImplementedException(); }
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) { throw new System.NotImplementedException(); }
	}
}
