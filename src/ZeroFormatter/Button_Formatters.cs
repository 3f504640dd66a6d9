/*
 * Encodes Button enum values as 4-byte integers in a byte array and decodes them again. It also
 * provides a nullable encoding and a comparer that treats two Buttons as equal when their numbers
 * match. Plain records are 4 bytes long and nullable records 5, so a record's extent is known
 * before its bytes are read.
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
        public class ButtonFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.Button>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.Button value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.Button Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                // The size is set without inspecting the bytes, because a plain Button record
                // occupies exactly 4 bytes.
                byteSize = 4;
                return (Button)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class ButtonEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.Button>
        {
            public bool Equals(global::Wish.Button x, global::Wish.Button y) => x == y;
            public int GetHashCode(global::Wish.Button x) => (Int32)x;
        }

        public class NullableButtonFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.Button>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.Button> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    // For a null Button the value bytes are not written: EnsureCapacity only makes
                    // sure the array reaches offset + 5. Writing a null at offset 20 therefore
                    // does not set bytes 21 to 24, and the method still returns 5.
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.Button> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                // The Int32 is read from offset + 1 because the first byte of the record is the
                // presence flag.
                return (Button)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
