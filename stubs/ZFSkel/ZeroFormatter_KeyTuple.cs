// Stand-in for ZeroFormatter: KeyTuple (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter
{
	public partial struct KeyTuple<T1, T2, T3>
	{
		public KeyTuple(T1 item1, T2 item2, T3 item3) { }
	}
	public partial struct KeyTuple<T1, T2>
	{
		public KeyTuple(T1 item1, T2 item2) { }
		public T1 Item1 { get; set; }
		public T2 Item2 { get; set; }
	}
}
