// Stand-in for ZeroFormatter: NullableStructFormatter (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Formatters
{
	public partial class NullableStructFormatter<TTypeResolver, T> : Formatter<TTypeResolver, T?> where TTypeResolver : ITypeResolver, new() where T : struct
	{
		public override int? GetLength() { throw new System.NotImplementedException(); }
		public override int Serialize(ref byte[] bytes, int offset, T? value) { throw new System.NotImplementedException(); }
		public override T? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
		public NullableStructFormatter(Formatter<TTypeResolver, T> innerFormatter) { }
	}
}
