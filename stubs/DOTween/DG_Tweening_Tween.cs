// Stand-in for DOTween: Tween (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract partial class Tween
	{
		public TweenCallback onComplete;
	}
}
