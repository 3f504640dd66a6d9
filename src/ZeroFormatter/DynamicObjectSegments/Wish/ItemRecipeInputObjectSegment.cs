using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    /// <summary>
    /// One index: the input list, which is variable length, at 0.
    /// </summary>
    public class ItemRecipeInputObjectSegment<TTypeResolver> : global::Wish.ItemRecipeInput, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        static readonly int[] __elementSizes = new int[] { 0 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        /// <summary>
        /// The list is decoded only on the first read of input.
        /// </summary>
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.List<global::Wish.ItemAmount>> _input;

        public override System.Collections.Generic.List<global::Wish.ItemAmount> input
        {
            get { return _input.Value; }
            // The CacheSegment was given __tracker in the constructor, and the setter calls no
            // Dirty() of its own.
            set { _input.Value = value; }
        }

        public ItemRecipeInputObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 0 is this class's last index. A non-null result forces Serialize to rewrite.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 0, __elementSizes);
            _input = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.List<global::Wish.ItemAmount>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 0, __binaryLastIndex, __tracker));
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
                // 12 = 8 header bytes plus one 4-byte offset for index 0.
                offset += 12;
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.List<global::Wish.ItemAmount>>(ref targetBytes, startOffset, offset, 0, ref _input);
                // Last index 0 matches the single offset reserved above.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 0);
            }
            else
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
