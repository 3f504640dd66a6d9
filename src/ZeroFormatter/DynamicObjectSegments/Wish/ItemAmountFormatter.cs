/*
 * Converts ItemAmount to and from ZeroFormatter's object layout: a header of size, last index and
 * two offset slots, followed by the item and the amount. A null ItemAmount is stored as a single
 * -1 size. Deserialize maps that marker back to null and otherwise wraps the bytes in a segment.
 */
using System;
using ZeroFormatter.Segments;


#pragma warning disable 0414, 0168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ItemAmountFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.ItemAmount> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.ItemAmount value)
        {
            {
                var v = value as IZeroFormatterSegment;
                // A value that is already a segment writes its own bytes and skips this path.
                if (v != null) return v.Serialize(ref bytes, offset);
            }

            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }

            var startOffset = offset;
            // 16 = 4 for size + 4 for last index + offset slots for indices 0 and 1.
            offset += 16;



            // The Item is written by whatever formatter TTypeResolver supplies for Item, so its
            // size here depends on that formatter.
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.Item>(ref bytes, startOffset, offset, 0, value.item	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 1, value.amount	);
            return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1);
        }

        public override global::Wish.ItemAmount Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            // -1 is the null marker and takes 4 bytes.
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }

            return new ItemAmountObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}
