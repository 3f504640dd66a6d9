/*
 * Stores BuffType enum values as raw Int32 numbers in a byte buffer and reads them back, with a
 * separate nullable variant and an IEqualityComparer that works on the numeric value. The nullable
 * variant wraps the same 4-byte integer in a 5-byte record whose first byte says whether a value
 * follows.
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
        public class BuffTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.BuffType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.BuffType value)
            {
                // The enum is cast to Int32 before writing, so the stored bytes hold the member's
                // number rather than its name; renumbering BuffType members changes what
                // previously written bytes decode to.
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.BuffType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (BuffType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class BuffTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.BuffType>
        {
            public bool Equals(global::Wish.BuffType x, global::Wish.BuffType y) => x == y;
            public int GetHashCode(global::Wish.BuffType x) => (Int32)x;
        }

        public class NullableBuffTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.BuffType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.BuffType> value)
            {
                // The presence flag is written before the branch, so a reader can decide from the
                // first byte alone whether the next four bytes hold a BuffType.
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

            public override global::System.Nullable<global::Wish.BuffType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                // byteSize is fixed at 5 before the flag is checked, so null and non-null records
                // advance the reader by the same amount.
                byteSize = 5;
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (BuffType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
