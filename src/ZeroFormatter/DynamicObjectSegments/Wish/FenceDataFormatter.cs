/*
 * Converts FenceData to and from ZeroFormatter's object layout: a header holding size, last index
 * and one offset slot, followed by the variation integer. A null object is stored as a single -1
 * size. Deserialize returns null for that marker, or a segment over the object's bytes.
 */
using System;
using ZeroFormatter.Segments;


#pragma warning disable 0414, 0168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FenceDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.FenceData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.FenceData value)
        {
            {
                var v = value as IZeroFormatterSegment;
                // A value that is already a segment writes its own bytes, bypassing the header and
                // field writes.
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



            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 0, value.variation	);
            // Last index 0 means the header holds exactly one slot.
            return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 0);
        }

        public override global::Wish.FenceData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            // A -1 size is the null marker from Serialize and takes 4 bytes.
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }

            return new FenceDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}
