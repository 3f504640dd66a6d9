/*
 * Exposes a serialized ItemAmount that pairs an Item at index 0 with an int amount at index 1. The
 * item sits behind a CacheSegment made from the raw index 0 bytes and this object's child tracker.
 * The amount has no field and is read or written through ObjectSegmentHelper each time. Serialize
 * either copies the original range directly or writes a new header, the item and the amount.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ItemAmountObjectSegment<TTypeResolver> : global::Wish.ItemAmount, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Index 0 is a reference with no fixed size (0), and index 1 is a 4-byte int.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 0, 4 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        /// <summary>
        /// Written back by ref in Serialize, so it cannot be readonly.
        /// </summary>
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.Item> _item;

        public override global::Wish.Item item
        {
            get { return _item.Value; }
            // No Dirty() call here. The change goes through the CacheSegment, which holds
            // __tracker.
            set { _item.Value = value; }
        }

        public override int amount
        {
            // Each get re-reads index 1 through the helper. The setter hands the tracker to the
            // same helper.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public ItemAmountObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Last index stored in the data, at Offset + 4.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 1 is the highest index this type defines, passed with the stored last index and the
            // slot sizes.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 1, __elementSizes);
            // Only the byte range of index 0 is captured here, and the CacheSegment produces the
            // Item from it.
            _item = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.Item>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 0, __binaryLastIndex, __tracker));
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
            // If the tracker is clean and there are no extra fixed bytes, the original bytes are
            // copied instead.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 16 = 8 bytes of size and last index + 2 offset slots of 4 bytes.
                offset += 16;
                // Index 0 is written first, right after the header, from the cache field passed by
                // ref.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, global::Wish.Item>(ref targetBytes, startOffset, offset, 0, ref _item);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Writes the header with last index 1 and returns the total size.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
            }
            else
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
