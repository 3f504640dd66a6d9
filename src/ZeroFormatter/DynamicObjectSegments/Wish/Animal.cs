/*
 * Wraps the serialized bytes of an AnimalPositionData and of an AnimalItem so that their
 * properties are read and written through ObjectSegmentHelper by index. Nothing is copied into
 * fields up front, except for one nested object. Each constructor reads the last property index
 * stored in the bytes and prepares extra fixed bytes from it and the class's own highest index. It
 * also takes a child of the caller's DirtyTracker, which every accessor hands to the helper.
 * Serialize either copies the original byte range unchanged or rebuilds the object property by
 * property in index order. AnimalItem nests an AnimalPositionData, which is deserialized from its
 * index 1 while the segment is built.
 */
using Wish;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Segments;

#pragma warning disable 1591

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    /// <summary>
    /// Indices 0 to 8 stand for id, x, y, scene, name, hunger, relationship, droppedItem and
    /// uniqueID. The index is the only link between a property and its slot, so each getter, setter
    /// and Serialize call for a property must use the same number.
    /// </summary>
    public class AnimalPositionDataObjectSegment<TTypeResolver> : global::Wish.AnimalPositionData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// The byte range the constructor was given. Getters and setters pass it to the helper, and
        /// GetBufferReference and the clean path of Serialize hand out this same range.
        /// </summary>
        readonly System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        /// <summary>
        /// Last property index as stored in the bytes. It is read from the 4 bytes after the
        /// leading size and passed to every helper call, together with this class's own highest
        /// index 8 where that is needed.
        /// </summary>
        readonly int __binaryLastIndex;
        /// <summary>
        /// Name is the only property whose entry in __elementSizes is 0. It is therefore held in a
        /// CacheSegment rather than read through GetFixedProperty.
        /// </summary>
        global::ZeroFormatter.Segments.CacheSegment<TTypeResolver, string> _name;
        
        /// <summary>
        /// Made by CreateExtraFixedBytes in the constructor. Whenever it is non-null, Serialize
        /// takes the rebuild path even if the tracker is clean.
        /// </summary>
        readonly byte[] __extraFixedBytes;
        
        /// <summary>
        /// Byte size per index in declaration order: 2 for the ushort id, 4 for each float, 2 for
        /// the short scene, 0 for the string name, 1 for the byte and the bool, and 4 for the int
        /// uniqueID.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{2,4,4,2,0,1,4,1,4};
        
        public override ushort id
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, ushort>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, ushort>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override float x
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override float y
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override short scene
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, short>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, short>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override string name
        {
            // Reads and writes go to the CacheSegment built in the constructor, not to
            // ObjectSegmentHelper.
            get { return _name.Value; }
            set { _name.Value = value; }
        }
        public override byte hunger
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override float relationship
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 6, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 6, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override bool droppedItem
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, bool>(__originalBytes, 7, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, bool>(__originalBytes, 7, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override int uniqueID
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 8, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 8, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        
        
        /// <summary>
        /// The last index is read at Offset + 4, so the range must begin with a 4-byte value
        /// followed by that index. Both the extra fixed bytes and the name segment are derived from
        /// it, so it is read before either.
        /// </summary>
        public AnimalPositionDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            byte[] bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            // A child of the caller's tracker is kept, not the tracker itself. It goes to every
            // helper call and to the name cache, and CanDirectCopy and Serialize check its
            // IsDirty.
            this.__tracker = dirtyTracker = dirtyTracker.CreateChild();
            this.__binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            this.__extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 8, __elementSizes);
            // Index 4 matches the 0 entry in __elementSizes. The segment found there is wrapped in
            // a CacheSegment that shares __tracker.
            this._name = new global::ZeroFormatter.Segments.CacheSegment<TTypeResolver, string>(__tracker, global::ZeroFormatter.Segments.ObjectSegmentHelper.GetSegment(originalBytes, 4, __binaryLastIndex, __tracker));
        }
        
        /// <summary>
        /// True while __tracker reports no change.
        /// </summary>
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }
        
        /// <summary>
        /// Returns the same range the constructor was given, not a copy of the array.
        /// </summary>
        public System.ArraySegment<byte> GetBufferReference()
        {
            return __originalBytes;
        }
        
        /// <summary>
        /// Returns the value produced by WriteSize or DirectCopyAll, and offset is where this
        /// object starts in targetBytes.
        /// </summary>
        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if (__extraFixedBytes != null || __tracker.IsDirty)
            {
                // startOffset keeps the object's start, because every property write and WriteSize
                // still need it after offset has moved on.
                var startOffset = offset;
                // Across these segments the reserved space is 8 bytes plus 4 per index, here 8 + 4
                // × 9 = 44 for indices 0 to 8.
                offset += 44; // size(4) + fixed-property-segment(40)
                // The calls run in index order 0 to 8, and each adds its result to offset. Each
                // property therefore starts where the previous one ended, and the call order sets
                // the output layout.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, ushort>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, short>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // Name is written through SerializeCacheSegment with ref _name, since it has no
                // fixed size. The ref lets the helper replace the cached segment.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeCacheSegment<TTypeResolver, string>(ref targetBytes,startOffset, offset, 4, ref _name);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 5, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 6, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, bool>(ref targetBytes, startOffset, offset, 7, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 8, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // WriteSize gets the start, the end after the last property and the highest index
                // 8, and its result is what this method returns.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 8);
            }
            else
            {
                // Nothing has changed and no extra fixed bytes exist, so DirectCopyAll copies the
                // original range to targetBytes at offset.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
    
    /// <summary>
    /// Index 0 is the int id and index 1 is the nested AnimalPositionData, so the class's highest
    /// index is 1.
    /// </summary>
    public class AnimalItemObjectSegment<TTypeResolver> : global::Wish.AnimalItem, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        readonly System.ArraySegment<byte> __originalBytes;
        readonly global::ZeroFormatter.DirtyTracker __tracker;
        readonly int __binaryLastIndex;
        /// <summary>
        /// The nested object is held as a reference rather than read by index each time. Its setter
        /// therefore calls Dirty itself, since no helper call is involved.
        /// </summary>
        global::Wish.AnimalPositionData _animalData;
        
        readonly byte[] __extraFixedBytes;
        
        /// <summary>
        /// 4 bytes for the int id and 0 for animalData, which has no fixed size.
        /// </summary>
        static readonly int[] __elementSizes = new int[]{4,0};
        
        public override int id
        {
            get { return global::ZeroFormatter.Segments.ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); }
            set { global::ZeroFormatter.Segments.ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); }
        }
        public override global::Wish.AnimalPositionData animalData
        {
            get { return _animalData; }
            // Dirty is called on every assignment, even of the same object, before the field is
            // replaced.
            set { this.__tracker.Dirty(); _animalData = (value); }
        }
        
        
        public AnimalItemObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes)
        {
            byte[] bytes = originalBytes.Array;
            __originalBytes = originalBytes;
            this.__tracker = dirtyTracker = dirtyTracker.CreateChild();
            this.__binaryLastIndex = global::ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            this.__extraFixedBytes = global::ZeroFormatter.Segments.ObjectSegmentHelper.CreateExtraFixedBytes(__binaryLastIndex, 1, __elementSizes);
            // The nested object is read from index 1 here rather than on first access, with
            // __tracker passed along.
            _animalData = global::ZeroFormatter.Segments.ObjectSegmentHelper.DeserializeSegment<TTypeResolver, global::Wish.AnimalPositionData>(originalBytes, 1, __binaryLastIndex, __tracker);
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
            if (__extraFixedBytes != null || __tracker.IsDirty)
            {
                var startOffset = offset;
                // 16 = 8 + 4 × 2 for indices 0 and 1.
                offset += 16; // size(4) + fixed-property-segment(12)
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
                // The nested object is written from _animalData, so an assigned replacement is
                // serialized rather than the bytes originally at index 1.
                offset += global::ZeroFormatter.Segments.ObjectSegmentHelper.SerializeSegment<TTypeResolver, global::Wish.AnimalPositionData>(ref targetBytes,startOffset, offset, 1, _animalData);
                // The last index 1 is given to WriteSize, matching the constructor's call to
                // CreateExtraFixedBytes.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
            }
            else
            {
                // Clean tracker and no extra fixed bytes: the original range, nested object
                // included, is copied whole.
                return global::ZeroFormatter.Segments.ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }
        }
    }
}
