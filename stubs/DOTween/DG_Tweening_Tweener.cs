// Stand-in for DOTween: Tweener (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract partial class Tweener : Tween
	{
	}
}
