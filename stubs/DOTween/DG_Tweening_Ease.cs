// Stand-in for DOTween: Ease (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutBounce,
		InQuad,
		InCubic,
		OutBack,
		OutExpo,
		OutSine,
		InSine,
		InExpo,
		OutQuad,
		OutCubic,
		InOutSine,
		InQuint,
		InOutBounce,
		InBack,
	}
}
