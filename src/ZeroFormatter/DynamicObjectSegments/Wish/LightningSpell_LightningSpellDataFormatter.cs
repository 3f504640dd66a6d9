/*
 * Writes and reads LightningSpellData as an object with two SerializedVector3 fields, to at index
 * 0 and from at index 1. Serialize lets an existing segment serialize itself and writes -1 for
 * null. Otherwise it writes a 16-byte header and then both vectors. Deserialize returns null for
 * the -1 marker and otherwise wraps the byteSize bytes in a
 * LightningSpell_LightningSpellDataObjectSegment.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class LightningSpell_LightningSpellDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.LightningSpell.LightningSpellData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new ()
    {
        public override int? GetLength()
        {
            // Null length: the encoded size varies.
            return default(int?);
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.LightningSpell.LightningSpellData value)
        {
            var zeroFormatterSegment = value as ZeroFormatter.Segments.IZeroFormatterSegment;
            // A value that came from Deserialize is already a segment and serializes itself, which
            // can include copying its original bytes.
            if (zeroFormatterSegment != default(ZeroFormatter.Segments.IZeroFormatterSegment))
            {
                return zeroFormatterSegment.Serialize(ref bytes, offset);
            }
            // A null value fails the as-cast above and arrives here. The -1 marker takes 4 bytes.
            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }
            var startOffset = offset;
            // 16 = size + last index + one offset slot for each of indexes 0 and 1.
            offset += 16;
            // to is written before from, matching indexes 0 then 1.
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.SerializedVector3>(ref bytes, startOffset, offset, 0, value.to);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.SerializedVector3>(ref bytes, startOffset, offset, 1, value.from);
            return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1); // lastIndex = 1
        }

        public override global::Wish.LightningSpell.LightningSpellData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            else
            {
                // The ArraySegment points into the same array over offset..offset+byteSize without
                // copying it.
                return new LightningSpell_LightningSpellDataObjectSegment<TTypeResolver>(tracker, new System.ArraySegment<byte>(bytes, offset, byteSize));
            }
        }
    }
}
