// Stand-in for DOTween: DOTween (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public static partial class DOTween
	{
		public static Sequence Sequence() { throw new System.NotImplementedException(); }
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) { throw new System.NotImplementedException(); }
	}
}
