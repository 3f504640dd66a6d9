// Stand-in for ZeroFormatter: CacheSegment (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Segments
{
	public partial struct CacheSegment<TTypeResolver, T> where TTypeResolver : ITypeResolver, new()
	{
		public CacheSegment(DirtyTracker tracker, ArraySegment<byte> originalBytes) { }
		public T Value { get; set; }
	}
}
