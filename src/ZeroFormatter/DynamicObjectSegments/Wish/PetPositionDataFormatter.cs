/*
 * Writes a PetPositionData as an eight-field object and reads it back as a lazily wrapped segment.
 * Serialize hands segments their own Serialize, writes -1 for null, and otherwise lays out the
 * header followed by fields 0 to 7 in order. Deserialize returns null for the -1 marker or wraps
 * byteSize bytes in a PetPositionDataObjectSegment.
 */
using System;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class PetPositionDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.PetPositionData>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			// Variable length: the name string alone can vary.
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.PetPositionData value)
		{
			var objSegment = value as IZeroFormatterSegment;
			// Values produced by Deserialize are segments and take this path.
			if (objSegment != null)
			{
				return objSegment.Serialize(ref bytes, offset);
			}

			// Reached for null because the as-cast gives null too.
			if (value == null)
			{
				BinaryUtil.WriteInt32(ref bytes, offset, -1);
				return 4;
			}
			var startOffset = offset;
			// 8 + 32 = 40 bytes, with eight offset slots for indexes 0 to 7.
			offset += 8 + (4 * 8); // byteSize + lastIndex + index offsets

			// Fields go in index order, each starting where the previous one ended.
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, ushort>(ref bytes, startOffset, offset, 0, value.id);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, float>(ref bytes, startOffset, offset, 1, value.x);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, float>(ref bytes, startOffset, offset, 2, value.y);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, short>(ref bytes, startOffset, offset, 3, value.scene);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, string>(ref bytes, startOffset, offset, 4, value.name);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, byte>(ref bytes, startOffset, offset, 5, value.relationship);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 6, value.uniqueID);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, byte>(ref bytes, startOffset, offset, 7, value.hunger);
			// 7 is the highest index written, recorded in the header.
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 7);
		}

		public override global::Wish.PetPositionData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			// Wraps the byteSize bytes at offset in the same array.
			return new PetPositionDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}
