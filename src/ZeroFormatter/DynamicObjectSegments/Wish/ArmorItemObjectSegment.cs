#pragma warning disable CS0108
#pragma warning disable CS1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class ArmorItemObjectSegment<TTypeResolver> : global::Wish.ArmorItem, global::ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly global::System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        /// <summary>
        /// Sizes for field indexes 0 to 2; index 1 has no property in this class and takes no fixed
        /// bytes.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4, 0, 4};
        readonly byte[] __extraFixedBytes;

        public override int id
        {
            get
            {
                // Index 0 must agree with __elementSizes and with the slot Serialize writes.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, System.Int32>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }

        public override global::Wish.ItemQuality Quality
        {
            get
            {
                // Quality sits at index 2, skipping the empty index 1.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }

        public ArmorItemObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, global::System.ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // A child tracker keeps this segment's dirty state under the tracker passed in.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The last index is read four bytes into the slice, after the Int32 total size.
            __binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // 2 is this class's last index, so extra bytes are made only when the buffer stores
            // fewer than three slots.
            __extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 2, __elementSizes);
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
        /// Declared with new because it hides an inherited member of the same name.
        /// </summary>
        public new int Serialize(ref byte[] targetBytes, int offset)
        {
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 20 bytes: 4 for the size, 4 for the last index, and 3 × 4 offsets for indexes 0
                // to 2, the unused index 1 included.
                offset += 4 * 5;
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, System.Int32>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, global::Wish.ItemQuality>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Writing 2 as the last index makes readers see all three slots.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 2);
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
