/*
 * Exposes a GameSaveData that is backed by a serialized byte range. The constructor reads the
 * stored last index and deserializes both reference fields at once, characterData from index 0 and
 * worldData from index 1, under a child dirty tracker. Assigning either property marks that
 * tracker dirty. Serialize then either copies the original range unchanged or writes a fresh
 * 16-byte header followed by both fields.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class GameSaveDataObjectSegment<TTypeResolver> : global::Wish.GameSaveData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Both slots are 0 because both fields are reference types with no fixed width.
        /// CreateExtraFixedBytes reads these sizes by index.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 0, 0 };

        readonly System.ArraySegment<byte> __originalBytes;
        readonly ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        readonly byte[] __extraFixedBytes;

        global::Wish.CharacterData _characterData;
        global::Wish.WorldData _worldData;

        public override global::Wish.CharacterData characterData
        {
            get { return _characterData; }
            set { __tracker.Dirty(); _characterData = value; }
        }

        public override global::Wish.WorldData worldData
        {
            get { return _worldData; }
            set { __tracker.Dirty(); _worldData = value; }
        }

        public GameSaveDataObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            // The child tracker, not the caller's, is the one that CanDirectCopy and Serialize
            // consult. It is also the tracker passed to both nested deserializations below.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The int32 at Offset + 4, just after the byte size, is the last index present in the
            // data. For a segment at Offset 100 it is read from bytes 104 to 107.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 1, __elementSizes);
            _characterData = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, global::Wish.CharacterData>(originalBytes, 0, __binaryLastIndex, __tracker);
            _worldData = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, global::Wish.WorldData>(originalBytes, 1, __binaryLastIndex, __tracker);
        }

        public bool CanDirectCopy()
        {
            // True only while nothing has marked this object's tracker dirty.
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            // A rebuild happens if a property was set or extra fixed bytes were created. Otherwise
            // the else branch copies the original range as it stands.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                var startOffset = offset;
                // 16 = 4 for the byte size + 4 for the last index + one 4-byte offset slot each
                // for indexes 0 and 1.
                offset += 16;
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, global::Wish.CharacterData>(ref targetBytes, startOffset, offset, 0, _characterData);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, global::Wish.WorldData>(ref targetBytes, startOffset, offset, 1, _worldData);
                // 1 is given to WriteSize as the last index for the header. Its result, counted
                // from startOffset, is returned as the bytes written.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
            }
            else
            {
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
