/*
 * Stores a house's player number and tier as a ZeroFormatter object segment in slots 0 and 1.
 * Serialize writes a 16-byte header, then both ints through the resolver's int formatter, and
 * closes with last index 1; null becomes a length of -1. Deserialize reads that length and wraps
 * the bytes in HouseDataObjectSegment.
 */
using System;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class HouseDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.HouseData>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.HouseData value)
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
			// Two slots give 8 + 8 = 16 header bytes.
			offset += 8 + (4 * 2); // byteSize + lastIndex + index offsets

			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 0, value.playerNumber);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 1, value.tier);
			// The returned size includes the header, so the caller can advance past the whole
			// object.
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1);
		}

		public override global::Wish.HouseData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			// A length of -1 marks null; any other value is the full segment size.
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			return new HouseDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}

namespace Wish
{
	[ZeroFormattable]
	public class HouseData
	{
		[Index(00)]
		public virtual int playerNumber { get; set; }

		[Index(01)]
		public virtual int tier { get; set; }
	}
}
