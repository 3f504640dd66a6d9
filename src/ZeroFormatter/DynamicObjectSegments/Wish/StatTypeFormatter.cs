/*
 * Reads and writes a Wish.StatType as a 4-byte Int32 of its value, and a StatType? as one flag
 * byte followed by that Int32. The nullable slot is 5 bytes whether or not a value is present.
 * Both lengths are constant and reported by GetLength. The comparer matches and hashes StatType
 * values by the same integer.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class StatTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.StatType>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.StatType value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.StatType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // The width is fixed: each StatType takes exactly 4 bytes.
            byteSize = 4;
            return (global::Wish.StatType)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class StatTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.StatType>
	{
		public bool Equals(global::Wish.StatType x, global::Wish.StatType y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.StatType x)
		{
			// The integer value doubles as the hash, so equal values always hash alike.
			return (int)x;
		}
	}
    public class NullableStatTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.StatType?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.StatType? value)
        {
            // The flag byte goes at offset, and when a value is present the Int32 follows at
            // offset+1.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // A null value still keeps the slot at 5 bytes, so the length returned does not
                // depend on the value.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.StatType? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // On a false flag the read stops and returns null without touching the trailing bytes.
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.StatType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
