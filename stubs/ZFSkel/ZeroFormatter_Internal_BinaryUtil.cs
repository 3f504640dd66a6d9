// Stand-in for ZeroFormatter: BinaryUtil (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Internal
{
	public static partial class BinaryUtil
	{
		public static int WriteInt32(ref byte[] bytes, int offset, int value) { throw new System.NotImplementedException(); }
		public static int ReadInt32(ref byte[] bytes, int offset) { throw new System.NotImplementedException(); }
		public static int WriteBoolean(ref byte[] bytes, int offset, bool value) { throw new System.NotImplementedException(); }
		public static bool ReadBoolean(ref byte[] bytes, int offset) { throw new System.NotImplementedException(); }
		public static void EnsureCapacity(ref byte[] bytes, int offset, int appendLength) { throw new System.NotImplementedException(); }
	}
}
