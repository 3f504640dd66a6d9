/*
 * Keeps one SlotItemData per Slot found under the panel, in the order GetComponentsInChildren
 * returns them. SetUpIfNeeded builds that list the first time any method needs it. Adds top up
 * matching stacks before filling empty auto-fill slots. Removals draw from a preferred slot first
 * and then scan the rest. Changes end in UpdateInventory. Stack limits come from the item database
 * and are never below one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
	/// <summary>
	/// Items in numbered slots. Items[i] is the content of slot i; an empty slot holds item id 0.
	/// Every change redraws the slot icons and raises OnInventoryUpdated.
	/// </summary>
	public class Inventory : MonoBehaviour
	{
		/// <summary>
		/// Shared by all inventories; UpdateInventory skips destroying this icon, so it survives
		/// any inventory's redraw.
		/// </summary>
		public static ItemIcon CurrentItemIcon { get; set; }

		public UnityAction OnInventoryUpdated;
		/// <summary>
		/// Receives the item id after an add that placed at least one item in a slot; overflow and
		/// wallet items do not raise it.
		/// </summary>
		public UnityAction<int> OnAddedItem;
		public Action<ItemIcon> onItemIconInitialized;

		/// <summary>
		/// Root searched for Slot components; when unset, the inventory's own transform is
		/// searched.
		/// </summary>
		[SerializeField] protected Transform _inventoryPanel;
		/// <summary>
		/// Granted through the normal AddItem path during setup, so they stack, may go to the
		/// wallet, and send notifications like any other add.
		/// </summary>
		[SerializeField] protected List<ItemInfo> _startingItems = new List<ItemInfo>();
		protected Slot[] _slots;
		protected bool _initialized;

		public List<SlotItemData> Items { get; set; }

		protected virtual void SetUpInventoryData()
		{
			Items = new List<SlotItemData>();
			// Inactive slots are included through the true argument, so slot numbering does not
			// depend on which panels are shown.
			_slots = (_inventoryPanel ? _inventoryPanel : transform).GetComponentsInChildren<Slot>(true);
			for (int i = 0; i < _slots.Length; i++)
			{
				_slots[i].inventory = this;
				_slots[i].slotNumber = i;
				// Each entry starts with amount 0, so IsEmpty treats it as empty whatever
				// placeholder item it holds.
				Items.Add(new SlotItemData(new NormalItem(), 0, i, _slots[i]));
			}
			// Items already exists at this point, so the SetUpIfNeeded call inside AddItem does
			// not start setup again.
			foreach (ItemInfo itemInfo in _startingItems)
			{
				if (itemInfo != null)
					AddItem(itemInfo.item.id, itemInfo.amount);
			}
			_initialized = true;
		}

		private void SetUpIfNeeded()
		{
			// Setup runs once, on first use, and is keyed on Items still being null.
			if (Items == null)
				SetUpInventoryData();
		}

		private static bool IsEmpty(SlotItemData data)
		{
			// A stack driven to amount 0 counts as empty even before RemoveItem clears its item.
			return data.item == null || data.item.ID() == 0 || data.amount <= 0;
		}

		private static int StackSize(Item item)
		{
			ItemData data = ItemDatabase.GetItemData(item);
			// Missing database entries and stack sizes below 1 both fall back to 1, e.g. a
			// stackSize of 0 gives 1.
			return data ? Mathf.Max(1, data.stackSize) : 1;
		}

		private bool AutoFill(int index)
		{
			Slot slot = Items[index].slot;
			// Entries without a slot component always allow automatic adds; otherwise the slot's
			// own AutoFill flag decides.
			return !slot || slot.AutoFill;
		}

		/// <summary>
		/// Slots are set from the save: key is the slot number. Slots not in it are emptied.
		/// </summary>
		public void LoadInventory(Dictionary<short, InventoryItemData> items)
		{
			SetUpIfNeeded();
			foreach (SlotItemData slotItemData in Items)
				slotItemData.RemoveItem();
			if (items != null)
			{
				foreach (var kvp in items)
				{
					// Out-of-range keys and null entries are skipped instead of throwing, e.g. key
					// 40 with 36 slots is ignored.
					if (kvp.Key < 0 || kvp.Key >= Items.Count || kvp.Value == null || kvp.Value.Item == null)
						continue;
					Items[kvp.Key].item = kvp.Value.Item;
					Items[kvp.Key].amount = kvp.Value.Amount;
				}
			}
			UpdateInventory();
		}

		/// <summary>
		/// Redraws one icon per filled slot and raises OnInventoryUpdated.
		/// </summary>
		public void UpdateInventory()
		{
			SetUpIfNeeded();
			foreach (SlotItemData slotItemData in Items)
			{
				// Entries without a slot have no UI to redraw, but the event below still fires.
				if (!slotItemData.slot)
					continue;
				// Old icons, inactive ones included, are destroyed, and a fresh icon is made for
				// each filled slot.
				foreach (ItemIcon icon in slotItemData.slot.GetComponentsInChildren<ItemIcon>(true))
				{
					if (icon != CurrentItemIcon)
						Destroy(icon.gameObject);
				}
				// If Prefabs or its ItemIcon prefab is missing, slots are left without icons.
				if (!IsEmpty(slotItemData) && Prefabs.Instance && Prefabs.Instance.ItemIcon)
				{
					ItemIcon newIcon = Instantiate(Prefabs.Instance.ItemIcon, slotItemData.slot.transform);
					newIcon.Initialize(slotItemData);
				}
			}
			OnInventoryUpdated?.Invoke();
		}

		public void ClearInventory()
		{
			SetUpIfNeeded();
			foreach (SlotItemData slotItemData in Items)
				slotItemData.RemoveItem();
			UpdateInventory();
		}

		public bool Empty()
		{
			SetUpIfNeeded();
			// With no slots at all, TrueForAll also returns true.
			return Items.TrueForAll(IsEmpty);
		}

		public bool IsSlotFull(int slotNumber)
		{
			SetUpIfNeeded();
			// Out-of-range numbers return false rather than throwing.
			return slotNumber >= 0 && slotNumber < Items.Count && !IsEmpty(Items[slotNumber]);
		}

		public int GetFirstEmptySlot()
		{
			SetUpIfNeeded();
			for (int i = 0; i < Items.Count; i++)
			{
				// Empty slots with AutoFill off are skipped; -1 means no usable empty slot exists.
				if (IsEmpty(Items[i]) && AutoFill(i))
					return i;
			}
			return -1;
		}

		public int GetAmount(int id)
		{
			SetUpIfNeeded();
			int amount = 0;
			foreach (SlotItemData slotItemData in Items)
			{
				// Sums over all stacks of the id, e.g. stacks of 3 and 5 give 8.
				if (!IsEmpty(slotItemData) && slotItemData.item.ID() == id)
					amount += slotItemData.amount;
			}
			return amount;
		}

		public bool HasEnough(int id, int amount = 1)
		{
			return GetAmount(id) >= amount;
		}

		/// <summary>
		/// How many of amount fit, on matching stacks and in empty slots; true if any fit.
		/// </summary>
		public bool CanAcceptItem(Item item, int amount, out int amountAdded)
		{
			SetUpIfNeeded();
			amountAdded = 0;
			if (item == null || amount <= 0)
				return false;
			int stackSize = StackSize(item);
			// Counts space without changing anything. With stack size 10, a stack of 7 and one
			// empty slot, asking for 15 gives 3 + 10 = 13 and returns true.
			for (int i = 0; i < Items.Count && amountAdded < amount; i++)
			{
				if (!AutoFill(i))
					continue;
				if (IsEmpty(Items[i]))
					amountAdded += Mathf.Min(stackSize, amount - amountAdded);
				else if (Items[i].item.Equals(item))
					amountAdded += Mathf.Clamp(stackSize - Items[i].amount, 0, amount - amountAdded);
			}
			// A partial fit counts as accepted; CanAcceptFullItemStack checks that the whole
			// amount fits.
			return amountAdded > 0;
		}

		public bool CanAcceptFullItemStack(Item item, ushort amount)
		{
			return CanAcceptItem(item, amount, out int amountAdded) && amountAdded >= amount;
		}

		/// <summary>
		/// The shorthand overloads default to slot 0 and showing a notification.
		/// </summary>
		public void AddItem(int id)
		{
			AddItem(id, 1, 0, true);
		}

		public void AddItem(int id, int amount)
		{
			AddItem(id, amount, 0, true);
		}

		public void AddItem(int id, int amount, bool showNotification)
		{
			AddItem(id, amount, 0, showNotification);
		}

		public void AddItem(int id, int amount, int slot)
		{
			AddItem(id, amount, slot, true);
		}

		public void AddItem(int id, int amount, int slot, bool showNotification)
		{
			ItemData data = ItemDatabase.GetItemData(id);
			// Ids with database data are generated from it; unknown ids become a bare NormalItem
			// carrying the id.
			AddItem(data ? data.GenerateItem() : new NormalItem(id), amount, slot, showNotification);
		}

		public void AddItem(Item item, int amount)
		{
			AddItem(item, amount, 0, true);
		}

		public void AddItem(Item item, int amount, bool showNotification)
		{
			AddItem(item, amount, 0, showNotification);
		}

		/// <summary>
		/// Tops up matching stacks first, then the given slot if it is empty, then the first empty
		/// slots. What does not fit is dropped at the player's feet. Coins (60000), orbs (60001) and
		/// tickets (60002) given to the player go to the wallet instead.
		/// </summary>
		public void AddItem(Item item, int amount, int slot, bool showNotification)
		{
			SetUpIfNeeded();
			// Null, id-0 and non-positive requests return before any notification or redraw.
			if (item == null || item.ID() == 0 || amount <= 0)
				return;
			// Wallet ids go to the wallet only for the player's own inventory; any other inventory
			// stores them as ordinary items.
			if (Player.Instance && Player.Instance.Inventory == this)
			{
				switch (item.ID())
				{
					case 60000:
						Player.Instance.AddMoney(amount, showNotification);
						return;
					case 60001:
						Player.Instance.AddOrbs(amount, showNotification);
						return;
					case 60002:
						Player.Instance.AddTickets(amount, showNotification);
						return;
				}
			}
			int stackSize = StackSize(item);
			int remaining = amount;
			// First pass tops up existing matching stacks in auto-fill slots, e.g. with stack size
			// 10 a stack of 8 takes 2.
			for (int i = 0; i < Items.Count && remaining > 0; i++)
			{
				if (AutoFill(i) && !IsEmpty(Items[i]) && Items[i].item.Equals(item))
				{
					int add = Mathf.Clamp(stackSize - Items[i].amount, 0, remaining);
					Items[i].amount += add;
					remaining -= add;
				}
			}
			// The requested slot is used only if it is still empty after topping up and its Slot,
			// when present, accepts the item. Its AutoFill flag is not checked here.
			if (remaining > 0 && slot >= 0 && slot < Items.Count && IsEmpty(Items[slot]) && (!Items[slot].slot || Items[slot].slot.Accepts(item)))
				remaining -= Fill(slot, item, remaining, stackSize);
			// Last pass fills empty auto-fill slots one stack at a time; 25 items with stack size
			// 10 and nothing to top up fill 10, 10 and 5.
			for (int i = 0; i < Items.Count && remaining > 0; i++)
			{
				if (AutoFill(i) && IsEmpty(Items[i]))
					remaining -= Fill(i, item, remaining, stackSize);
			}

			// added counts only what landed in slots, so overflow is left out of the notification
			// and OnAddedItem.
			int added = amount - remaining;
			// Overflow becomes a pickup only for the player's inventory; other inventories leave
			// the remainder unadded.
			if (remaining > 0 && Player.Instance && Player.Instance.Inventory == this)
			{
				Vector3 position = Player.Instance.transform.position;
				Pickup.Spawn(position.x, position.y, position.z, item, remaining);
			}
			if (added > 0)
			{
				ItemData data = ItemDatabase.GetItemData(item);
				if (showNotification && data && NotificationStack.Instance)
					NotificationStack.Instance.SendNotification(data.name, item.ID(), added);
				OnAddedItem?.Invoke(item.ID());
			}
			// The redraw runs even when nothing fit.
			UpdateInventory();
		}

		private int Fill(int index, Item item, int amount, int stackSize)
		{
			// Overwrites the slot outright and caps the amount at one stack; callers pass only
			// empty slots and subtract the return from what remains.
			int add = Mathf.Min(stackSize, amount);
			Items[index].item = item;
			Items[index].amount = add;
			return add;
		}

		/// <summary>
		/// Moves a whole stack into the slots from toIndex on; nothing moves unless all of it fits.
		/// </summary>
		public bool AddItemToFirstOpenSlotIfPossible(Item item, int amount, int toIndex)
		{
			SetUpIfNeeded();
			if (item == null || amount <= 0)
				return false;
			int stackSize = StackSize(item);
			int space = 0;
			// Measures space in auto-fill slots from toIndex on; a negative toIndex starts at 0.
			// Returns false before any slot is modified or redrawn.
			for (int i = Mathf.Max(0, toIndex); i < Items.Count && space < amount; i++)
			{
				if (!AutoFill(i))
					continue;
				if (IsEmpty(Items[i]))
					space += stackSize;
				else if (Items[i].item.Equals(item))
					space += Mathf.Max(0, stackSize - Items[i].amount);
			}
			if (space < amount)
				return false;
			int remaining = amount;
			// Same top-up-then-fill order as AddItem, kept to the range, with no wallet,
			// notification, OnAddedItem or overflow pickup.
			for (int i = Mathf.Max(0, toIndex); i < Items.Count && remaining > 0; i++)
			{
				if (AutoFill(i) && !IsEmpty(Items[i]) && Items[i].item.Equals(item))
				{
					int add = Mathf.Clamp(stackSize - Items[i].amount, 0, remaining);
					Items[i].amount += add;
					remaining -= add;
				}
			}
			for (int i = Mathf.Max(0, toIndex); i < Items.Count && remaining > 0; i++)
			{
				if (AutoFill(i) && IsEmpty(Items[i]))
					remaining -= Fill(i, item, remaining, stackSize);
			}
			UpdateInventory();
			return true;
		}

		public List<ItemAmount> RemoveItem(int id)
		{
			// The default overloads prefer slot 0 before scanning the rest.
			return RemoveItem(id, 1, 0);
		}

		public List<ItemAmount> RemoveItem(int id, int amount)
		{
			return RemoveItem(id, amount, 0);
		}

		/// <summary>
		/// Takes amount of the item, from the given slot first, then from the others in order.
		/// Returns the items taken, one entry per stack drawn from.
		/// </summary>
		public List<ItemAmount> RemoveItem(int id, int amount, int slot)
		{
			SetUpIfNeeded();
			List<ItemAmount> removed = new List<ItemAmount>();
			int remaining = amount;
			// An out-of-range preferred slot is skipped. The later scan may revisit it harmlessly,
			// since by then it is empty or holds another id.
			if (slot >= 0 && slot < Items.Count)
				remaining -= TakeFrom(slot, id, remaining, removed);
			for (int i = 0; i < Items.Count && remaining > 0; i++)
				remaining -= TakeFrom(i, id, remaining, removed);
			// Taking less than requested is not an error; callers compare the returned amounts
			// with the request. The redraw happens only if something was taken.
			if (removed.Count > 0)
				UpdateInventory();
			return removed;
		}

		private int TakeFrom(int index, int id, int amount, List<ItemAmount> removed)
		{
			SlotItemData slotItemData = Items[index];
			if (amount <= 0 || IsEmpty(slotItemData) || slotItemData.item.ID() != id)
				return 0;
			int take = Mathf.Min(amount, slotItemData.amount);
			// Each stack drawn from adds its own entry, so taking 7 from stacks of 5 and 4 returns
			// entries of 5 and 2.
			removed.Add(new ItemAmount { item = slotItemData.item, amount = take });
			slotItemData.amount -= take;
			if (slotItemData.amount <= 0)
				slotItemData.RemoveItem();
			return take;
		}

		public void RemoveItemAt(int slotIndex)
		{
			SetUpIfNeeded();
			if (slotIndex < 0 || slotIndex >= Items.Count)
				return;
			Items[slotIndex].RemoveItem();
			UpdateInventory();
		}

		public void RemoveItemAt(int slotIndex, int amount)
		{
			SetUpIfNeeded();
			if (slotIndex < 0 || slotIndex >= Items.Count)
				return;
			// No floor is applied; a result at or below zero clears the slot, so removing 9 from a
			// stack of 5 empties it.
			Items[slotIndex].amount -= amount;
			if (Items[slotIndex].amount <= 0)
				Items[slotIndex].RemoveItem();
			UpdateInventory();
		}

		/// <summary>
		/// Exchanges the contents of two slots; the icons are those now showing each slot.
		/// </summary>
		public void SwapItems(int fromIndex, int toIndex, out ItemIcon firstIcon, out ItemIcon secondIcon)
		{
			SetUpIfNeeded();
			firstIcon = null;
			secondIcon = null;
			if (fromIndex < 0 || fromIndex >= Items.Count || toIndex < 0 || toIndex >= Items.Count)
				return;
			SlotItemData from = Items[fromIndex];
			SlotItemData to = Items[toIndex];
			(from.item, to.item) = (to.item, from.item);
			(from.amount, to.amount) = (to.amount, from.amount);
			UpdateInventory();
			if (from.slot)
				firstIcon = from.slot.GetComponentInChildren<ItemIcon>();
			if (to.slot)
				secondIcon = to.slot.GetComponentInChildren<ItemIcon>();
		}
	}
}
