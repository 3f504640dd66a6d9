/*
 * Encodes a Wish.PortalType as its Int32 value in 4 bytes, and a PortalType? as a has-value byte
 * followed by that Int32 in 5 bytes. Both sizes are constants, which GetLength exposes. The
 * matching comparer treats two PortalType values as equal exactly when their integers are equal,
 * and hashes by that integer.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class PortalTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.PortalType>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.PortalType value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.PortalType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // byteSize is constant: a PortalType always takes 4 bytes.
            byteSize = 4;
            return (global::Wish.PortalType)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class PortalTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.PortalType>
	{
		public bool Equals(global::Wish.PortalType x, global::Wish.PortalType y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.PortalType x)
		{
			// The hash is the integer value, in step with the == test above.
			return (int)x;
		}
	}
    public class NullablePortalTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.PortalType?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.PortalType? value)
        {
            // The has-value byte is written first; when it is true, the value follows it at
            // offset+1.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // A null entry still reserves the full 5 bytes, so the return value and GetLength
                // agree in both cases.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.PortalType? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // The flag decides the result: false gives null, true reads the Int32 stored after it.
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.PortalType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
