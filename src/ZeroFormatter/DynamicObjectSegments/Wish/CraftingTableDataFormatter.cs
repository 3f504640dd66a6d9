/*
 * Converts CraftingTableData to and from ZeroFormatter's object layout, which is a header of size,
 * last index and per-index offsets followed by each property's bytes. Serialize writes a null
 * object as a bare -1 size. Deserialize reads that size back and returns a segment over the byte
 * range instead of a filled-in instance.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter.Segments;


#pragma warning disable 0414, 0168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class CraftingTableDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.CraftingTableData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.CraftingTableData value)
        {
            {
                var v = value as IZeroFormatterSegment;
                // A value that is already a segment writes its own bytes, which skips the
                // field-by-field path below.
                if (v != null) return v.Serialize(ref bytes, offset);
            }

            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }

            var startOffset = offset;
            // The 20-byte header holds 4 bytes of total size, 4 bytes of last index, and one
            // 4-byte offset slot for each of indices 0, 1 and 2.
            offset += 20;



            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Single>(ref bytes, startOffset, offset, 0, value.timeStart	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemCraftInfo>>(ref bytes, startOffset, offset, 1, value.items	);
            offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemAmount>>(ref bytes, startOffset, offset, 2, value.completeItems	);
            // Writes the total size and last index 2 into the header and returns the bytes
            // written, which is the header plus all three properties.
            return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 2);
        }

        public override global::Wish.CraftingTableData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }

            // The byte range covers exactly byteSize bytes from offset, so the caller can advance
            // past this object.
            return new CraftingTableDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}
