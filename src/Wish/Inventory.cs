using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;

namespace Wish
{
	public partial class Inventory : MonoBehaviour
	{
		public static ItemIcon CurrentItemIcon { get; set; }
		public UnityAction OnInventoryUpdated;
		public UnityAction<int> OnAddedItem;
		public Action<ItemIcon> onItemIconInitialized;
		public virtual List<SlotItemData> Items { get; set; }
		public virtual Transform _inventoryPanel { get; set; }
		public virtual Slot[] _slots { get; set; }
		public virtual List<ItemInfo> _startingItems { get; set; }
		public virtual bool _initialized { get; set; }
		protected virtual void SetUpInventoryData() { throw new System.NotImplementedException(); }
		public virtual void LoadInventory(Dictionary<short, InventoryItemData> items) { throw new System.NotImplementedException(); }
		public virtual void UpdateInventory() { throw new System.NotImplementedException(); }
		public virtual void ClearInventory() { throw new System.NotImplementedException(); }
		public virtual bool Empty() { throw new System.NotImplementedException(); }
		public virtual bool IsSlotFull(int slotNumber) { throw new System.NotImplementedException(); }
		public virtual int GetFirstEmptySlot() { throw new System.NotImplementedException(); }
		public virtual int GetAmount(int id) { throw new System.NotImplementedException(); }
		public virtual bool HasEnough(int id, int amount = 1) { throw new System.NotImplementedException(); }
		public virtual bool CanAcceptItem(Item item, int amount, out int amountAdded) { throw new System.NotImplementedException(); }
		public virtual bool CanAcceptFullItemStack(Item item, ushort amount) { throw new System.NotImplementedException(); }
		public virtual void AddItem(int id) { throw new System.NotImplementedException(); }
		public virtual void AddItem(int id, int amount) { throw new System.NotImplementedException(); }
		public virtual void AddItem(int id, int amount, bool showNotification) { throw new System.NotImplementedException(); }
		public virtual void AddItem(int id, int amount, int slot) { throw new System.NotImplementedException(); }
		public virtual void AddItem(int id, int amount, int slot, bool showNotification) { throw new System.NotImplementedException(); }
		public virtual void AddItem(Item item, int amount) { throw new System.NotImplementedException(); }
		public virtual void AddItem(Item item, int amount, bool showNotification) { throw new System.NotImplementedException(); }
		public virtual void AddItem(Item item, int amount, int slot, bool showNotification) { throw new System.NotImplementedException(); }
		public virtual bool AddItemToFirstOpenSlotIfPossible(Item item, int amount, int toIndex) { throw new System.NotImplementedException(); }
		public virtual List<ItemAmount> RemoveItem(int id) { throw new System.NotImplementedException(); }
		public virtual List<ItemAmount> RemoveItem(int id, int amount) { throw new System.NotImplementedException(); }
		public virtual List<ItemAmount> RemoveItem(int id, int amount, int slot) { throw new System.NotImplementedException(); }
		public virtual void RemoveItemAt(int slotIndex) { throw new System.NotImplementedException(); }
		public virtual void RemoveItemAt(int slotIndex, int amount) { throw new System.NotImplementedException(); }
		public virtual void SwapItems(int fromIndex, int toIndex, out ItemIcon firstIcon, out ItemIcon secondIcon) { throw new System.NotImplementedException(); }
	}
}
