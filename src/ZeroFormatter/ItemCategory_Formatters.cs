/*
 * Converts nullable ItemCategory values to and from a fixed 5-byte form: one flag byte, then the
 * value as an Int32.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;

namespace ZeroFormatter
{
    namespace DynamicObjectSegments.Wish
    {
        public class NullableItemCategoryFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.ItemCategory>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            /// <summary>
            /// 5 is one flag byte plus four value bytes, the same for null and non-null.
            /// </summary>
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.ItemCategory> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    // Null writes just the flag, so capacity is ensured up to offset + 5 to keep
                    // the length fixed.
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.ItemCategory> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                // Always 5, so a null entry still moves the reader past its unused value bytes.
                byteSize = 5;
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                // The cast does not check the number against ItemCategory's members, so unknown
                // values pass through unchanged.
                return (global::Wish.ItemCategory)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }
    }
}
