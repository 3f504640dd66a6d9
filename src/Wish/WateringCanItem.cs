/*
 * Defines a watering can inventory item whose WaterAmount counts the remaining uses against the
 * capacity in its WateringCanData entry. New cans start full. The tooltip shows uses as
 * amount/capacity, and the icon carries a slider kept at the filled fraction.
 */
using UnityEngine;
using UnityEngine.UI;
using ZeroFormatter;

namespace Wish {
    [ZeroFormattable]
    public class WateringCanItem : Item {
        /// <summary>
        /// This field has no Index, so it is not serialized. It stays null until SetupItemIconExtra
        /// creates the slider.
        /// </summary>
        private Slider slider;
        
        public override ItemType Type => ItemType.WateringCan;

        [Index(0)]
        public virtual int id {get; set;}
        [Index(1)]
        public virtual int WaterAmount {get; set;}

        public override int ID() {
            return id;
        }

        public WateringCanItem() { }
        
        public WateringCanItem(int id) {
            this.id = id;
            this.WaterAmount = ItemDatabase.GetItemData<WateringCanData>(id).waterCapacity;
        }


        public override void GetToolTip(Tooltip tooltip, int amount, bool shop) {
        	ItemData firstData = ItemDatabase.GetItemData(this);
            tooltip.SetText(firstData.name, "Uses: " + WaterAmount + "/" + ItemDatabase.GetItemData<WateringCanData>(id).waterCapacity + "\nSell Price: " + SellPrice(amount) + GOLD_ICON);
        }

        public override void Equip() {
        
		}

        public override void SetupItemIconExtra(Transform extra) {
            slider = GameObject.Instantiate(SingletonBehaviour<Prefabs>.Instance.wateringCanSlider, extra.transform).GetComponent<Slider>();
			// The fraction uses float division, so 3 of 10 uses gives 0.3.
			slider.value = (float)WaterAmount / (float)ItemDatabase.GetItemData<WateringCanData>(id).waterCapacity;
        }

        public override void UpdateItem() {
			// Unity's object check is false before the slider exists and after it is destroyed, so
			// updates are skipped in those cases.
			if (slider) {
            	slider.value = (float)WaterAmount / (float)ItemDatabase.GetItemData<WateringCanData>(id).waterCapacity;
			}
        }

		public override int SellPrice(int amount)
		{
			return (int)(ItemDatabase.GetItemData(this).sellPrice * amount);
		}

		public override int TicketSellPrice(int amount)
		{
			return (int)(ItemDatabase.GetItemData(this).ticketSellPrice * amount);
		}

		public override int OrbSellPrice(int amount)
		{
			return (int)(ItemDatabase.GetItemData(this).orbsSellPrice * amount);
		}
	}
}
