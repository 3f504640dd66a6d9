/*
 * Presents a serialized CropSaveData whose four fields, dayPlanted, stage, fertilizerType and
 * watered, are all fixed-size values at indexes 0, 2, 3 and 4, read from and written into the
 * original bytes by ObjectSegmentHelper. Index 1 has no member in this class; its size entry is 0
 * and Serialize writes nothing for it. With no cached or deserialized members, only the child
 * tracker and the extra fixed bytes decide whether Serialize copies the original range or writes a
 * fresh header and each field in index order.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class CropSaveDataObjectSegment<TTypeResolver> : global::Wish.CropSaveData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Sizes by index: 4 for dayPlanted, 0 for the unused index 1, 4 for stage and for
        /// fertilizerType, 1 for watered.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 4, 0, 4, 4, 1 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        public override int dayPlanted
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override int stage
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override global::Wish.FertilizerType fertilizerType
        {
            // The enum is stored as a fixed field, taking the 4 bytes listed for index 3.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, global::Wish.FertilizerType>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, global::Wish.FertilizerType>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override bool watered
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 4, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 4, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public CropSaveDataObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 4 is this class's last index, given with the stored last index and the size table to
            // decide on extra fixed bytes.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 4, __elementSizes);
        }

        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 8 bytes for size and last index plus 4 bytes for each of indexes 0 to 4, unused
                // index 1 included: 8 + 20 = 28.
                offset += 28;
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Jumps from index 0 to 2; for index 1 only its reserved header slot exists.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, global::Wish.FertilizerType>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 4, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Last index 4 is recorded, so a reader sees five index slots.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 4);
            }
            else
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
