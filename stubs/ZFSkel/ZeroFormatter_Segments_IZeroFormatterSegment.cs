// Stand-in for ZeroFormatter: IZeroFormatterSegment (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Segments
{
	public partial interface IZeroFormatterSegment
	{
		bool CanDirectCopy();
		ArraySegment<byte> GetBufferReference();
		int Serialize(ref byte[] targetBytes, int offset);
	}
}
