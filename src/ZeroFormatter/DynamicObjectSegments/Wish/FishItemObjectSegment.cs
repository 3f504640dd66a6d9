/*
 * Gives a FishItem whose id, Length and Quality are read from and written to its serialized bytes
 * by index through ObjectSegmentHelper. Each accessor passes the original range, the stored last
 * index, any extra fixed bytes and a child DirtyTracker. When nothing has changed and no extra
 * fixed bytes exist, Serialize copies the original range unchanged. Otherwise it reserves 20 bytes
 * and writes the three properties in index order before WriteSize completes the object.
 */
using Wish;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Segments;

#pragma warning disable 1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FishItemObjectSegment<TTypeResolver> : global::Wish.FishItem, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        
        readonly byte[] __extraFixedBytes;
        
        /// <summary>
        /// id, Length and Quality take 4 bytes each, at indices 0 to 2, and none has a variable
        /// size.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4,4,4};
        
        public override int id
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        /// <summary>
        /// Length sits at index 1, between id and Quality. The getter, the setter and Serialize
        /// must all keep that same index.
        /// </summary>
        public override float Length
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override global::Wish.ItemQuality Quality
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        
        
        public FishItemObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            byte[] bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // The child tracker is what CanDirectCopy and the rebuild check in Serialize read.
            this.__tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The last index is read from the 4 bytes after the leading size.
            this.__binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // The stored last index is paired with this class's highest index 2.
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
                // 20 = 8 + 4 × 3 for indices 0 to 2. startOffset keeps the object's start for the
                // property writes and WriteSize.
                offset += 20; // size(4) + fixed-property-segment(16)
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Each call begins at the offset the previous one returned, so the order 0, 1, 2
                // fixes the layout.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, global::Wish.ItemQuality>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // The highest index 2 is passed to WriteSize, and its result is what Serialize
                // returns.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 2);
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
