/*
 * Defines a fish inventory item that carries an id, a length and a quality. New fish get a random
 * length and Normal quality. The tooltip shows the length to one decimal, the quality and the gold
 * price, and the icon gets a quality badge. Only the gold price uses the quality multiplier, and
 * equality ignores length.
 */
using UnityEngine;
using ZeroFormatter;

namespace Wish {
    [ZeroFormattable]
    public class FishItem : Item {
        public override ItemType Type => ItemType.Fish;

        [Index(0)]
        public virtual int id { get; set; }
        [Index(1)]
        public virtual float Length { get; set; }
        [Index(2)]
        public virtual ItemQuality Quality { get; set; }

        public override int ID() {
            return id;
        }

        public FishItem() { }

        public FishItem(int id) {
            this.id = id;
            // Both arguments are ints, so the int overload runs and Length is a whole number from
            // 5 to 29, which the tooltip shows as, for example, 12.0.
            this.Length = Random.Range(5, 30);
            this.Quality = ItemQuality.Normal;
        }

        public override void GetToolTip(Tooltip tooltip, int amount, bool shop) {
        	ItemData firstData = ItemDatabase.GetItemData(this);
            tooltip.SetText(firstData.name, "Length: " + string.Format("{0:0.0}", Length)
                            + "\nQuality: " + Quality
                            + "\nSell Price: " + SellPrice(amount) + GOLD_ICON);
        }

        public override void Equip() {
        
		}

        public override void SetupItemIconExtra(Transform extra) {
			switch(Quality) {
        		default:
					break;
				case ItemQuality.Normal:
					GameObject.Instantiate(SingletonBehaviour<Prefabs>.Instance.bronzeQuality, extra.transform);
					break;
				case ItemQuality.Rare:
					GameObject.Instantiate(SingletonBehaviour<Prefabs>.Instance.silverQuality, extra.transform);
					break;
				case ItemQuality.Epic:
					GameObject.Instantiate(SingletonBehaviour<Prefabs>.Instance.goldQuality, extra.transform);
					break;
				case ItemQuality.Legendary:
					GameObject.Instantiate(SingletonBehaviour<Prefabs>.Instance.legendaryQuality, extra.transform);
					break;
        	}
		}

		public override void UpdateItem() {
		}

		public override int SellPrice(int amount)
		{
			// Quality scales only the gold price; the ticket and orb prices are the base times
			// amount.
			return (int)(ItemDatabase.GetItemData(this).sellPrice * Item.QualitySellPriceMultiplier(Quality) * amount);
		}

		public override int TicketSellPrice(int amount)
		{
			return (int)(ItemDatabase.GetItemData(this).ticketSellPrice * amount);
		}

		public override int OrbSellPrice(int amount)
		{
			return (int)(ItemDatabase.GetItemData(this).orbsSellPrice * amount);
		}

		public override bool Equals(object obj) {
			FishItem item = obj as FishItem;
            // Length is left out, so two fish with the same id and quality compare equal whatever
            // their lengths.
            return (item != null && item.ID() == ID() && item.Quality == Quality);
        }
    }
}
