/*
 * Writes and reads a Wish.MapType as the 4-byte Int32 of its underlying value, and a nullable
 * MapType as a flag byte plus those 4 bytes, always 5 bytes in total. Because both lengths are
 * constant, GetLength reports them up front. The equality comparer matches and hashes by the same
 * integer.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class MapTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.MapType>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.MapType value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.MapType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // byteSize is set before the read because every MapType occupies exactly 4 bytes.
            byteSize = 4;
            return (global::Wish.MapType)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class MapTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.MapType>
	{
		public bool Equals(global::Wish.MapType x, global::Wish.MapType y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.MapType x)
		{
			// The hash is the enum's integer, so two MapType values collide only when they are
			// equal.
			return (int)x;
		}
	}
    public class NullableMapTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.MapType?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.MapType? value)
        {
            // The flag byte comes first; the integer, when present, starts one byte later at
            // offset+1.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // Even when the value is null the slot keeps its 5-byte length, so readers can
                // skip it without looking at the flag.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.MapType? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag ends the read with null; the 4 bytes after it are never read.
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.MapType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
