// Stand-in for DOTween: UpdateType (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public enum UpdateType
	{
		Late,
		Fixed,
	}
}
