/*
 * Presents a serialized decoration placement as a Wish.DecorationPositionData. Its five fixed-size
 * members (indices 0–4) are read and written in place in the original buffer, and the byte array
 * at index 5 is wrapped in a CacheSegment. The constructor reads the stored last index and builds
 * extra fixed bytes, and one child DirtyTracker is shared by all members. Serialize copies the
 * original bytes when nothing is dirty and no extra bytes exist; otherwise it rewrites all six
 * members in index order.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class DecorationPositionDataObjectSegment<TTypeResolver> : global::Wish.DecorationPositionData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        /// <summary>
        /// meta is the only variable-length member, so it is the only one with a backing
        /// CacheSegment.
        /// </summary>
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, byte[]> _meta;

        /// <summary>
        /// x at index 0 is a 2-byte ushort. Like every fixed member here it has no field and goes
        /// through ObjectSegmentHelper on each access.
        /// </summary>
        public override ushort x
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, ushort>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, ushort>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        public override ushort y
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, ushort>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, ushort>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        /// <summary>
        /// z is a signed byte, matching the single 1-byte entry at index 2 of __elementSizes.
        /// </summary>
        public override sbyte z
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, sbyte>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, sbyte>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        /// <summary>
        /// id is the 4-byte member at index 3.
        /// </summary>
        public override int id
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        public override short sceneID
        {
            get
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, short>(__originalBytes, 4, __binaryLastIndex, __extraFixedBytes, __tracker);
            }

            set
            {
                ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, short>(__originalBytes, 4, __binaryLastIndex, __extraFixedBytes, value, __tracker);
            }
        }


        public override byte[] meta
        {
            get
            {
                return _meta.Value;
            }

            set
            {
                _meta.Value = value;
            }
        }


        /// <summary>
        /// originalBytes must start at the record header, since the last index is read at Offset +
        /// 4.
        /// </summary>
        public DecorationPositionDataObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            // Every property shares this child tracker, so setting any member makes CanDirectCopy
            // return false.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The last index stored in the buffer must be read before the two calls below, which
            // take it.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 5 is the highest index this class defines.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 5, __elementSizes);
            _meta = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, byte[]>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 5, __binaryLastIndex, __tracker));
        }

        /// <summary>
        /// Reflects only the tracker. Serialize also rebuilds when __extraFixedBytes is non-null.
        /// </summary>
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }

        /// <summary>
        /// Byte widths per index: 2 for each ushort, 1 for the sbyte, 4 for the int, 2 for the
        /// short, and 0 for the variable-length meta.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 2, 2, 1, 4, 2, 0 };

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 32 = 8 + 4 × 6, which is two header Int32s plus one slot per index 0 through 5.
                const int tail = 32;
                offset += tail;

                // Members are written in ascending index order, and each call's returned length
                // advances offset past what it wrote.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, ushort>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, ushort>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, sbyte>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, short>(ref targetBytes, startOffset, offset, 4, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, byte[]>(ref targetBytes, startOffset, offset, 5, ref _meta);

                // WriteSize gets the start offset, the end offset and 5 as the last index, and its
                // result is returned.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 5);
            }
            else
            {
                // Unchanged data with no extra fixed bytes is copied verbatim into targetBytes at
                // offset.
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
