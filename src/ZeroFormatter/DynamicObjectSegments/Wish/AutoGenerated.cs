/*
 * Lazy, byte-backed views of six serialized data types: each class subclasses its data type and
 * overrides its properties so they read and write the original buffer through ObjectSegmentHelper
 * instead of holding decoded copies. Every class follows one pattern. The constructor reads the
 * stored last field index from the header, creates a child dirty tracker, prepares extra fixed
 * bytes and wraps or decodes the variable-length fields. Fixed-width properties are addressed by
 * field index, with their width taken from __elementSizes. Serialize copies the original bytes
 * unchanged when nothing was set, and otherwise rebuilds the header and writes each field in index
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZeroFormatter.Internal;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Segments;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    /// <summary>
    /// Overrides eight properties as fields indexed 0 to 7; index 4, name, is the only
    /// variable-length one and lives in a CacheSegment, while the rest are read and written in
    /// place by index.
    /// </summary>
    public class PetPositionDataObjectSegment<TTypeResolver> : global::Wish.PetPositionData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Byte width per field index, matching the property types: ushort 2, float 4, float 4,
        /// short 2, byte 1, int 4, byte 1. The 0 at index 4 marks the variable-length string.
        /// </summary>
        private static readonly int[] __elementSizes = new int[8] { 2, 4, 4, 2, 0, 1, 4, 1 };
        /// <summary>
        /// The whole serialized object as handed in; fixed properties are read from it, and an
        /// unchanged instance is copied from it verbatim.
        /// </summary>
        private readonly System.ArraySegment<byte> __originalBytes;
        /// <summary>
        /// Child of the tracker given to the constructor; setters mark it dirty, and both Serialize
        /// and CanDirectCopy test it.
        /// </summary>
        private readonly DirtyTracker __tracker;
        /// <summary>
        /// Highest field index recorded in the buffer's header, which the helpers compare with the
        /// declared last index 7.
        /// </summary>
        private readonly int __binaryLastIndex;
        /// <summary>
        /// Made once in the constructor from the stored and declared last indexes; whenever it is
        /// not null, Serialize takes the rebuild path even if no property was set.
        /// </summary>
        private readonly byte[] __extraFixedBytes;
        /// <summary>
        /// Wraps the bytes of field 4 together with this instance's tracker; the name property goes
        /// through its Value.
        /// </summary>
        private ZeroFormatter.Segments.CacheSegment<TTypeResolver, string> _name;

        /// <summary>
        /// Field 0. The index passed here must equal the position of the field's width in
        /// __elementSizes and the index used for it in Serialize, or reads and writes land on the
        /// wrong bytes.
        /// </summary>
        public override ushort id { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, ushort>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, ushort>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override float x { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override float y { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override short scene { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, short>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, short>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        /// <summary>
        /// The one property not addressed by index at read time; it delegates to the CacheSegment
        /// built in the constructor.
        /// </summary>
        public override string name { get { return _name.Value; } set { _name.Value = value; } }
        public override byte relationship { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 5, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override int uniqueID { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 6, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 6, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override byte hunger { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 7, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 7, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        /// <summary>
        /// Order matters here: the child tracker and the last index must be set before the extra
        /// bytes and the cache segment are made, because both calls take them.
        /// </summary>
        public PetPositionDataObjectSegment(DirtyTracker dirtyTracker, ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            this.__originalBytes = originalBytes;
            // Reassigns the parameter, so the field below stores the new child and not the
            // caller's tracker.
            dirtyTracker = dirtyTracker.CreateChild();
            this.__tracker = dirtyTracker;
            // The second Int32 of the header, four bytes past the object start, holds the last
            // field index.
            this.__binaryLastIndex = BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // 7 is this type's declared last index, passed alongside the stored one and the width
            // table.
            this.__extraFixedBytes = ObjectSegmentHelper.CreateExtraFixedBytes(this.__binaryLastIndex, 7, __elementSizes);
            this._name = new CacheSegment<TTypeResolver, string>(this.__tracker, ObjectSegmentHelper.GetSegment(originalBytes, 4, __binaryLastIndex, __tracker));
        }
        /// <summary>
        /// True while no setter has marked this instance's tracker dirty.
        /// </summary>
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        /// <summary>
        /// Returns the original segment, which refers to the same underlying array the caller
        /// supplied.
        /// </summary>
        public System.ArraySegment<byte> GetBufferReference()
        {
            return this.__originalBytes;
        }

        /// <summary>
        /// Writes the object into targetBytes starting at offset and returns what WriteSize
        /// returns; targetBytes is passed by ref so the helpers can swap in another array.
        /// </summary>
        public int Serialize(ref byte[] targetBytes, int offset)
        {
            // The fast path needs both conditions, nothing set since construction and no extra
            // fixed bytes; then the original bytes go out unchanged.
            if (__extraFixedBytes == null && !__tracker.IsDirty)
            {
                return ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }

            int startOffset = offset;
            // Reserves the ZeroFormatter object header: 4 bytes of size, 4 bytes of last index and
            // one 4-byte slot for each of fields 0 to 7, so 8 + 8 × 4 = 40; the fields are written
            // after it.
            offset += 40;
            // Each call gets the object start and the field index and returns the number of bytes
            // it wrote, which advances offset. The calls run in index order, so the fields follow
            // each other without gaps.
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, ushort>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, short>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            // The cache segment is passed by ref so the helper can update the stored segment while
            // writing field 4.
            offset += ObjectSegmentHelper.SerializeCacheSegment(ref targetBytes, startOffset, offset, 4, ref this._name);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 5, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 6, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 7, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            // 7 is the last index for the header; offset now sits past the final field.
            return ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 7);
        }
    }

    /// <summary>
    /// Field 0 is a fixed int, and field 1 is a nested PetPositionData that is decoded in the
    /// constructor rather than wrapped in a CacheSegment.
    /// </summary>
    public class PetItemObjectSegment<TTypeResolver> : global::Wish.PetItem, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// 4 bytes for the int at index 0; the nested object at index 1 has no fixed width.
        /// </summary>
        private static readonly int[] __elementSizes = new int[2] { 4, 0 };
        private readonly System.ArraySegment<byte> __originalBytes;
        private readonly DirtyTracker __tracker;
        private readonly int __binaryLastIndex;
        private readonly byte[] __extraFixedBytes;
        /// <summary>
        /// Decoded value of field 1, built with this instance's tracker.
        /// </summary>
        private global::Wish.PetPositionData _petData;

        public override int id { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, int>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        /// <summary>
        /// The setter marks the tracker dirty before storing, so assigning any value, even the
        /// current one, turns off the fast copy in Serialize.
        /// </summary>
        public override global::Wish.PetPositionData petData { get { return this._petData; } set { __tracker.Dirty(); this._petData = value; } }
        public PetItemObjectSegment(DirtyTracker dirtyTracker, ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            this.__originalBytes = originalBytes;
            dirtyTracker = dirtyTracker.CreateChild();
            this.__tracker = dirtyTracker;
            this.__binaryLastIndex = BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            this.__extraFixedBytes = ObjectSegmentHelper.CreateExtraFixedBytes(this.__binaryLastIndex, 1, __elementSizes);
            // Decoded eagerly here, with this instance's tracker passed along, instead of on first
            // read.
            this._petData = ObjectSegmentHelper.DeserializeSegment<TTypeResolver, global::Wish.PetPositionData>(originalBytes, 1, __binaryLastIndex, __tracker);
        }
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return this.__originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if (__extraFixedBytes == null && !__tracker.IsDirty)
            {
                return ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }

            int startOffset = offset;
            // 8 header bytes plus two 4-byte slots for fields 0 and 1 give 16.
            offset += 16;
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, int>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            // Field 1 is written from the held object, whether or not it was replaced.
            offset += ObjectSegmentHelper.SerializeSegment<TTypeResolver, global::Wish.PetPositionData>(ref targetBytes, startOffset, offset, 1, this._petData);
            return ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
        }
    }

    /// <summary>
    /// Four fields: position at index 1 sits in a CacheSegment, while state, direction and power
    /// are read in place.
    /// </summary>
    public class FishingDataObjectSegment<TTypeResolver> : global::Wish.FishingData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// byte 1, position 0 (variable), Direction 4, float 4.
        /// </summary>
        private static readonly int[] __elementSizes = new int[4] { 1, 0, 4, 4 };
        private readonly System.ArraySegment<byte> __originalBytes;
        private readonly DirtyTracker __tracker;
        private readonly int __binaryLastIndex;
        private readonly byte[] __extraFixedBytes;
        private ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.SerializedVector2Int> _position;

        public override byte state { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override global::Wish.SerializedVector2Int position { get { return _position.Value; } set { _position.Value = value; } }
        /// <summary>
        /// Read in place at index 2 with the 4-byte width listed in __elementSizes.
        /// </summary>
        public override Direction direction { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, Direction>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, Direction>(__originalBytes, 2, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override float power { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, float>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, float>(__originalBytes, 3, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public FishingDataObjectSegment(DirtyTracker dirtyTracker, ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            this.__originalBytes = originalBytes;
            dirtyTracker = dirtyTracker.CreateChild();
            this.__tracker = dirtyTracker;
            this.__binaryLastIndex = BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // 3 is the declared last index of this type.
            this.__extraFixedBytes = ObjectSegmentHelper.CreateExtraFixedBytes(this.__binaryLastIndex, 3, __elementSizes);
            this._position = new CacheSegment<TTypeResolver, global::Wish.SerializedVector2Int>(this.__tracker, ObjectSegmentHelper.GetSegment(originalBytes, 1, __binaryLastIndex, __tracker));
        }
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return this.__originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if (__extraFixedBytes == null && !__tracker.IsDirty)
            {
                return ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }

            int startOffset = offset;
            // 8 header bytes plus four 4-byte slots for fields 0 to 3: 8 + 16 = 24.
            offset += 24;
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            // Position sits between fixed fields, so its written length shifts where direction and
            // power land in the output.
            offset += ObjectSegmentHelper.SerializeCacheSegment(ref targetBytes, startOffset, offset, 1, ref this._position);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, Direction>(ref targetBytes, startOffset, offset, 2, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, float>(ref targetBytes, startOffset, offset, 3, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            return ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 3);
        }
    }

    /// <summary>
    /// Two one-byte fields and no variable-length field, so the constructor wraps and decodes
    /// nothing.
    /// </summary>
    public class CrossbowDataObjectSegment<TTypeResolver> : global::Wish.CrossbowData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// Both fields are one byte wide.
        /// </summary>
        private static readonly int[] __elementSizes = new int[2] { 1, 1 };
        private readonly System.ArraySegment<byte> __originalBytes;
        private readonly DirtyTracker __tracker;
        private readonly int __binaryLastIndex;
        private readonly byte[] __extraFixedBytes;

        public override byte numArrows { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 0, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public override byte arrowType { get { return ObjectSegmentHelper.GetFixedProperty<TTypeResolver, byte>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, __tracker); } set { ObjectSegmentHelper.SetFixedProperty<TTypeResolver, byte>(__originalBytes, 1, __binaryLastIndex, __extraFixedBytes, value, __tracker); } }
        public CrossbowDataObjectSegment(DirtyTracker dirtyTracker, ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            this.__originalBytes = originalBytes;
            dirtyTracker = dirtyTracker.CreateChild();
            this.__tracker = dirtyTracker;
            this.__binaryLastIndex = BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            // With no variable fields, construction ends once the extra bytes are made against
            // declared last index 1.
            this.__extraFixedBytes = ObjectSegmentHelper.CreateExtraFixedBytes(this.__binaryLastIndex, 1, __elementSizes);
        }
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return this.__originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if (__extraFixedBytes == null && !__tracker.IsDirty)
            {
                return ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }

            int startOffset = offset;
            // 8 + 2 × 4 = 16 header bytes before the two fields.
            offset += 16;
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 0, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            offset += ObjectSegmentHelper.SerializeFixedLength<TTypeResolver, byte>(ref targetBytes, startOffset, offset, 1, __binaryLastIndex, __originalBytes, __extraFixedBytes, __tracker);
            return ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
        }
    }

    /// <summary>
    /// Both fields hold SerializedVector3 values in CacheSegments, and no field is read in place.
    /// </summary>
    public class LightningSpell_LightningSpellDataObjectSegment<TTypeResolver> : global::Wish.LightningSpell.LightningSpellData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// new int[2] leaves both entries at 0, marking both fields as variable-length.
        /// </summary>
        private static readonly int[] __elementSizes = new int[2];
        private readonly System.ArraySegment<byte> __originalBytes;
        private readonly DirtyTracker __tracker;
        private readonly int __binaryLastIndex;
        private readonly byte[] __extraFixedBytes;
        private ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.SerializedVector3> _to;
        private ZeroFormatter.Segments.CacheSegment<TTypeResolver, global::Wish.SerializedVector3> _from;

        public override global::Wish.SerializedVector3 to { get { return _to.Value; } set { _to.Value = value; } }
        public override global::Wish.SerializedVector3 from { get { return _from.Value; } set { _from.Value = value; } }
        public LightningSpell_LightningSpellDataObjectSegment(DirtyTracker dirtyTracker, ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            this.__originalBytes = originalBytes;
            dirtyTracker = dirtyTracker.CreateChild();
            this.__tracker = dirtyTracker;
            this.__binaryLastIndex = BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            this.__extraFixedBytes = ObjectSegmentHelper.CreateExtraFixedBytes(this.__binaryLastIndex, 1, __elementSizes);
            // Index 0 is to and index 1 is from; Serialize writes them in the same order.
            this._to = new CacheSegment<TTypeResolver, global::Wish.SerializedVector3>(this.__tracker, ObjectSegmentHelper.GetSegment(originalBytes, 0, __binaryLastIndex, __tracker));
            this._from = new CacheSegment<TTypeResolver, global::Wish.SerializedVector3>(this.__tracker, ObjectSegmentHelper.GetSegment(originalBytes, 1, __binaryLastIndex, __tracker));
        }
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return this.__originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if (__extraFixedBytes == null && !__tracker.IsDirty)
            {
                return ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }

            int startOffset = offset;
            // 16 = 8 + 2 × 4 for the two field slots.
            offset += 16;
            offset += ObjectSegmentHelper.SerializeCacheSegment(ref targetBytes, startOffset, offset, 0, ref this._to);
            offset += ObjectSegmentHelper.SerializeCacheSegment(ref targetBytes, startOffset, offset, 1, ref this._from);
            return ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 1);
        }
    }

    /// <summary>
    /// A single field at index 0 holding a list of ItemAmount, decoded in the constructor.
    /// </summary>
    public class MailDataObjectSegment<TTypeResolver> : global::Wish.MailData, ZeroFormatter.Segments.IZeroFormatterSegment
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        /// <summary>
        /// One zero entry: the list has no fixed width.
        /// </summary>
        private static readonly int[] __elementSizes = new int[1];
        private readonly System.ArraySegment<byte> __originalBytes;
        private readonly DirtyTracker __tracker;
        private readonly int __binaryLastIndex;
        private readonly byte[] __extraFixedBytes;
        private IList<global::Wish.ItemAmount> _items;

        /// <summary>
        /// Replacing the list marks the tracker dirty; the setter stores whatever it is given,
        /// including null.
        /// </summary>
        public override IList<global::Wish.ItemAmount> items { get { return _items; } set { __tracker.Dirty(); _items = value; } }
        public MailDataObjectSegment(DirtyTracker dirtyTracker, ArraySegment<byte> originalBytes)
        {
            var bytes = originalBytes.Array;
            this.__originalBytes = originalBytes;
            dirtyTracker = dirtyTracker.CreateChild();
            this.__tracker = dirtyTracker;
            this.__binaryLastIndex = BinaryUtil.ReadInt32(ref bytes, originalBytes.Offset + 4);
            this.__extraFixedBytes = ObjectSegmentHelper.CreateExtraFixedBytes(this.__binaryLastIndex, 0, __elementSizes);
            // Decoded once here with this instance's tracker.
            this._items = ObjectSegmentHelper.DeserializeSegment<TTypeResolver, IList<global::Wish.ItemAmount>>(originalBytes, 0, __binaryLastIndex, __tracker);
        }
        public bool CanDirectCopy()
        {
            return !__tracker.IsDirty;
        }

        public System.ArraySegment<byte> GetBufferReference()
        {
            return this.__originalBytes;
        }

        public int Serialize(ref byte[] targetBytes, int offset)
        {
            if (__extraFixedBytes == null && !__tracker.IsDirty)
            {
                return ObjectSegmentHelper.DirectCopyAll(__originalBytes, ref targetBytes, offset);
            }

            int startOffset = offset;
            // 8 + 1 × 4 = 12 for the single field slot.
            offset += 12;
            // The list is written from the held reference.
            offset += ObjectSegmentHelper.SerializeSegment<TTypeResolver, IList<global::Wish.ItemAmount>>(ref targetBytes, startOffset, offset, 0, this._items);
            // Last index 0, since the type has only one field.
            return ObjectSegmentHelper.WriteSize(ref targetBytes, startOffset, offset, 0);
        }
    }

}
