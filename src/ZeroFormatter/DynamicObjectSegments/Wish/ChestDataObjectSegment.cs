/*
 * Gives a lazily read view of a serialized ChestData. x, y and inUse are fixed-size fields read
 * from and written into the original byte range through ObjectSegmentHelper, and items is a
 * dictionary held in a CacheSegment over the bytes stored at index 2. The constructor reads the
 * stored last index and creates the child dirty tracker that the setters write through. Serialize
 * either copies the original bytes untouched or, when the tracker is dirty or extra fixed bytes
 * were created, rebuilds the object field by field in index order 0 to 3.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ChestDataObjectSegment<TTypeResolver> : global::Wish.ChestData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Byte size per member index: x and y are 4-byte ints, index 2 (the dictionary) is 0
        /// because it has no fixed size, and inUse is a 1-byte bool.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 4, 4, 0, 1 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        /// <summary>
        /// Built by CreateExtraFixedBytes from the stored last index and the size table; whenever
        /// it is non-null, Serialize never takes the direct-copy path.
        /// </summary>
        readonly byte[] __extraFixedBytes;

        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>> _items;

        public override int x
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override int y
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData> items
        {
            get { return _items.Value; }
            set { _items.Value = value; }
        }

        public override bool inUse
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public ChestDataObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            // Each segment gets its own child tracker, so a change made here is recorded on the
            // same flag that CanDirectCopy and Serialize read.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The stored last index sits right after the 4-byte size at the start of the range.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 3, __elementSizes);
            _items = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 2, __binaryLastIndex, __tracker));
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
                // Header reserve: 4 bytes for the size, 4 bytes for the last index and 4 bytes for
                // each of indexes 0 to 3, so 8 + 4 * 4 = 24.
                offset += 24;
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // The cache segment is passed by ref, so the helper is able to replace the _items
                // field while it writes the dictionary.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>>(ref targetBytes, startOffset, offset, 2, ref _items);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 3);
            }
            else
            {
                // Nothing changed and no extra fixed bytes: the original range is copied as one
                // block, the fast path that CanDirectCopy reports.
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
