/*
 * Stores one inventory stack, an Item in slot 0 and its amount in slot 1, as a ZeroFormatter
 * object segment. The item goes through whatever formatter the resolver supplies for Item, so its
 * own bytes are nested inside this segment. Null is stored as a length of -1, and Deserialize
 * wraps the stored bytes in InventoryItemDataObjectSegment.
 */
using System;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class InventoryItemDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.InventoryItemData>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.InventoryItemData value)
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
			// Two slots give a 16-byte header before the nested item.
			offset += 8 + (4 * 2); // byteSize + lastIndex + index offsets

			// The returned byte count of the nested item moves offset so Amount lands right after
			// it.
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.Item>(ref bytes, startOffset, offset, 0, value.Item);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 1, value.Amount);
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1);
		}

		public override global::Wish.InventoryItemData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			return new InventoryItemDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}

namespace Wish
{
	[ZeroFormattable]
	public class InventoryItemData
	{
		[Index(00)]
		public virtual Item Item { get; set; }

		[Index(01)]
		public virtual int Amount { get; set; }
	}
}
