/*
 * Converts ItemRecipeInput to and from ZeroFormatter's object layout: a header of size, last index
 * and one offset slot, followed by the input list. A null object is stored as a single -1 size.
 * Deserialize returns null for that marker and otherwise a segment wrapping the object's byte
 * range.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter.Segments;


#pragma warning disable 0414, 0168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ItemRecipeInputFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.ItemRecipeInput> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.ItemRecipeInput value)
        {
            {
                var v = value as IZeroFormatterSegment;
                // A value that is already a segment writes its own bytes and bypasses this path.
                if (v != null) return v.Serialize(ref bytes, offset);
            }

            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }

            var startOffset = offset;
            // 12 = 4 for size + 4 for last index + one offset slot for index 0.
            offset += 12;



            // This uses the formatter for the concrete List<ItemAmount>, which is the property's
            // declared type, not IList.
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.List<global::Wish.ItemAmount>>(ref bytes, startOffset, offset, 0, value.input	);
            return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 0);
        }

        public override global::Wish.ItemRecipeInput Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }

            return new ItemRecipeInputObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}
