/*
 * Handles Wish.ShoppingCenterType for ZeroFormatter as the Int32 of its underlying value, stored
 * in 4 bytes. The nullable form adds a leading flag byte, so a ShoppingCenterType? always takes 5
 * bytes whether it holds a value or not. The equality comparer compares and hashes by the integer,
 * in step with that stored form.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ShoppingCenterTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.ShoppingCenterType>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.ShoppingCenterType value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.ShoppingCenterType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // Always 4 bytes consumed, the fixed length GetLength gives.
            byteSize = 4;
            return (global::Wish.ShoppingCenterType)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class ShoppingCenterTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.ShoppingCenterType>
	{
		public bool Equals(global::Wish.ShoppingCenterType x, global::Wish.ShoppingCenterType y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.ShoppingCenterType x)
		{
			// The hash is the integer the enum stores, which is consistent with the equality check
			// above.
			return (int)x;
		}
	}
    public class NullableShoppingCenterTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.ShoppingCenterType?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.ShoppingCenterType? value)
        {
            // The has-value byte comes first; when HasValue is true, the integer is written after
            // it at offset+1.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // For null, only the flag is written, but the buffer is still sized for the full
                // 5-byte slot so that both branches return 5.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.ShoppingCenterType? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag gives null; a true flag reads the Int32 from offset+1.
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.ShoppingCenterType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
