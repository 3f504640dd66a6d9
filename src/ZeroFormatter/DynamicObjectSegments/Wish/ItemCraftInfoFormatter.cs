/*
 * Converts ItemCraftInfo to and from ZeroFormatter's object layout: a header of size, last index
 * and four offset slots, followed by the craft time, item, amount and input list. A null entry is
 * stored as a lone -1 size. Deserialize returns null for that marker and otherwise a segment over
 * the entry's bytes, so reading an entry does not read its nested list at that point.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter.Segments;


#pragma warning disable 0414, 0168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ItemCraftInfoFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.ItemCraftInfo> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.ItemCraftInfo value)
        {
            {
                var v = value as IZeroFormatterSegment;
                // A value that is already a segment writes its own bytes without the writes below.
                if (v != null) return v.Serialize(ref bytes, offset);
            }

            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }

            var startOffset = offset;
            // 24 = 4 for size + 4 for last index + offset slots for indices 0 through 3.
            offset += 24;



            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Single>(ref bytes, startOffset, offset, 0, value.craftTime	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.Item>(ref bytes, startOffset, offset, 1, value.item	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 2, value.amount	);
            // The input list is written last, after the other three properties.
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemAmount>>(ref bytes, startOffset, offset, 3, value.input	);
            // Writes the total size and last index 3, then returns the bytes written.
            return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 3);
        }

        public override global::Wish.ItemCraftInfo Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }

            return new ItemCraftInfoObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}
