// Stand-in for ZeroFormatter: ZeroFormatterEqualityComparer (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Comparers
{
	public static partial class ZeroFormatterEqualityComparer<T>
	{
		public static void Register(IEqualityComparer<T> comparer) { throw new System.NotImplementedException(); }
	}
}
