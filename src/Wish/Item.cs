using UnityEngine;
using ZeroFormatter;

namespace Wish
{
	/// <summary>
	/// An item as held in an inventory or a save; its fixed data comes from ItemDatabase by ID().
	/// </summary>
	[ZeroFormattable]
	public abstract class Item
	{
		public const string GOLD_ICON = "<sprite name=\"gold\">";
		public const string TICKET_ICON = "<sprite name=\"ticket\">";
		public const string ORB_ICON = "<sprite name=\"orb\">";

		public abstract ItemType Type { get; }

		public static float QualitySellPriceMultiplier(ItemQuality quality)
		{
			switch (quality)
			{
				case ItemQuality.Rare:
					return 1.25f;
				case ItemQuality.Epic:
					return 1.5f;
				case ItemQuality.Legendary:
					return 2f;
				default:
					return 1f;
			}
		}

		public abstract int ID();
		public abstract void GetToolTip(Tooltip tooltip, int amount, bool shop = false);
		public abstract void Equip();
		public abstract void SetupItemIconExtra(Transform extra);
		public abstract void UpdateItem();
		public abstract int SellPrice(int amount);
		public abstract int TicketSellPrice(int amount);
		public abstract int OrbSellPrice(int amount);

		/// <summary>
		/// Items of one kind and id are the same item, so they stack; subclasses with more state
		/// compare that too.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is Item other && other.Type == Type && other.ID() == ID();
		}

		public override int GetHashCode()
		{
			return ((int)Type * 397) ^ ID();
		}
	}
}
