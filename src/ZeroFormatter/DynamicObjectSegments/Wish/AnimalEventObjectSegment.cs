/*
 * Wraps the serialized bytes of a Wish.AnimalEvent as a live subclass whose eventType is read and
 * written in the buffer instead of being copied out. The constructor reads the stored last field
 * index from the header and prepares extra storage for fields the data lacks. Serialize then
 * copies the original slice unchanged, or rebuilds the header and the single field when that copy
 * would not be exact.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class AnimalEventObjectSegment<TTypeResolver> : global::Wish.AnimalEvent, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Byte size for each field index, used to size storage for fields past the stored last
        /// index; index 0 holds four bytes.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 4 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        public override global::Wish.AnimalEventType eventType
        {
            // Index 0 here must match the slot that Serialize writes.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, global::Wish.AnimalEventType>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, global::Wish.AnimalEventType>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public AnimalEventObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            // A child tracker gives this segment its own dirty state, created under the tracker
            // passed in.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Header layout: an Int32 total size at the start of the slice, then the Int32 last
            // index four bytes later.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // Storage is made here only for fields beyond the stored last index, up to this
            // class's last index of 0.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 0, __elementSizes);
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
            // Rebuild when a field lives outside the original slice or the tracker is dirty;
            // otherwise the old bytes are still exact.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 12 = 4 for the size + 4 for the last index + 4 for the one field offset.
                offset += 12;
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, global::Wish.AnimalEventType>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 0);
            }
            else
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
