/*
 * Serializes a Wish.Race as a fixed 4-byte Int32 of its value, and a Race? as a flag byte plus
 * that Int32, for 5 bytes either way. Deserialize simply casts the stored integer back to the
 * enum. The equality comparer works on the same integer.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class RaceFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.Race>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.Race value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.Race Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // byteSize is 4 for every Race, as GetLength states.
            byteSize = 4;
            return (global::Wish.Race)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class RaceEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.Race>
	{
		public bool Equals(global::Wish.Race x, global::Wish.Race y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.Race x)
		{
			// The hash is the underlying integer, so equal Race values share a hash.
			return (int)x;
		}
	}
    public class NullableRaceFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.Race?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.Race? value)
        {
            // The flag goes at offset and the Int32, when present, at offset+1.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // Null leaves the 4 value bytes unwritten but still reserves room for them,
                // keeping the slot at 5 bytes.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.Race? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A cleared flag means null, and the 4 bytes after it are skipped unread.
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.Race)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
