/*
 * Gives read and write access to a serialized WorldData record directly over its byte buffer, so
 * members are decoded where they sit instead of rebuilding the whole object up front. Fixed-size
 * members (the DateTime and the ints) are read and written in place at their numbered index
 * through ObjectSegmentHelper. The five dictionaries sit behind CacheSegment wrappers built from
 * their byte slices, and the two lists are deserialized once in the constructor. Every member
 * shares one child DirtyTracker. Serialize consults that tracker to choose between copying
 * __originalBytes as a block and writing a fresh header and every member in index order.
 */
using System;
using ZeroFormatter;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    /// <summary>
    /// Each override ties a WorldData member to a fixed index from 0 to 12 in the binary layout.
    /// Those indexes must agree across the getters, the constructor, __elementSizes and Serialize,
    /// or a value is read from or written to another member's slot.
    /// </summary>
    public class WorldDataObjectSegment<TTypeResolver> : global::Wish.WorldData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Byte width of each index when its value is fixed-size: 8 for the DateTime at 0, 4 for
        /// the ints at 1, 2, 11 and 12, and 0 for the variable-length slots 3 to 10.
        /// CreateExtraFixedBytes uses it to size storage for fixed members the input does not
        /// contain.
        /// </summary>
        static readonly int[] __elementSizes = new int[] { 8, 4, 4, 0, 0, 0, 0, 0, 0, 0, 0, 4, 4 };

        /// <summary>
        /// The slice this segment reads from. GetBufferReference returns it as is, even after
        /// edits, and Serialize copies it as a block when nothing needs rewriting.
        /// </summary>
        readonly System.ArraySegment<byte> __originalBytes;
        /// <summary>
        /// Child tracker handed to every fixed-property call, cache segment and list, so a change
        /// to any member shows up in IsDirty.
        /// </summary>
        readonly ZeroFormatter.DirtyTracker __tracker;
        /// <summary>
        /// Highest member index present in the input bytes; members with a larger index have no
        /// data in __originalBytes.
        /// </summary>
        readonly int __binaryLastIndex;
        /// <summary>
        /// Holds fixed-size members whose index lies past __binaryLastIndex. For example, if the
        /// input stops at index 10, then orbs (11) and tickets (12), at 4 bytes each, live here.
        /// When this is non-null, Serialize rewrites the record so those members reach the output.
        /// </summary>
        readonly byte[] __extraFixedBytes;

        /// <summary>
        /// Dictionary members are kept as CacheSegment wrappers over their byte slices; the
        /// property accessors go through Value, and Serialize hands each wrapper by ref to
        /// SerializeCacheSegment.
        /// </summary>
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>> _tileInfo;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>>> _decorations;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>> _farmingInfo;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, byte[]>> _progress;
        ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2>> _housePortalSpots;
        /// <summary>
        /// The lists are plain references filled in the constructor, so nothing tracks their
        /// replacement except the explicit Dirty call in their setters.
        /// </summary>
        System.Collections.Generic.IList<global::Wish.AnimalPositionData> _animals;
        System.Collections.Generic.IList<global::Wish.PetPositionData> _pets;

        /// <summary>
        /// Index 0, 8 bytes. Each get decodes from the buffer or the extra bytes, and each set
        /// passes the tracker along with the new value.
        /// </summary>
        public override System.DateTime time
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, System.DateTime>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, System.DateTime>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override int day
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override int coins
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>> tileInfo
        {
            get { return _tileInfo.Value; }
            set { _tileInfo.Value = value; }
        }

        public override System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>> decorations
        {
            get { return _decorations.Value; }
            set { _decorations.Value = value; }
        }

        public override System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>> farmingInfo
        {
            get { return _farmingInfo.Value; }
            set { _farmingInfo.Value = value; }
        }

        public override System.Collections.Generic.Dictionary<int, byte[]> progress
        {
            get { return _progress.Value; }
            set { _progress.Value = value; }
        }

        public override System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2> housePortalSpots
        {
            get { return _housePortalSpots.Value; }
            set { _housePortalSpots.Value = value; }
        }

        public override System.Collections.Generic.IList<global::Wish.AnimalPositionData> animals
        {
            get { return _animals; }
            // Dirty must be called here because assigning the field alone goes unseen; without it
            // Serialize would direct-copy the old list bytes and drop the new list.
            set { __tracker.Dirty(); _animals = value; }
        }

        public override System.Collections.Generic.IList<global::Wish.PetPositionData> pets
        {
            get { return _pets; }
            set { __tracker.Dirty(); _pets = value; }
        }

        /// <summary>
        /// orbs and tickets take indexes 11 and 12, after the variable-length members. Input that
        /// ends before them is served from __extraFixedBytes.
        /// </summary>
        public override int orbs
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 11, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 11, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        public override int tickets
        {
            get { return ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 12, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 12, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }

        /// <summary>
        /// Order matters here: __binaryLastIndex must be read before __extraFixedBytes and the
        /// member slices are built, since all of them are bounded by it.
        /// </summary>
        public WorldDataObjectSegment(ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            var originalBytesArray = originalBytes.Array;
            __originalBytes = originalBytes;
            // A child of the caller's tracker gives this record its own dirty state; the parameter
            // is reassigned to the same child.
            __tracker = dirtyTracker = dirtyTracker.CreateChild();
            // The Int32 at byte 4 of the slice is the input's last index.
            __binaryLastIndex = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref originalBytesArray, originalBytes.Offset + 4);
            // 12 is this type's own last index; comparing it with the input's tells which fixed
            // members need extra storage.
            __extraFixedBytes = ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 12, __elementSizes);
            // GetSegment cuts out the byte slice for index 4, limited by __binaryLastIndex, and
            // the CacheSegment keeps it together with the tracker.
            _tileInfo = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 4, __binaryLastIndex, __tracker));
            _decorations = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 5, __binaryLastIndex, __tracker));
            _farmingInfo = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 6, __binaryLastIndex, __tracker));
            _progress = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, byte[]>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 7, __binaryLastIndex, __tracker));
            _housePortalSpots = new ZeroFormatter.Segments.CacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2>>(__tracker, ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 8, __binaryLastIndex, __tracker));
            // Unlike the dictionaries, the lists are deserialized immediately, with the same
            // tracker.
            _animals = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.AnimalPositionData>>(originalBytes, 9, __binaryLastIndex, __tracker);
            _pets = ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.PetPositionData>>(originalBytes, 10, __binaryLastIndex, __tracker);
        }

        /// <summary>
        /// True only while the tracker records no change.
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
        /// Writes the record at offset in targetBytes and returns the byte count from WriteSize or
        /// DirectCopyAll, which the caller adds to its own offset.
        /// </summary>
        public int Serialize(ref byte[] targetBytes, int offset)
        {
            // A rewrite is needed when any member changed or when fixed members must come from
            // __extraFixedBytes; otherwise the input bytes already describe the object.
            if ((__extraFixedBytes != null) || (__tracker.IsDirty))
            {
                // startOffset stays at the record's start so each helper can store its member's
                // position in the header, while offset advances past the written data.
                var startOffset = offset;
                // Skips the header: 4 bytes of size, 4 of last index, then 4 per index for the 13
                // indexes 0 to 12, so 8 + 13 × 4 = 60.
                offset += 60;
                // Members go out in ascending index order, each call returning the bytes it wrote;
                // the fixed members take their current value from the same sources the getters
                // use.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, System.DateTime>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>>(ref targetBytes, startOffset, offset, 4, ref _tileInfo);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>>>(ref targetBytes, startOffset, offset, 5, ref _decorations);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>>(ref targetBytes, startOffset, offset, 6, ref _farmingInfo);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, byte[]>>(ref targetBytes, startOffset, offset, 7, ref _progress);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2>>(ref targetBytes, startOffset, offset, 8, ref _housePortalSpots);
                // The lists are written from whatever the fields hold now, since they have no
                // CacheSegment.
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.AnimalPositionData>>(ref targetBytes, startOffset, offset, 9, _animals);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, System.Collections.Generic.IList<global::Wish.PetPositionData>>(ref targetBytes, startOffset, offset, 10, _pets);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 11, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 12, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // WriteSize finishes the header at startOffset with 12 as the last index and
                // returns the record's length.
                return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 12);
            }
            else
            {
                // Unchanged and complete, so the input bytes are copied as one block with no
                // re-encoding.
                return ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
