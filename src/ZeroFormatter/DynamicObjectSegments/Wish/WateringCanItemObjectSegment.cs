/*
 * Gives a WateringCanItem whose int id and int WaterAmount are read from and written to its
 * serialized bytes by index through ObjectSegmentHelper. Changes are recorded on a child
 * DirtyTracker. Serialize copies the original range unchanged when the tracker is clean and no
 * extra fixed bytes exist. Otherwise it reserves 16 bytes and writes both properties in index
 * order.
 */
using Wish;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Segments;

#pragma warning disable 1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class WateringCanItemObjectSegment<TTypeResolver> : global::Wish.WateringCanItem, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        
        readonly byte[] __extraFixedBytes;
        
        /// <summary>
        /// Both properties are 4-byte ints, id at index 0 and WaterAmount at index 1.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4,4};
        
        public override int id
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        /// <summary>
        /// WaterAmount uses index 1 in the getter, the setter and Serialize alike.
        /// </summary>
        public override int WaterAmount
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        
        
        public WateringCanItemObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            byte[] bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // The child tracker is what CanDirectCopy and the rebuild check in Serialize read.
            this.__tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Read from the 4 bytes after the leading size.
            this.__binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // The stored last index is paired with this class's highest index 1.
            this.__extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 1, __elementSizes);
        }
        
        public bool CanDirectCopy()
        {
            // True while __tracker reports no change.
            return !__tracker.IsDirty;
        }
        
        public System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }
        
        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if (__extraFixedBytes != null || __tracker.IsDirty)
            {
                var startOffset = offset;
                // 16 = 8 + 4 × 2 for indices 0 and 1. startOffset is kept for the property writes
                // and WriteSize.
                offset += 16; // size(4) + fixed-property-segment(12)
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // WaterAmount follows id at the offset the first call returned.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // WriteSize gets the last index 1, and its result is returned.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
            }
            else
            {
                // Clean tracker and no extra fixed bytes: DirectCopyAll copies the original range
                // to targetBytes at offset.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
