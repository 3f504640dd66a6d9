/*
 * Defines a food inventory item identified by id, quality and a leftovers flag. The tooltip builds
 * its text from the FoodData entry. It shows the description, the permanent max-stat gain worded
 * by StatIncreaseString and StatString, any health or mana restored, the quality, and the gold
 * price unless shown in a shop or the price is zero. The gold price combines fruit, meal and
 * leftovers multipliers with the quality multiplier, while the ticket and orb prices are the base
 * times amount.
 */
using UnityEngine;
using ZeroFormatter;

namespace Wish {
    [ZeroFormattable]
    public class FoodItem : Item {
        public override ItemType Type => ItemType.Food;

        [Index(0)]
        public virtual int id { get; set; }
        [Index(1)]
        public virtual ItemQuality Quality { get; set; }
        [Index(2)]
        public virtual bool Leftovers { get; set; }

        public override int ID() {
            return id;
        }

        public FoodItem() { }

        public FoodItem(int id) {
            this.id = id;
            this.Quality = ItemQuality.Normal;
            Leftovers = false;
        }

        public override void GetToolTip(Tooltip tooltip, int amount, bool shop) {
            FoodData fooddata = ItemDatabase.GetItemData<FoodData>(this);
            // Leftovers are flagged in italics at the top of the text.
            string leftovers = (Leftovers? "<i>(Leftovers)</i>\n" : "");
            string statIncrease = fooddata.description
            				+ "\nProvides a " + StatIncreaseString(fooddata.foodStat.increase) + " amount of max " + StatString(fooddata.foodStat.stat) + " permanently.\n";
            // The health and mana lines appear only for positive values.
            if (fooddata.health > 0) {
                statIncrease += "+ " + fooddata.health + " health\n";
            }
            if (fooddata.mana > 0) {
                statIncrease += "+ " + fooddata.mana + " mana\n";
            }
            int totalSellPrice = SellPrice(amount);
			string sellPriceText = "\nSell Price: " + totalSellPrice + GOLD_ICON;
            // The sell price line is dropped in shops and when the total is 0.
            tooltip.SetText(fooddata.name, leftovers + statIncrease + "Quality: " + Quality
                            + ((shop || totalSellPrice == 0) ? "" : sellPriceText));
        }

        public string StatIncreaseString(StatIncrease increase) {
            // VerySmall shares the default branch, so any unlisted value reads as "very small".
            switch(increase) {
                case StatIncrease.VerySmall:
                default:
                    return "very small";
                case StatIncrease.Small:
                    return "small";
                case StatIncrease.Moderate:
                    return "moderate";
                case StatIncrease.Large:
                    return "large";
                case StatIncrease.Huge:
                    return "huge";
            }
        }

        public string StatString(StatType stat) {
            // The four multi-word stats get spaced names; every other stat falls back to its enum
            // name in lower case.
            switch(stat) {
                case StatType.AttackDamage: return "attack damage";
                case StatType.HealthRegen: return "health regen";
                case StatType.ManaRegen: return "mana regen";
                case StatType.MagicDamage: return "magic damage";
            }
            return stat.ToString().ToLower();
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

        public override int SellPrice(int amount) {
            FoodData firstData = ItemDatabase.GetItemData<FoodData>(this);
            float sellMultiplier = 1;
            // The multipliers compound. A fruit with Foraging4c sells at ×1.75, a meal with
            // Farming3b sells at ×1.2, and leftovers halve the result. For example, a leftover
            // meal with a base of 40 and Farming3b gives 40 × 1.2 × 0.5 = 24 per unit, before the
            // quality multiplier and truncation.
            if (firstData.isFruit && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging4c")) {
                sellMultiplier *= 1.75f;
            }
            if (firstData.isMeal && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming3b")) {
                sellMultiplier *= 1.2f;
            }
            if (Leftovers) {
                sellMultiplier *= 0.5f;
            }
            return (int)(firstData.sellPrice * amount * sellMultiplier * Item.QualitySellPriceMultiplier(Quality));
        }

        public override int TicketSellPrice(int amount) {
            return (int)(ItemDatabase.GetItemData(this).ticketSellPrice * amount);
        }

        public override int OrbSellPrice(int amount) {
            return (int)(ItemDatabase.GetItemData(this).orbsSellPrice * amount);
        }

        public override bool Equals(object obj) {
            FoodItem item = obj as FoodItem;
            // Leftovers count toward equality, so a leftover dish and a fresh dish with the same
            // id and quality are not equal.
            return (item != null && item.ID() == ID() && item.Quality == Quality && item.Leftovers == Leftovers);
        }
    }

}
