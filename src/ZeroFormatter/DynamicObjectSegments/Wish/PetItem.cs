/*
 * Stores a pet as an inventory item. The formatter writes only the id and the pet's position data
 * in ZeroFormatter's object layout, and reads them back lazily through PetItemObjectSegment.
 * PetItem supplies item behaviour: its type, tooltip and sell prices come from the database entry
 * found for it. Its constructor with an id creates fresh position data for a new pet.
 */
using UnityEngine;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class PetItemFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.PetItem> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new ()
    {
        public override int? GetLength()
        {
            return default(int?);
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.PetItem value)
        {
            var zeroFormatterSegment = value as ZeroFormatter.Segments.IZeroFormatterSegment;
            if (zeroFormatterSegment != default(ZeroFormatter.Segments.IZeroFormatterSegment))
            {
                return zeroFormatterSegment.Serialize(ref bytes, offset);
            }
            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }
            var startOffset = offset;
            // 8 header bytes plus one 4-byte slot for each of the indices 0 and 1, giving 16.
            offset += 16;
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Int32>(ref bytes, startOffset, offset, 0, value.id);
            // Nested PetPositionData is written through its own formatter after the id.
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.PetPositionData>(ref bytes, startOffset, offset, 1, value.petData);
            return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1); // lastIndex = 1
        }

        public override global::Wish.PetItem Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            // -1 marks a null pet and takes 4 bytes.
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            else
            {
                return new PetItemObjectSegment<TTypeResolver>(tracker, new System.ArraySegment<byte>(bytes, offset, byteSize));
            }
        }
    }
}
namespace Wish
{
    [ZeroFormatter.ZeroFormattableAttribute]
    public class PetItem : Item
    {
        /// <summary>
        /// Only `id` and `petData` carry Index attributes, so no other state of the item is stored.
        /// </summary>
        [ZeroFormatter.IndexAttribute(0)]
        public virtual int id { get; set; }
        [ZeroFormatter.IndexAttribute(1)]
        public virtual PetPositionData petData { get; set; }
        public override ItemType Type => ItemType.Pet;
        /// <summary>
        /// The stored id is the value returned as the item's ID.
        /// </summary>
        public override int ID()
        {
            return id;
        }
        /// <summary>
        /// Shows the database name, then the description with the sell price for `amount` and the
        /// gold icon.
        /// </summary>
        public override void GetToolTip(Tooltip tooltip, int amount, bool shop)
        {
            var itemData = ItemDatabase.GetItemData(this);
            tooltip.SetText(
                itemData.name, 
                $"{itemData.description}\nSell Price: {SellPrice(amount)}{GOLD_ICON}"
            );
        }
        public override void Equip()
        {
         
        }

        public override void SetupItemIconExtra(Transform extra)
        {
            
        }

        public override void UpdateItem()
        {
         
        }

        /// <summary>
        /// Leaves id at 0 and petData null.
        /// </summary>
        public PetItem()
        {
        }

        /// <summary>
        /// Starts the pet at (0, 0) in the active scene with hunger 5 and a random uniqueID from 0
        /// up to int.MaxValue - 1. The id is narrowed to ushort, so 70000 would be stored as 4464.
        /// </summary>
        public PetItem(int id)
        { 
            this.id = id;
            this.petData = new PetPositionData
            {
                x = 0,
                y = 0,
                id = (ushort) id,
                scene = ScenePortalManager.ActiveSceneIndex,
                uniqueID = UnityEngine.Random.Range(0, int.MaxValue),
                hunger = 5
            };
            Debug.Log($"New pet animal unique id {petData.uniqueID}");
        }

        /// <summary>
        /// Each price is the database value times amount, and the int cast truncates any fraction:
        /// 2.5 × 3 = 7.5 gives 7.
        /// </summary>
        public override int SellPrice(int amount) => (int)(ItemDatabase.GetItemData(this).sellPrice * amount);
        public override int TicketSellPrice(int amount) => (int)(ItemDatabase.GetItemData(this).ticketSellPrice * amount);
        public override int OrbSellPrice(int amount) => (int)(ItemDatabase.GetItemData(this).orbsSellPrice * amount);
    }
}
