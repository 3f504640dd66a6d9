/*
 * Converts CharacterData to and from ZeroFormatter's object layout. Serialize writes a size header
 * with one slot per field index, then each of the 16 fields in index order. Deserialize does not
 * decode fields: it wraps the bytes in a CharacterDataObjectSegment that reads them on access.
 * Null is encoded as a 4-byte -1.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class CharacterDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.CharacterData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new ()
    {
        /// <summary>
        /// Null length marks the type as variable-size, so the size is stored in the data itself.
        /// </summary>
        public override int? GetLength()
        {
            return default(int?);
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.CharacterData value)
        {
            // A value that is itself a segment from an earlier Deserialize writes its own bytes,
            // skipping the field-by-field path.
            var zeroFormatterSegment = value as ZeroFormatter.Segments.IZeroFormatterSegment;
            if (zeroFormatterSegment != default(ZeroFormatter.Segments.IZeroFormatterSegment))
            {
                return zeroFormatterSegment.Serialize(ref bytes, offset);
            }
            // Null takes 4 bytes holding -1, which Deserialize turns back into null.
            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }
            var startOffset = offset;
            // Reserves the header: 8 bytes plus one 4-byte slot for each index 0 to 15, 8 + 16 × 4
            // = 72. The same rule gives 16, 24 and 12 in the other formatters.
            offset += 72;
            // Each call is given the object's start and the field index so the field's position
            // can be recorded in the header slot, and it returns the bytes written. The indices
            // and types must match the ones the object segment reads.
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.String>(ref bytes, startOffset, offset, 0, value.characterName);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<System.Byte, System.String>>(ref bytes, startOffset, offset, 1, value.styleData);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<System.Int16, global::Wish.InventoryItemData>>(ref bytes, startOffset, offset, 2, value.items);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Boolean>(ref bytes, startOffset, offset, 3, value.male);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.SerializedVector2>(ref bytes, startOffset, offset, 4, value.position);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 5, value.sceneID);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>(ref bytes, startOffset, offset, 6, value.foodStats);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<System.Int32, System.Byte[]>>(ref bytes, startOffset, offset, 7, value.progress);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Byte>(ref bytes, startOffset, offset, 8, value.race);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<System.String, float>>(ref bytes, startOffset, offset, 9, value.relationships);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.ProfessionType, global::Wish.Profession>>(ref bytes, startOffset, offset, 10, value.professions);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<System.String, System.Collections.Generic.Dictionary<System.String, System.Byte[]>>>(ref bytes, startOffset, offset, 11, value.questData);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<global::Wish.StatType, float>>(ref bytes, startOffset, offset, 12, value.statBonuses);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<System.String, global::Wish.MailData>>(ref bytes, startOffset, offset, 13, value.mail);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.PetItem>(ref bytes, startOffset, offset, 14, value.pet);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Byte>(ref bytes, startOffset, offset, 15, value.characterIndex);
            // Finishes the header with the total size and the last index, 15, and returns the
            // total bytes written.
            return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 15); // lastIndex = 15
        }

        public override global::Wish.CharacterData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // The first Int32 is either the object's byte size or -1 for null.
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            else
            {
                // The segment covers byteSize bytes of the same array from offset, and the tracker
                // records later edits.
                return new CharacterDataObjectSegment<TTypeResolver>(tracker, new System.ArraySegment<byte>(bytes, offset, byteSize));
            }
        }
    }
}
