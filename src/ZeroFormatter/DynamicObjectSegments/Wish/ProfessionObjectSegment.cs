/*
 * Presents a serialized Profession record as a live object whose fields are read and written in
 * the original byte buffer. The float at index 0 and the int at index 2 go through
 * ObjectSegmentHelper, which uses the field index to find each value. The dictionary at index 1
 * sits in a CacheSegment built from that index's slice of the buffer. Every setter reports to a
 * child DirtyTracker. Serialize uses that tracker and the extra fixed storage to choose between
 * copying the original bytes whole and rebuilding the record field by field.
 */
#pragma warning disable CS0108
#pragma warning disable CS1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ProfessionObjectSegment<TTypeResolver> : global::Wish.Profession, global::ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly global::System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        /// <summary>
        /// Byte width of each field by index: 4 for experience and skillPoints, and 0 for the
        /// variable-length nodes dictionary at index 1.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4, 0, 4};
        /// <summary>
        /// Storage for fixed fields that the stored binary does not reach; Serialize treats any
        /// non-null value as a reason to rebuild instead of copy.
        /// </summary>
        readonly byte[] __extraFixedBytes;
        /// <summary>
        /// Holds the buffer slice for index 1; the nodes property gets and sets through its Value.
        /// </summary>
        global::ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::System.Collections.Generic.Dictionary<int, bool>> _nodes;

        public override float experience
        {
            get
            {
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, System.Single>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, System.Single>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }

        public override global::System.Collections.Generic.Dictionary<int, bool> nodes
        {
            get
            {
                return _nodes.Value;
            }

            set
            {
                _nodes.Value = value;
            }
        }

        public override int skillPoints
        {
            get
            {
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }

        public ProfessionObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, global::System.ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // Changes are recorded in a child of the caller's tracker, so this object's IsDirty
            // reflects only edits made through it.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The int after the leading 4-byte size is the last field index stored in the buffer,
            // which may be lower than this type's last index of 2.
            __binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // Gets the stored last index, this type's last index 2 and the width table, from which
            // it allots room for fixed fields the buffer lacks.
            __extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 2, __elementSizes);
            _nodes = new global::ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::System.Collections.Generic.Dictionary<int, bool>>(__tracker, global::ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 1, __binaryLastIndex, __tracker));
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
                // Reserves the header: 8 bytes for size and last index, plus one 4-byte offset for
                // each of indices 0, 1 and 2, so 8 + 12 = 20.
                offset += 4 * 5;
                // Fields must be written in index order, because each call writes at the running
                // offset and returns how many bytes it used.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, System.Single>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, global::System.Collections.Generic.Dictionary<int, bool>>(ref targetBytes, startOffset, offset, 1, ref _nodes);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, System.Int32>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Writes the header for last index 2 and returns the total byte count from
                // startOffset.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 2);
            }
            else
            {
                // When nothing was edited and no fields are missing, the original bytes are
                // already valid output.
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
