/*
 * Presents a serialized ItemCraftInfo over four indexes: float craftTime (0), Item item (1), int
 * amount (2) and a list of ItemAmount input (3). The fixed-size fields are read and written in the
 * buffer through ObjectSegmentHelper. The item lives in a CacheSegment over its raw bytes, and
 * input is deserialized in full by the constructor into a field whose setter marks the tracker
 * dirty. Serialize copies the original bytes when nothing changed and no extra fixed bytes exist.
 * Otherwise it writes a 24-byte header and all four fields in index order.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ItemCraftInfoObjectSegment<TTypeResolver> : global::Wish.ItemCraftInfo, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// 4 for the float and the int, and 0 for the Item and the list, which have no fixed width.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 4, 0, 4, 0 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        /// <summary>
        /// Mutable so that Serialize can pass it by ref.
        /// </summary>
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.Item> _item;
        /// <summary>
        /// Holds the list deserialized in the constructor. Only assigning a new list through the
        /// property calls Dirty() here.
        /// </summary>
        System.Collections.Generic.IList<global::Wish.ItemAmount> _input;

        public override float craftTime
        {
            // Float at index 0, read through the helper on every get.
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override global::Wish.Item item
        {
            get { return _item.Value; }
            // Routed through the CacheSegment, which shares __tracker. There is no explicit
            // Dirty() here.
            set { _item.Value = value; }
        }

        public override int amount
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); }
            // Int at index 2, read and written the same way as craftTime.
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override System.Collections.Generic.IList<global::Wish.ItemAmount> input
        {
            get { return _input; }
            // Dirty() comes before the store, so the next Serialize takes the rewrite branch.
            set { __tracker.Dirty(); _input = value; }
        }

        public ItemCraftInfoObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Reads the stored last index from just after the 4-byte size.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 3 is this type's own last index, given together with the per-index sizes above.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 3, __elementSizes);
            // Keeps only the raw range of index 1 for the cached Item.
            _item = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.Item>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 1, __binaryLastIndex, __tracker));
            // The list at index 3 is deserialized immediately, with the child tracker.
            _input = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemAmount>>(originalBytes, 3, __binaryLastIndex, __tracker);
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
            // Either a dirty tracker or extra fixed bytes forces the rebuild.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 24 = 8 (size and last index) + 4 offset slots × 4 bytes for indexes 0 to 3.
                offset += 24;
                // Each element is written at the running offset and tagged with its index, so the
                // order 0, 1, 2, 3 fixes the layout.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, global::Wish.Item>(ref targetBytes, startOffset, offset, 1, ref _item);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemAmount>>(ref targetBytes, startOffset, offset, 3, _input);
                // WriteSize records last index 3 and returns the length from startOffset.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 3);
            }
            else
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
