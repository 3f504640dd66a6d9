// Stand-in for ZeroFormatter: ZeroFormatterSerializer (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter
{
	public static partial class ZeroFormatterSerializer
	{
		public static byte[] Serialize<T>(T obj) { throw new System.NotImplementedException(); }
		public static T Deserialize<T>(byte[] bytes) { throw new System.NotImplementedException(); }
	}
}
