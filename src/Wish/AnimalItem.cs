/*
 * Defines an animal held as an inventory item. AnimalPositionData is a ZeroFormatter record of one
 * animal's id, position, scene, name, hunger, relationship and flags, and AnimalItem carries one
 * such record next to its item id. The tooltip and all three sell prices read the item's database
 * entry, and each price is scaled by amount.
 */
using UnityEngine;
using ZeroFormatter;

namespace Wish {
    [ZeroFormattable]
    public class AnimalPositionData {
        /// <summary>
        /// The Index numbers fix each property's slot in the serialized data, so renumbering or
        /// reusing one breaks data written before the change.
        /// </summary>
        [Index(0)]
        public virtual ushort id {get; set;}
        [Index(1)]
        public virtual float x {get; set;}
        [Index(2)]
        public virtual float y {get; set;}
        [Index(3)]
        public virtual short scene {get; set;}
        [Index(4)]
        public virtual string name {get; set;}
        [Index(5)]
        public virtual byte hunger {get; set;}
        [Index(6)]
        public virtual float relationship {get; set;} = 4;
        [Index(7)]
        public virtual bool droppedItem {get; set;}
        [Index(8)]
        public virtual int uniqueID {get; set;}
    }
    [ZeroFormattable]
    public class AnimalItem : Item {
        public override ItemType Type => ItemType.Animal;

        [Index(0)]
        public virtual int id {get; set;}
        
        [Index(1)]
        public virtual AnimalPositionData animalData { get; set; }

        public override int ID() {
            return id;
        }

        public AnimalItem() { }

        /// <summary>
        /// The record starts at (0, 0) in the active scene with hunger 5. Its id is the item id
        /// truncated to ushort. The int overload of Random.Range excludes its maximum, so uniqueID
        /// falls between 0 and int.MaxValue - 1.
        /// </summary>
        public AnimalItem(int id) {
            this.id = id;
            //new animal, create unique id
            animalData = new AnimalPositionData {x = 0,
                y = 0,
                id = (ushort) id,
                scene = ScenePortalManager.ActiveSceneIndex,
                uniqueID = Random.Range(0, int.MaxValue),
                hunger = 5,
            };
            Debug.Log("New pet animal unique id " + animalData.uniqueID);
        }

        public override void GetToolTip(Tooltip tooltip, int amount, bool shop) {
        	ItemData firstData = ItemDatabase.GetItemData(this);
            tooltip.SetText(firstData.name, firstData.description + "\nSell Price: " + SellPrice(amount) + GOLD_ICON);
        }

        public override void Equip() {
        
		}

        public override void SetupItemIconExtra(Transform extra) {
        }

        public override void UpdateItem() {
        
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
