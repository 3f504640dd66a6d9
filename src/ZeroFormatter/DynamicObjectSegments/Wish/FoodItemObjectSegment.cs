/*
 * Gives a FoodItem whose id, Quality and Leftovers flag are read from and written to its
 * serialized bytes by index through ObjectSegmentHelper. A child DirtyTracker is passed with each
 * access. Serialize copies the original range as is when the tracker is clean and no extra fixed
 * bytes were made. Otherwise it reserves 20 bytes and rewrites the three properties in index
 * order.
 */
using Wish;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Segments;

#pragma warning disable 1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FoodItemObjectSegment<TTypeResolver> : global::Wish.FoodItem, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        
        readonly byte[] __extraFixedBytes;
        
        /// <summary>
        /// 4 bytes for id, 4 for Quality and 1 for the bool Leftovers, at indices 0 to 2.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4,4,1};
        
        public override int id
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override global::Wish.ItemQuality Quality
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        /// <summary>
        /// Leftovers is the last index, 2, and is the only 1-byte property here.
        /// </summary>
        public override bool Leftovers
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        
        
        public FoodItemObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            byte[] bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // Only the child tracker is stored, and CanDirectCopy and Serialize read its IsDirty.
            this.__tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Read at Offset + 4, so the range must start with a 4-byte size followed by the
            // stored last index.
            this.__binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // The stored last index is paired with this class's highest index 2. Serialize
            // rebuilds whenever the result is non-null.
            this.__extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 2, __elementSizes);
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
                // 20 = 8 + 4 × 3 for indices 0 to 2. startOffset is kept for the property writes
                // and WriteSize.
                offset += 20; // size(4) + fixed-property-segment(16)
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, global::Wish.ItemQuality>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Leftovers is written last, after Quality, because each call starts at the offset
                // the previous one returned.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // The last index 2 passed to WriteSize must match the one given to
                // CreateExtraFixedBytes.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 2);
            }
            else
            {
                // Clean tracker and no extra fixed bytes: the original range is copied whole.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
