/*
 * Serializes the abstract Item as a tagged union. A 4-byte total size is reserved first, then the
 * Type key is written, then the concrete item through the formatter chosen by that key. The total
 * is filled in last. Deserialize reads the size, returns null for -1, and otherwise reads the key
 * and hands the remaining bytes to the matching concrete formatter. The two switch statements list
 * the same eight ItemType cases, and any other key throws.
 */
using System;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	// Union of the item classes keyed by Item.Type: byteSize, the ItemType key, then the item in its own format.
	public class ItemFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.Item>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			// Null length means variable size, since each item kind has its own size.
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.Item value)
		{
			if (value == null)
			{
				// -1 in the size slot marks a null item, taking 4 bytes.
				BinaryUtil.WriteInt32(ref bytes, offset, -1);
				return 4;
			}
			var startOffset = offset;
			// Leaves room for the total size, which is only known once the item has been written.
			offset += 4;
			var key = value.Type;
			// The key comes from value.Type, not from the runtime class. The cast in the matching
			// case fails if the two disagree.
			offset += Formatter<TTypeResolver, global::Wish.ItemType>.Default.Serialize(ref bytes, offset, key);
			switch (key)
			{
				case global::Wish.ItemType.Pet:
					offset += Formatter<TTypeResolver, global::Wish.PetItem>.Default.Serialize(ref bytes, offset, (global::Wish.PetItem)value);
					break;
				case global::Wish.ItemType.Normal:
					offset += Formatter<TTypeResolver, global::Wish.NormalItem>.Default.Serialize(ref bytes, offset, (global::Wish.NormalItem)value);
					break;
				case global::Wish.ItemType.Armor:
					offset += Formatter<TTypeResolver, global::Wish.ArmorItem>.Default.Serialize(ref bytes, offset, (global::Wish.ArmorItem)value);
					break;
				case global::Wish.ItemType.Animal:
					offset += Formatter<TTypeResolver, global::Wish.AnimalItem>.Default.Serialize(ref bytes, offset, (global::Wish.AnimalItem)value);
					break;
				case global::Wish.ItemType.WateringCan:
					offset += Formatter<TTypeResolver, global::Wish.WateringCanItem>.Default.Serialize(ref bytes, offset, (global::Wish.WateringCanItem)value);
					break;
				case global::Wish.ItemType.Crop:
					offset += Formatter<TTypeResolver, global::Wish.CropItem>.Default.Serialize(ref bytes, offset, (global::Wish.CropItem)value);
					break;
				case global::Wish.ItemType.Fish:
					offset += Formatter<TTypeResolver, global::Wish.FishItem>.Default.Serialize(ref bytes, offset, (global::Wish.FishItem)value);
					break;
				case global::Wish.ItemType.Food:
					offset += Formatter<TTypeResolver, global::Wish.FoodItem>.Default.Serialize(ref bytes, offset, (global::Wish.FoodItem)value);
					break;
				default:
					// Only the eight listed ItemType values can be written.
					throw new InvalidOperationException("Unknown item type " + key);
			}
			// Example: a 1-byte key and a 20-byte item give 4 + 1 + 20 = 25, which is stored at
			// startOffset and returned.
			BinaryUtil.WriteInt32(ref bytes, startOffset, offset - startOffset);
			return offset - startOffset;
		}

		public override global::Wish.Item Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			// The stored total is what byteSize reports, so the caller advances past the whole
			// union whatever the inner formatter measures.
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				// A null entry still consumes its 4-byte marker.
				byteSize = 4;
				return null;
			}
			int size;
			// The key sits right after the 4-byte size.
			var key = Formatter<TTypeResolver, global::Wish.ItemType>.Default.Deserialize(ref bytes, offset + 4, tracker, out size);
			// Moves past the size and the key so the concrete formatter starts on its own data.
			offset += 4 + size;
			switch (key)
			{
				case global::Wish.ItemType.Pet:
					return Formatter<TTypeResolver, global::Wish.PetItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				case global::Wish.ItemType.Normal:
					return Formatter<TTypeResolver, global::Wish.NormalItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				case global::Wish.ItemType.Armor:
					return Formatter<TTypeResolver, global::Wish.ArmorItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				case global::Wish.ItemType.Animal:
					return Formatter<TTypeResolver, global::Wish.AnimalItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				case global::Wish.ItemType.WateringCan:
					return Formatter<TTypeResolver, global::Wish.WateringCanItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				case global::Wish.ItemType.Crop:
					return Formatter<TTypeResolver, global::Wish.CropItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				case global::Wish.ItemType.Fish:
					return Formatter<TTypeResolver, global::Wish.FishItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				case global::Wish.ItemType.Food:
					return Formatter<TTypeResolver, global::Wish.FoodItem>.Default.Deserialize(ref bytes, offset, tracker, out size);
				default:
					// A key outside the known cases stops deserialization with an exception.
					throw new InvalidOperationException("Unknown item type " + key);
			}
		}
	}
}
