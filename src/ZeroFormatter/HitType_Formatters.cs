/*
 * Serializes HitType into a byte buffer as its Int32 number and back again. A nullable form stores
 * a presence byte ahead of the number. A comparer uses the number for both equality and hashing.
 * The plain record spans 4 bytes and the nullable record 5, whether or not a value is present.
 */
using System;
using System.Collections.Generic;
using Wish;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;

namespace ZeroFormatter
{
    namespace DynamicObjectSegments.Wish
    {
        public class HitTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.HitType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.HitType value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.HitType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                // Any Int32 read here becomes a HitType, whether or not a declared member has that
                // number.
                return (HitType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class HitTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.HitType>
        {
            public bool Equals(global::Wish.HitType x, global::Wish.HitType y) => x == y;
            public int GetHashCode(global::Wish.HitType x) => (Int32)x;
        }

        public class NullableHitTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.HitType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                // Five bytes: one for the presence flag and four for the HitType's Int32.
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.HitType> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    // The else branch grows the buffer to offset + 5 without writing a value, so a
                    // null at offset 0 still reserves bytes 1 to 4 and the method returns 5.
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.HitType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (HitType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
