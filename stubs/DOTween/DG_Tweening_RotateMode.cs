// Stand-in for DOTween: RotateMode (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public enum RotateMode
	{
		Fast,
		FastBeyond360,
	}
}
