/*
 * Defines a crop inventory item identified by id and quality. The tooltip shows the ticket price
 * when it is above 1 and the gold price otherwise, and the icon gets a badge for the quality. Gold
 * and ticket prices apply the quality multiplier plus bonuses read from the current save's Farming
 * profession nodes. Equality compares only id and quality.
 */
using UnityEngine;
using ZeroFormatter;

namespace Wish {
	[ZeroFormattable]
	public class CropItem : Item {
		
		public override ItemType Type => ItemType.Crop;

        /// <summary>
        /// Index numbers fix the serialized layout, so they must stay stable.
        /// </summary>
        [Index(0)]
        public virtual int id { get; set; }
        [Index(1)]
        public virtual ItemQuality Quality { get; set; }


        public override int ID() {
            return id;
        }

        public CropItem() { }

        public CropItem(int id) {
            this.id = id;
            this.Quality = ItemQuality.Normal;
        }

        public override void GetToolTip(Tooltip tooltip, int amount, bool shop) {
        	ItemData firstData = ItemDatabase.GetItemData(this);
            int totalSellPrice = SellPrice(amount);
            int ticketPrice = TicketSellPrice(amount);
            // A ticket price of exactly 1 still takes the gold branch, so tickets are shown only
            // for values of 2 or more.
            if (ticketPrice > 1) {
                tooltip.SetText(firstData.name, "Quality: " + Quality
                            + "\nSell Price: " + ticketPrice + TICKET_ICON);
            }
            else {
            	tooltip.SetText(firstData.name, "Quality: " + Quality
                            + "\nSell Price: " + totalSellPrice + GOLD_ICON);
            }
        }

        public override void Equip() {
        
		}

        public override void SetupItemIconExtra(Transform extra) {
			// Quality values other than the four listed get no badge.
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

		public override int SellPrice(int amount) {
			// Farming1c scales the final gold price by 1.1, and Farming3c and Farming7c each add a
			// flat 7 to the per-unit base before quality and amount apply. For example, a base of
			// 20 with both flat nodes gives 34; with Farming1c and amount 2 that becomes 34 × 2 ×
			// 1.1 = 74.8, times the quality multiplier, then truncated by the int cast.
			float professionModifier = (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming1c") ? 1.1f : 1);
        	float bonusFlax = ItemDatabase.GetItemData(this).sellPrice;
        	if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming3c"))
            {
                bonusFlax += 7;
            }
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming7c"))
            {
                bonusFlax += 7;
            }
            return (int)(bonusFlax * Item.QualitySellPriceMultiplier(Quality) * amount * professionModifier);
        }

        public override int TicketSellPrice(int amount) {
        	// The ticket price gets the Farming1c factor and the quality multiplier, but not the
        	// flat Farming3c or Farming7c bonuses.
        	float professionModifier = (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming1c") ? 1.1f : 1);
            return (int)(ItemDatabase.GetItemData(this).ticketSellPrice * Item.QualitySellPriceMultiplier(Quality) * amount * professionModifier);
        }

        public override int OrbSellPrice(int amount) {
            return (int)(ItemDatabase.GetItemData(this).orbsSellPrice * amount);
        }

        public override bool Equals(object obj) {
            CropItem item = obj as CropItem;
            // Two crops with the same id but different quality are not equal.
            return (item != null && item.ID() == ID() && item.Quality == Quality);
        }
	}
}
