// Stand-in for ZeroFormatter: NullableEqualityComparer (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Comparers
{
	public partial class NullableEqualityComparer<T> : IEqualityComparer<T?> where T : struct
	{
		public bool Equals(T? x, T? y) { throw new System.NotImplementedException(); }
		public int GetHashCode(T? x) { throw new System.NotImplementedException(); }
	}
}
