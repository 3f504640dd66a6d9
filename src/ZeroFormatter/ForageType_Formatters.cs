/*
 * Handles binary storage of ForageType values. Each value is written as its Int32 number in 4
 * bytes, and a nullable value gets one extra leading byte that records whether a number follows. A
 * comparer matches values by number. Records are fixed-size, 4 or 5 bytes, whatever value is
 * stored.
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
        public class ForageTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.ForageType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                // GetLength returns 4, the same size Deserialize reports, because the encoding is
                // exactly one Int32.
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.ForageType value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.ForageType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (ForageType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class ForageTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.ForageType>
        {
            public bool Equals(global::Wish.ForageType x, global::Wish.ForageType y) => x == y;
            public int GetHashCode(global::Wish.ForageType x) => (Int32)x;
        }

        public class NullableForageTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.ForageType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.ForageType> value)
            {
                // Write order matters: the flag occupies offset and the value must start at offset
                // + 1, which is where Deserialize reads the integer back.
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.ForageType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                // A false flag short-circuits to null, and the value bytes after it are ignored
                // whatever they hold.
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (ForageType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
