/*
 * Gives a CropItem whose int id and ItemQuality are read from and written to its serialized bytes
 * by index through ObjectSegmentHelper. Edits are reported to a child DirtyTracker. Serialize
 * copies the original bytes unchanged when the tracker is clean and no extra fixed bytes were
 * made. Otherwise it rewrites both properties after a 16-byte reserved space.
 */
using Wish;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Segments;

#pragma warning disable 1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class CropItemObjectSegment<TTypeResolver> : global::Wish.CropItem, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        
        readonly byte[] __extraFixedBytes;
        
        /// <summary>
        /// Index 0 is the 4-byte id and index 1 is Quality, also given 4 bytes. Both are fixed
        /// size, so no cache or nested field is kept.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4,4};
        
        public override int id
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            // The setter passes __tracker so that the helper can record the change on this
            // segment's tracker.
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override global::Wish.ItemQuality Quality
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, global::Wish.ItemQuality>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        
        
        public CropItemObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            byte[] bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // A child of the caller's tracker is kept, and CanDirectCopy and Serialize read its
            // IsDirty.
            this.__tracker = dirtyTracker = dirtyTracker.CreateChild();
            // Read at Offset + 4, after the leading 4-byte size. CreateExtraFixedBytes gets it
            // together with this class's highest index 1.
            this.__binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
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
                // 16 = 8 + 4 × 2 for indices 0 and 1. startOffset is kept because the property
                // writes and WriteSize need the object's start.
                offset += 16; // size(4) + fixed-property-segment(12)
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Quality is written after id, in index order, since each call starts at the
                // offset the previous one left.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, global::Wish.ItemQuality>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
            }
            else
            {
                // Clean tracker and no extra fixed bytes: the original range is copied to
                // targetBytes at offset.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
