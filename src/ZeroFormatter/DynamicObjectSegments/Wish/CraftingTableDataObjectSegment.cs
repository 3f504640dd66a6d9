/*
 * Wraps the bytes of a serialized CraftingTableData so that timeStart is read and written in place
 * as a 4-byte float. The two lists, items and completeItems, are instead deserialized once in the
 * constructor from indexes 1 and 2 and then held as plain fields. Replacing a list does not touch
 * the byte range, so the list setters call Dirty on the tracker themselves, which makes Serialize
 * rebuild the object instead of copying the original bytes.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class CraftingTableDataObjectSegment<TTypeResolver> : global::Wish.CraftingTableData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Only index 0 has a fixed size (the float, 4 bytes); both list indexes are 0 because
        /// their length varies.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 4, 0, 0 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        System.Collections.Generic.IList<global::Wish.ItemCraftInfo> _items;
        System.Collections.Generic.IList<global::Wish.ItemAmount> _completeItems;

        public override float timeStart
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override System.Collections.Generic.IList<global::Wish.ItemCraftInfo> items
        {
            get { return _items; }
            // Marks dirty before storing, so the next Serialize writes this new list rather than
            // copying the old bytes.
            set { __tracker.Dirty(); _items = value; }
        }

        public override System.Collections.Generic.IList<global::Wish.ItemAmount> completeItems
        {
            get { return _completeItems; }
            set { __tracker.Dirty(); _completeItems = value; }
        }

        public CraftingTableDataObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 2 is this class's highest member index, weighed against the stored last index.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 2, __elementSizes);
            // Read eagerly here, so the getter returns this same list instance every time.
            _items = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemCraftInfo>>(originalBytes, 1, __binaryLastIndex, __tracker);
            _completeItems = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemAmount>>(originalBytes, 2, __binaryLastIndex, __tracker);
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
                // 8 header bytes plus 4 offset slots for each of indexes 0, 1 and 2 gives 20.
                offset += 20;
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Lists are written from the held fields, whether or not they were replaced since
                // construction.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemCraftInfo>>(ref targetBytes, startOffset, offset, 1, _items);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemAmount>>(ref targetBytes, startOffset, offset, 2, _completeItems);
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 2);
            }
            else
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
