/*
 * Turns a CropItem into bytes and back: a value that is already a segment serializes itself, null
 * becomes the 4-byte marker -1, and any other value gets a header followed by id at index 0 and
 * Quality at index 1. Deserialize returns null for the -1 marker and otherwise a
 * CropItemObjectSegment over the byte range, leaving the bytes in place.
 */
using System;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class CropItemFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.CropItem>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			// Null means no fixed length: the size depends on the value.
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.CropItem value)
		{
			var objSegment = value as IZeroFormatterSegment;
			if (objSegment != null)
			{
				return objSegment.Serialize(ref bytes, offset);
			}

			if (value == null)
			{
				BinaryUtil.WriteInt32(ref bytes, offset, -1);
				return 4;
			}
			var startOffset = offset;
			offset += 8 + (4 * 2); // byteSize + lastIndex + index offsets

			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 0, value.id);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.ItemQuality>(ref bytes, startOffset, offset, 1, value.Quality);
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1);
		}

		public override global::Wish.CropItem Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			return new CropItemObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}
