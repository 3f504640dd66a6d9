// Stand-in for ZeroFormatter: ObjectSegmentHelper (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Segments
{
	public static partial class ObjectSegmentHelper
	{
		public static int SerializeFromFormatter<TTypeResolver, T>(ref byte[] bytes, int startOffset, int offset, int index, T value) where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static int WriteSize(ref byte[] bytes, int startOffset, int lastOffset, int lastIndex) { throw new System.NotImplementedException(); }
		public static T GetFixedProperty<TTypeResolver, T>(ArraySegment<byte> bytes, int index, int lastIndex, byte[] extraBytes, DirtyTracker tracker) where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static void SetFixedProperty<TTypeResolver, T>(ArraySegment<byte> bytes, int index, int lastIndex, byte[] extraBytes, T value, DirtyTracker tracker) where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static int SerializeFixedLength<TTypeResolver, T>(ref byte[] targetBytes, int startOffset, int offset, int index, int lastIndex, ArraySegment<byte> originalBytes, byte[] extraBytes, DirtyTracker tracker) where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static byte[] CreateExtraFixedBytes(int binaryLastIndex, int schemaLastIndex, int[] elementSizes) { throw new System.NotImplementedException(); }
		public static int DirectCopyAll(ArraySegment<byte> originalBytes, ref byte[] targetBytes, int offset) { throw new System.NotImplementedException(); }
		public static ArraySegment<byte> GetSegment(ArraySegment<byte> originalBytes, int index, int lastIndex, DirtyTracker tracker) { throw new System.NotImplementedException(); }
		public static int SerializeCacheSegment<TTypeResolver, T>(ref byte[] targetBytes, int startOffset, int offset, int index, ref CacheSegment<TTypeResolver, T> segment) where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static T DeserializeSegment<TTypeResolver, T>(ArraySegment<byte> originalBytes, int index, int lastIndex, DirtyTracker tracker) where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static int SerializeSegment<TTypeResolver, T>(ref byte[] targetBytes, int startOffset, int offset, int index, T segment) where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
	}
}
