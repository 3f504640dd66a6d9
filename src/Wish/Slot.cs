using UnityEngine;

namespace Wish
{
	/// <summary>
	/// One cell of an inventory panel. Its ItemIcon, when it holds an item, is a child of it.
	/// Gear slots take only armor of their type, one at a time, and are never filled by AddItem.
	/// </summary>
	public class Slot : MonoBehaviour
	{
		public Inventory inventory;
		public int slotNumber;
		[SerializeField] private bool _armorSlot;
		[SerializeField] private ArmorType _armorType;
		[SerializeField] private bool _excludeFromAutoFill;

		internal bool AutoFill => !_armorSlot && !_excludeFromAutoFill;

		private void Awake()
		{
			if (!inventory)
				inventory = GetComponentInParent<Inventory>();
		}

		/// <summary>
		/// How many of amountToAdd this slot takes on top of the amount it already holds.
		/// </summary>
		public int GetAddAmount(int amount, int amountToAdd)
		{
			if (_armorSlot)
				return Mathf.Clamp(1 - amount, 0, amountToAdd);
			return amountToAdd;
		}

		internal bool Accepts(Item item)
		{
			if (!_armorSlot || item == null || item.ID() == 0)
				return true;
			ArmorData data = ItemDatabase.GetItemData<ArmorData>(item);
			return data && data.armorType == _armorType;
		}

		public bool CanSwapIcons(ItemIcon droppedItem)
		{
			return droppedItem && Accepts(droppedItem.item) && (!_armorSlot || droppedItem.amount <= 1);
		}
	}
}
