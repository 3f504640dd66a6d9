/*
 * Wraps a serialized InventoryItemData with an Item at index 0 and an int Amount at index 1. The
 * Item is held by a CacheSegment built over the raw bytes of index 0 and sharing this object's
 * child tracker. Amount is read and written in place through ObjectSegmentHelper. Serialize copies
 * the original range when nothing changed and no extra fixed bytes exist. Otherwise it rebuilds
 * the header, the cached Item and the Amount, in index order.
 */
#pragma warning disable CS0108
#pragma warning disable CS1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class InventoryItemDataObjectSegment<TTypeResolver> : global::Wish.InventoryItemData, global::ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly global::System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        /// <summary>
        /// 0 marks the variable-size Item slot and 4 the int Amount.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{0, 4};
        readonly byte[] __extraFixedBytes;
        /// <summary>
        /// Not readonly, because Serialize passes it by ref to the helper.
        /// </summary>
        global::ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.Item> _Item;

        public override global::Wish.Item Item
        {
            get
            {
                // The Item is produced by the CacheSegment, which was given the index 0 bytes at
                // construction.
                return _Item.Value;
            }

            set
            {
                // The setter makes no Dirty() call itself. The CacheSegment was constructed with
                // __tracker.
                _Item.Value = value;
            }
        }

        public override int Amount
        {
            get
            {
                // Amount has no backing field and is read from index 1 on each call.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }

        public InventoryItemDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, global::System.ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The last index as stored in the data, read from just after the 4-byte size.
            __binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            __extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 1, __elementSizes);
            // The raw bytes of index 0 are handed to the CacheSegment instead of an Item being
            // deserialized here.
            _Item = new global::ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.Item>(__tracker, global::ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 0, __binaryLastIndex, __tracker));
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
            // A dirty tracker or non-null extra bytes sends this to the full rewrite below.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 16 bytes: size, last index and offset slots for indexes 0 and 1.
                offset += 4 * 4;
                // _Item goes by ref, so the helper can change the field itself and not a copy of
                // it.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, global::Wish.Item>(ref targetBytes, startOffset, offset, 0, ref _Item);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, System.Int32>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // The header records last index 1, and the returned count runs from startOffset to
                // the final offset.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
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
