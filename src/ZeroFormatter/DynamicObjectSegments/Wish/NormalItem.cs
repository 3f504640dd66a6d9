/*
 * Stores a plain item as a one-slot ZeroFormatter object segment holding its id, and builds its
 * tooltip and sell prices. The formatter writes a 12-byte header, the id in slot 0, and closes
 * with last index 0; null is a length of -1. The tooltip picks one price currency, preferring
 * tickets over orbs over gold, and hides the price in a shop or when it is 0. SellPrice reads the
 * current save, so a loaded save is needed.
 */
using System;
using UnityEngine;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class NormalItemFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.NormalItem>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.NormalItem value)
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
			// One slot gives a 12-byte header before the id.
			offset += 8 + (4 * 1); // byteSize + lastIndex + index offsets

			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 0, value.id);
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 0);
		}

		public override global::Wish.NormalItem Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			return new NormalItemObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}

namespace Wish
{
	[ZeroFormattable]
	public class NormalItem : Item
	{
		public override ItemType Type
		{
			get
			{
				return ItemType.Normal;
			}
		}

		public override int ID()
		{
			return id;
		}

		public override void GetToolTip(Tooltip tooltip, int amount, bool shop)
		{
			ItemData solidItemData = ItemDatabase.GetItemData(this);

            int price = SellPrice(amount);
            int ticketPrice = TicketSellPrice(amount);
            int orbPrice = OrbSellPrice(amount);
			
			string sellPrice;
			// A ticket or orb price must exceed 1 to be chosen, so a price of 1 falls back to the
			// next currency.
			if (ticketPrice > 1)
			{
                sellPrice = $"\nSell Price: {ticketPrice}{TICKET_ICON}";
				price = ticketPrice;
			}
			else if(orbPrice > 1)
			{
				sellPrice = $"\nSell Price: {orbPrice}{ORB_ICON}";
				price = orbPrice;
			}
            else
            {
				sellPrice = $"\nSell Price: {price}{GOLD_ICON}";
			}

			// price holds the chosen currency's value, so a zero in that currency hides the line.
			tooltip.SetText(solidItemData.name, solidItemData.description +
				(shop || price == 0 ? "" : sellPrice));
		}

		public override void Equip() { }

        public override void SetupItemIconExtra(Transform extra)
        {
        }

        public override void UpdateItem()
		{
		}

		public override int SellPrice(int amount)
		{
			float multiplier = 1;
			ItemData item = ItemDatabase.GetItemData(this);
			// The 20 percent bonus applies only to forageable items with the Foraging7c node, for
			// example sellPrice 10 and amount 3 gives 36.
			if (item.isForageable && GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging7c"))
				multiplier *= 1.2f;
			return (int)(item.sellPrice * (amount) * multiplier);
		}

		public override int TicketSellPrice(int amount)
		{
			// Ticket and orb prices get no bonus, unlike the gold price.
			return (int)(ItemDatabase.GetItemData(this).ticketSellPrice * (amount));
		}
		
		public override int OrbSellPrice(int amount)
		{
			return (int)(ItemDatabase.GetItemData(this).orbsSellPrice * (amount));
		}

		[Index(0)]
		public virtual int id { get; set; }

		public NormalItem()
		{
		}

		public NormalItem(int id)
		{
			this.id = id;
		}
	}
}
