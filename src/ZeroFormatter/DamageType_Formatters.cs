/*
 * Provides the byte encoding for DamageType through three types. A plain formatter writes the
 * enum's Int32 value in 4 bytes, and a nullable formatter adds a leading presence byte for a
 * 5-byte record. An equality comparer works on that same integer. Each formatter's Deserialize
 * mirrors its Serialize, reading from the given offset and reporting the fixed size through
 * byteSize.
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
        public class DamageTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.DamageType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                // A non-null length of 4 marks the DamageType encoding as fixed-size.
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.DamageType value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.DamageType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (DamageType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class DamageTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.DamageType>
        {
            public bool Equals(global::Wish.DamageType x, global::Wish.DamageType y) => x == y;
            /// <summary>
            /// Using the underlying integer as the hash keeps hashing consistent with Equals, which
            /// compares the values directly.
            /// </summary>
            public int GetHashCode(global::Wish.DamageType x) => (Int32)x;
        }

        public class NullableDamageTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.DamageType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.DamageType> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    // The value goes one byte past offset, after the flag; a DamageType of 5
                    // written at offset 8 lands in bytes 9 through 12.
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.DamageType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                // When the flag byte reads false, the method returns null without reading the
                // following four bytes.
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (DamageType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
