// Stand-in for ZeroFormatter: Formatter (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Formatters
{
	public static partial class Formatter
	{
		public static void RegisterCollection<TTypeResolver, TElement, TCollection>() where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static void RegisterDictionary<TTypeResolver, TKey, TValue>() where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static void RegisterKeyTuple<TTypeResolver, T1, T2>() where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static void RegisterKeyTuple<TTypeResolver, T1, T2, T3>() where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
		public static void RegisterList<TTypeResolver, T>() where TTypeResolver : ITypeResolver, new() { throw new System.NotImplementedException(); }
	}
	public abstract partial class Formatter<TTypeResolver, T> where TTypeResolver : ITypeResolver, new()
	{
		public static Formatter<TTypeResolver, T> Default { get; set; }
		public static void Register(Formatter<TTypeResolver, T> formatter) { throw new System.NotImplementedException(); }
		public abstract int? GetLength();
		public abstract int Serialize(ref byte[] bytes, int offset, T value);
		public abstract T Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize);
		public virtual bool NoUseDirtyTracker { get; set; }
	}
}
