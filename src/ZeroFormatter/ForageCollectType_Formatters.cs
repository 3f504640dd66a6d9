/*
 * Gives ForageCollectType a compact binary form and a comparer. The plain formatter copies the
 * enum's integer into 4 bytes, and the nullable formatter writes a flag byte followed by those 4
 * bytes. The comparer tests equality and hashes on the integer. Serialize and Deserialize in each
 * formatter share one layout, so changing one without the other would misread data already
 * written.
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
        public class ForageCollectTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.ForageCollectType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.ForageCollectType value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.ForageCollectType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (ForageCollectType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class ForageCollectTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.ForageCollectType>
        {
            public bool Equals(global::Wish.ForageCollectType x, global::Wish.ForageCollectType y) => x == y;
            /// <summary>
            /// The numeric value serves directly as the hash code, so a ForageCollectType of 3
            /// hashes to 3.
            /// </summary>
            public int GetHashCode(global::Wish.ForageCollectType x) => (Int32)x;
        }

        public class NullableForageCollectTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.ForageCollectType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.ForageCollectType> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    // Example: the value 4 written at offset 0 gives a true flag at byte 0 and the
                    // integer 4 in bytes 1 to 4; the method returns 5 in both branches.
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.ForageCollectType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                // The record size is reported as 5 whether the flag is true or false, matching the
                // fixed length Serialize produced.
                byteSize = 5;
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (ForageCollectType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
