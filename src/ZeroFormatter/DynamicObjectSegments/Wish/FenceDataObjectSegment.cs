/*
 * Backs FenceData with a serialized byte range holding one member, the int variation at index 0,
 * read and written in place by ObjectSegmentHelper through a child dirty tracker. Serialize copies
 * the range as it stands unless the tracker is dirty or extra fixed bytes exist, and otherwise
 * writes a 12-byte header followed by the 4-byte int.
 */
#pragma warning disable CS0108
#pragma warning disable CS1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FenceDataObjectSegment<TTypeResolver> : global::Wish.FenceData, global::ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly global::System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        /// <summary>
        /// One 4-byte entry for variation; with last index 0 this is the whole size table.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4};
        readonly byte[] __extraFixedBytes;

        public override int variation
        {
            get
            {
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }

        public FenceDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, global::System.ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // A child of the caller's tracker, so changes here are flagged on this segment.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            __binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // The 0 is this class's last index, given with the stored last index and the size
            // table to the helper.
            __extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 0, __elementSizes);
        }

        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public global::System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }

        /// <summary>
        /// This is the method reached through IZeroFormatterSegment, as the formatters call it on
        /// values that are already segments.
        /// </summary>
        public new int Serialize(ref byte[] targetBytes, int offset)
        {
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // Header: 4 bytes size, 4 bytes last index and one 4-byte offset for index 0, so
                // 12.
                offset += 4 * 3;
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, System.Int32>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 0);
            }
            else
            {
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore 109
#pragma warning restore CS0108
#pragma warning restore CS1591
