/*
 * Pairs an item and its count with a slot number and a Slot. RemoveItem empties the entry by
 * setting NormalItem(0) and an amount of zero.
 */
using ZeroFormatter;

namespace Wish
{
    public class SlotItemData
    {
        public Item item;
        public int amount;
        public int slotNumber;
        public Slot slot;

        public SlotItemData(Item item, int amount, int slotNumber, Slot slot)
        {
            this.item = item;
            this.amount = amount;
            this.slotNumber = slotNumber;
            this.slot = slot;
        }

        public void RemoveItem()
        {
            this.item = new NormalItem(0);
            this.amount = 0;
        }
    }
}
