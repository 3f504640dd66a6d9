/*
 * Converts FenceGateData to and from ZeroFormatter's object layout: a header of size, last index
 * and two offset slots, followed by the variation and the open flag. A null object is stored as a
 * lone -1 size. Deserialize turns that marker back into null and otherwise returns a segment over
 * the object's byte range.
 */
using System;
using ZeroFormatter.Segments;


#pragma warning disable 0414, 0168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FenceGateDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.FenceGateData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.FenceGateData value)
        {
            {
                var v = value as IZeroFormatterSegment;
                // A value that is already a segment writes its own bytes instead of going through
                // the writes below.
                if (v != null) return v.Serialize(ref bytes, offset);
            }

            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }

            var startOffset = offset;
            // 16 = 4 for size + 4 for last index + slots for indices 0 and 1.
            offset += 16;



            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 0, value.variation	);
            // Properties are written in index order; each call gets the header start, the current
            // position and the index, and its return value advances offset.
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Boolean>(ref bytes, startOffset, offset, 1, value.open	);
            return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1);
        }

        public override global::Wish.FenceGateData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }

            // The segment spans byteSize bytes starting at the size field itself.
            return new FenceGateDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}
