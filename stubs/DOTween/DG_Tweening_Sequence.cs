// Stand-in for DOTween: Sequence (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed partial class Sequence : Tween
	{
	}
}
