/*
 * Stores whether a treasure chest is opening as a one-field ZeroFormatter object segment.
 * Serialize writes a 12-byte header, the bool in slot 0, and closes with last index 0; null is
 * stored as a length of -1. Deserialize returns null for that marker and otherwise wraps the bytes
 * in TreasureChestDataObjectSegment.
 */
using System;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class TreasureChestDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TreasureChestData>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.TreasureChestData value)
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
			// One slot gives a 12-byte header, so the bool starts at startOffset + 12.
			offset += 8 + (4 * 1); // byteSize + lastIndex + index offsets

			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, bool>(ref bytes, startOffset, offset, 0, value.opening);
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 0);
		}

		public override global::Wish.TreasureChestData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			// The segment spans exactly byteSize bytes, header included.
			return new TreasureChestDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}

namespace Wish
{
	[ZeroFormattable]
	public class TreasureChestData
	{
		[Index(00)]
		public virtual bool opening { get; set; }
	}
}
