/*
 * Converts a Wish.PlaceableTileType to and from a fixed 4-byte Int32 for ZeroFormatter, and
 * supplies an equality comparer keyed on that same integer. No nullable form of this enum is
 * defined here.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class PlaceableTileTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.PlaceableTileType>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.PlaceableTileType value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.PlaceableTileType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            return (global::Wish.PlaceableTileType)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class PlaceableTileTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.PlaceableTileType>
	{
		public bool Equals(global::Wish.PlaceableTileType x, global::Wish.PlaceableTileType y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.PlaceableTileType x)
		{
			// Hashing by the underlying integer keeps the hash consistent with ==, which also
			// compares by value.
			return (int)x;
		}
	}
}
