/*
 * Stores an armor item as a ZeroFormatter object segment and builds its tooltip, quality badge and
 * sell prices. The formatter writes a 20-byte header, then the id into slot 0 and the quality into
 * slot 2, and closes the segment. Deserialize does not read fields itself; it hands the byte range
 * to ArmorItemObjectSegment with the dirty tracker. The game methods read armor data from
 * ItemDatabase and the current save, so they need a loaded save.
 */
using System;
using Sirenix.Utilities;
using UnityEngine;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class ArmorItemFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.ArmorItem>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			// Null means the length varies per value, so readers must use the size stored in the
			// header.
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.ArmorItem value)
		{
			// A value that is already a segment, such as one returned by Deserialize, writes its
			// own bytes.
			var objSegment = value as IZeroFormatterSegment;
			if (objSegment != null)
			{
				return objSegment.Serialize(ref bytes, offset);
			}

			// Null is written as a 4-byte length of -1, which Deserialize turns back into null.
			if (value == null)
			{
				BinaryUtil.WriteInt32(ref bytes, offset, -1);
				return 4;
			}
			var startOffset = offset;
			// With three index slots the header is 8 + 12 = 20 bytes, so the first field starts at
			// startOffset + 20.
			offset += 8 + (4 * 3); // byteSize + lastIndex + index offsets

			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 0, value.id);
			// Slot 1 is left unwritten; the slot number must match the Index attribute on Quality.
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.ItemQuality>(ref bytes, startOffset, offset, 2, value.Quality);
			// The last index passed here is 2, the highest slot the header holds.
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 2);
		}

		public override global::Wish.ArmorItem Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			// The segment covers exactly byteSize bytes from offset, header included.
			return new ArmorItemObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}

namespace Wish
{
	[ZeroFormattable]
	public class ArmorItem : Item
	{
		public override ItemType Type
		{
			get
			{
				return ItemType.Armor;
			}
		}

		public override int ID()
		{
			return id;
		}

		public override void GetToolTip(Tooltip tooltip, int amount, bool shop)
		{
			ArmorData armor = ItemDatabase.GetItemData<ArmorData>(this);
			string quality = "";
			// The quality name is shown only for armor that has quality and is above Normal;
			// otherwise only the armor type is shown.
			if (armor.hasQuality && Quality != ItemQuality.Normal)
				quality = $"<i>({Quality} {armor.armorType.ToString()})</i>\n";
			else
				quality = $"<i>({armor.armorType.ToString()})</i>\n";
			string description = armor.description.IsNullOrWhitespace() ? "" : armor.description + "\n";
			
			foreach (Stat stat in armor.stats)
			{
				// Each base stat is scaled by the quality multiplier before it is added to the
				// text.
				Stat multipliedStat = new Stat(stat.statType, stat.value * ArmorData.QualityStatValueMultiplier(Quality));
				description += multipliedStat;
			}
			
			if (armor.requiredLevel > 0)
			{
				// The requirement is drawn red when the Combat level is below it.
				if (GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].level >= armor.requiredLevel)
				{
					description += $"Requires Combat Level {armor.requiredLevel}\n";
				}
				else
				{
					description += $"<color=#C6281D>Requires Combat Level {armor.requiredLevel}</color>\n";
				}
			}
			
			int price = SellPrice(amount);
			int ticketPrice = TicketSellPrice(amount);
			int orbPrice = OrbSellPrice(amount);

			string sellPrice;
			// Tickets win over orbs, and orbs over gold; a ticket or orb price of exactly 1 falls
			// through, so ticketPrice 1 and orbPrice 0 show the gold price.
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

			tooltip.SetText(armor.name, quality + description + "<color=#6B7DA1>(Right click to equip)</color>" + sellPrice);
		}

		public override void Equip()
		{
			
		}

		public override void SetupItemIconExtra(Transform extra)
		{
			// Any quality not listed here adds no badge.
			switch (Quality)
			{
				case ItemQuality.Normal:
					UnityEngine.Object.Instantiate(SingletonBehaviour<Prefabs>.Instance.bronzeQuality, extra.transform);
					break;
				case ItemQuality.Rare:
					UnityEngine.Object.Instantiate(SingletonBehaviour<Prefabs>.Instance.silverQuality, extra.transform);
					break;
				case ItemQuality.Epic:
					UnityEngine.Object.Instantiate(SingletonBehaviour<Prefabs>.Instance.goldQuality, extra.transform);
					break;
				case ItemQuality.Legendary:
					UnityEngine.Object.Instantiate(SingletonBehaviour<Prefabs>.Instance.legendaryQuality, extra.transform);
					break;
			}
		}

		public override void UpdateItem()
		{
		}

		public override int SellPrice(int amount)
		{
            float multiplier = 1;
            // Having the Mining4b node raises the price by 20 percent, for example sellPrice 7 and
            // amount 1 gives 8.4, truncated to 8.
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining4b"))
                multiplier *= 1.2f;
			return (int)(ItemDatabase.GetItemData(this).sellPrice * (amount) * multiplier);
		}

		public override int TicketSellPrice(int amount)
		{
            float multiplier = 1;
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining4b"))
                multiplier *= 1.2f;
            return (int)(ItemDatabase.GetItemData(this).ticketSellPrice * (amount) * multiplier);
		}
		
		public override int OrbSellPrice(int amount)
		{
            float multiplier = 1;
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining4b"))
                multiplier *= 1.2f;
            return (int)(ItemDatabase.GetItemData(this).orbsSellPrice * (amount) * multiplier);
		}

		public override bool Equals(object obj)
		{
			return false;
		}

		[Index(00)]
		public virtual int id { get; set; }

		[Index(02)]
		public virtual ItemQuality Quality { get; set; }

		public ArmorItem()
		{
		}

		/// <summary>
		/// New armor from an id always starts at Normal quality.
		/// </summary>
		public ArmorItem(int id)
		{
			this.id = id;
			Quality = ItemQuality.Normal;
		}
	}
}
