/*
 * Reads and writes FoliageType enum values in a byte buffer at a caller-supplied offset, and
 * compares FoliageType values by number. Plain values use a fixed 4-byte Int32, and nullable ones
 * use a 5-byte record of a flag followed by the Int32. Because each record has a fixed size, the
 * same offset arithmetic holds for writing and reading.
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
        public class FoliageTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.FoliageType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.FoliageType value)
            {
                // Serialize returns the result of WriteInt32 directly, and the value is written as
                // its numeric member number.
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.FoliageType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                // Any Int32 found here becomes a FoliageType, including numbers that no declared
                // member uses, since the cast does not validate.
                return (FoliageType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class FoliageTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.FoliageType>
        {
            public bool Equals(global::Wish.FoliageType x, global::Wish.FoliageType y) => x == y;
            public int GetHashCode(global::Wish.FoliageType x) => (Int32)x;
        }

        public class NullableFoliageTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.FoliageType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.FoliageType> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    // A null still claims the full 5 bytes: the buffer is only grown to offset + 5
                    // and the value bytes are left unset, which keeps the record the same size as
                    // a non-null one.
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.FoliageType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                // Reading begins one byte after offset to skip the flag.
                return (FoliageType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
