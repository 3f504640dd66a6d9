// Stand-in for DOTween: LoopType (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public enum LoopType
	{
		Yoyo,
	}
}
