/*
 * Converts CropSaveData to and from ZeroFormatter's object layout: a header of size, last index
 * and per-index offsets, followed by the four property values. A null object becomes a lone 4-byte
 * -1. Deserialize checks for that marker and otherwise wraps the object's bytes in a segment type
 * instead of building a CropSaveData.
 */
using System;
using ZeroFormatter.Segments;


#pragma warning disable 0414, 0168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class CropSaveDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.CropSaveData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.CropSaveData value)
        {
            {
                var v = value as IZeroFormatterSegment;
                // A value that is already a segment serializes itself, so the field-by-field
                // writes below are skipped.
                if (v != null) return v.Serialize(ref bytes, offset);
            }

            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }

            var startOffset = offset;
            // 28 = 4 for size + 4 for last index + 5 offset slots for indices 0 through 4; slot 1
            // is reserved even though no property uses index 1.
            offset += 28;



            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 0, value.dayPlanted	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 2, value.stage	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.FertilizerType>(ref bytes, startOffset, offset, 3, value.fertilizerType	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Boolean>(ref bytes, startOffset, offset, 4, value.watered	);
            // The last index is 4, the highest index present, not 3 for the four properties, so
            // readers expect five slots.
            return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 4);
        }

        public override global::Wish.CropSaveData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            // A -1 size is the null marker from Serialize; it takes up 4 bytes.
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }

            return new CropSaveDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}
