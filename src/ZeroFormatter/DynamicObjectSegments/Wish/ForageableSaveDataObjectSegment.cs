/*
 * Backs ForageableSaveData with a serialized byte range holding one member, the bool active at
 * index 0, read and written in place through ObjectSegmentHelper and a child dirty tracker.
 * GetBufferReference hands out that same range, and Serialize either copies it unchanged or, if
 * the tracker is dirty or extra fixed bytes exist, writes a new header and the single field.
 */
#pragma warning disable CS0108
#pragma warning disable CS1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ForageableSaveDataObjectSegment<TTypeResolver> : global::Wish.ForageableSaveData, global::ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly global::System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        /// <summary>
        /// active is a bool, so its fixed size is 1 byte.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{1};
        readonly byte[] __extraFixedBytes;

        public override bool active
        {
            get
            {
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, System.Boolean>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, System.Boolean>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }

        public ForageableSaveDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, global::System.ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Reads the stored last index from the 4 bytes that follow the size field at the start
            // of the range.
            __binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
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

        public new int Serialize(ref byte[] targetBytes, int offset)
        {
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // Size, last index and the single offset slot take 4 * 3 = 12 bytes, so the bool
                // is written at byte 12 of the rebuilt object.
                offset += 4 * 3;
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, System.Boolean>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Last index 0 is passed so the header lists only the one member.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 0);
            }
            else
            {
                // Unchanged: the original range is copied as it is.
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
