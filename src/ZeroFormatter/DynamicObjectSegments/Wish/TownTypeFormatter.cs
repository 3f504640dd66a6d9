/*
 * Turns a Wish.TownType into a fixed 4-byte Int32 of its value and back, for ZeroFormatter. A
 * TownType? uses a 5-byte slot: a has-value byte, then the 4-byte integer. The equality comparer
 * uses that same integer, so equality and hashing agree with how values are stored.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class TownTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TownType>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.TownType value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.TownType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // byteSize is always 4, the constant that GetLength reports.
            byteSize = 4;
            return (global::Wish.TownType)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class TownTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.TownType>
	{
		public bool Equals(global::Wish.TownType x, global::Wish.TownType y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.TownType x)
		{
			// Equal TownType values share a hash because both come from the underlying integer.
			return (int)x;
		}
	}
    public class NullableTownTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TownType?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.TownType? value)
        {
            // The flag is written first at offset, and a present value follows at offset+1.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // Null writes only the flag but still makes room for the whole 5-byte slot, so
                // Serialize returns 5 in both branches.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.TownType? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag returns null; the value bytes after it are not read.
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.TownType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
